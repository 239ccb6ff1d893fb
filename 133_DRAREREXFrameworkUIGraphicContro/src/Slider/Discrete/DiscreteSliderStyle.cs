using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Slider;

namespace DRAREREX.Framework.UI.GraphicControls.Slider.Discrete
{
    /// <summary>
    /// Реализует интерфейс IDiscreteSliderStyle.
    /// </summary>
    [Serializable]
    public class DiscreteSliderStyle : IDiscreteSliderStyle
    {
        #region Implementation of IDiscreteSliderStyle

        /// <summary>
        /// Количество шагов дискретного слайдера.
        /// </summary>
        public int StepCount { get; set; }

        /// <summary>
        /// Минимальное значение (первый шаг), например, 0.5 частоты воспроизведения.
        /// </summary>
        public int MinValue { get; set; }

        /// <summary>
        /// Максимальное значение (последний шаг), например, 4 частоты воспроизведения.
        /// </summary>
        public int MaxValue { get; set; }

        /// <summary>
        /// Значение по умолчанию.
        /// </summary>
        public int DefaultValue { get; set; }

        #endregion
    }
}
