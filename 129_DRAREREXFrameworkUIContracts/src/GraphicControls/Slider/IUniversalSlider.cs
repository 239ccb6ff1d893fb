using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Slider
{
    /// <summary>
    /// Slider with a float Value; SetAlpha takes a byte, so transparency ranges from 0 to 255.
    /// </summary>
    public interface IUniversalSlider : IBaseSlider
    {
        /// <summary>
        /// Внутренне значение слайдера
        /// </summary>
        float Value { get; set; }

        /// <summary>
        /// Установить альфу слайдера
        /// </summary>
        /// <param name="alpha">Прозрачность</param>
        void SetAlpha(byte alpha);

        /// <summary>
        /// Событие изменения внутреннего значения слайдера
        /// </summary>
        event DataEventHandler<float> ValueChanged;
    }
}
