using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Slider
{
    /// <summary>
    /// Common base for sliders. Reset returns the slider to the middle of its range rather than to
    /// its minimum.
    /// </summary>
    public interface IBaseSlider : IWidget
    {
        /// <summary>
        /// Сбросить положение слайдера на его середину
        /// </summary>
        void Reset();
    }
}
