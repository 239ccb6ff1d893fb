namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    using System.Collections.Generic;

    /// <summary>
    /// Defines a visual element configuration type descriptor.
    /// </summary>
    /// <seealso cref="DRAREREX.BusinessLayer.Contracts.Configuration.IUnitTypeDescriptor" />
    public interface IVisualElementUnitTypeDescriptor : IUnitTypeDescriptor
    {
        /// <summary>
        /// Gets the visual element details dictionary.
        /// </summary>
        IDictionary<string, object> Details { get; }
    }
}
