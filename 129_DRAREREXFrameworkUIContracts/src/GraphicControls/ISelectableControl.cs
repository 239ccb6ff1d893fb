using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
    /// <summary>
    /// Элемент, который может быть выделен
    /// </summary>
    public interface ISelectableControl : IGraphicControl
    {
        /// <summary>
        /// Следует ли скрыть окно перед интерактивным перемещением (Always On Top)
        /// </summary>
        bool IsHideNeeded { get; set; }

        /// <summary>
        /// Выделен элемент или нет
        /// </summary>
        bool IsSelected { get; set; }

        /// <summary>
        /// Видимая на экране часть прямоугольника
        /// </summary>
        Rectangle VisibleBounds { get; }

        /// <summary>
        /// IsHeightEnough
        /// </summary>
        bool IsHeightEnough { get; }

        /// <summary>
        /// IsWidthEnough
        /// </summary>
        bool IsWidthEnough { get; }

        /// <summary>
        /// IsSizeEnough
        /// </summary>
        bool IsSizeEnough { get; }

        /// <summary>
        /// IsZoomable
        /// </summary>
        bool IsZoomable { get; set; }

        /// <summary>
        /// IsStateSwitchingSupported
        /// </summary>
        bool IsStateSwitchingSupported { get; set; }

        /// <summary>
        /// StatusBorder
        /// </summary>
        StatusBorder StatusBorder { get; set; }

        /// <summary>
        /// SelectionStyle
        /// </summary>
        IControlSelectionStyle SelectionStyle { get; set; }

        /// <summary>
        /// Использовать минимальный размер для отображения кнопок
        /// </summary>
        Size MinimalSizeToShowButtons { get; set; }

        /// <summary>
        /// Состояние графического элемента изменено
        /// </summary>
        event EventHandler SelectedChanged;

        /// <summary>
        /// Запрошено событие масштабирования при малом рамере
        /// </summary>
        event EventHandler ZoomInIfCellSmallRequested;
    }
}
