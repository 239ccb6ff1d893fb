namespace Drarerex.Ngp.BusinessLayer.Configuration
{
    using System;

    /// <summary>
    /// Тип значения `диапазона значений` и границ этого диапазона.
    /// </summary>
    public enum RangeValueType
    {
        /// <summary>
        /// Chooses whether range bounds are treated as whole numbers or floating point.
        /// </summary>
        Integer,
        Double
    }
}
