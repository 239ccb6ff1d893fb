namespace Drarerex.Ngp.BusinessLayer.Configuration
{
    using System.Collections.Generic;

    /// <summary>
    /// Представляет последовательность значений свойств, доступных по их дескрипторам.
    /// </summary>
    public interface ISettingsPropertyValueCollection : IDictionary<ISettingsProperty, ISettingsPropertyValue>
    {
    }
}
