using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ScrollBar
{
    /// <summary>
    /// Scroll bar whose Position lies within MinimumScrollRange and MaximumScrollRange. Only the
    /// control itself can change Position; callers are told through PositionChanged.
    /// </summary>
    public interface IScrollBar : IWidget
    {
        /// <summary>
        /// Событие изменения текущей позиции
        /// </summary>
        event EventHandler PositionChanged;

        /// <summary>
        /// Текущая позиция
        /// </summary>
        int Position { get; }

        /// <summary>
        /// Изменятся ли положения слайдера при смене дочернего контрола воздействующего на значение больше чем на 1 (малое воздействие вызывает событие ScrollBar.Scroll)
        /// </summary>
        int LargeChange { get; set; }

        /// <summary>
        /// Минимум диапазона скроллинга
        /// </summary>
        int MinimumScrollRange { get; set; }

        /// <summary>
        /// Максимум диапазона скроллинга
        /// </summary>
        int MaximumScrollRange { get; set; }

        /// <summary>
        /// Минимальная высота ползунка 
        /// </summary>
        int SliderMinimumHeight { get; set; }

        /// <summary>
        /// Задать видимый промежуток
        /// </summary>
        void SetVisibleRangeHeight(int topVisiblePosition, int bottomVisiblePosition);
    }
}
