using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Slider
{
    /// <summary>
    /// Slider that takes integer steps. SetDiscreteValue sets the value from code, and
    /// DiscreteValueChanged tells listeners when the value changes.
    /// </summary>
    public interface IDiscreteSlider : IBaseSlider
    {
        /// <summary>
        /// Дискретное значение
        /// </summary>
        int DiscreteValue { get; }

        /// <summary>
        /// Событие изменения дискретного значения
        /// </summary>
        event EventHandler DiscreteValueChanged;

        /// <summary>
        /// Задать дискретное значение
        /// </summary>
        /// <param name="discreteValue">Дискретное значение</param>
        void SetDiscreteValue(int discreteValue);
    }
}
