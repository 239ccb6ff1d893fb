namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Slider
{
    /// <summary>
    /// Discrete slider settings, with the range given as MinValue to MaxValue and StepCount as the
    /// number of steps.
    /// </summary>
    public interface IDiscreteSliderStyle
    {
        /// <summary>
        /// Количество шагов.
        /// </summary>
        int StepCount { get; }

        /// <summary>
        /// Минимальное значение.
        /// </summary>
        int MinValue { get; }

        /// <summary>
        /// Максимальное значение.
        /// </summary>
        int MaxValue { get; }

        /// <summary>
        /// Значение "по умолчанию".
        /// </summary>
        int DefaultValue { get; }
    }
}
