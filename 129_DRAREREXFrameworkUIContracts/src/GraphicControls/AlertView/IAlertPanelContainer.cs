using System;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Slider;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.AlertView
{
    /// <summary>
    /// Представляет панель тревог
    /// </summary>
    public interface IAlertPanelContainer : IWidget
    {
        /// <summary>
        /// Устанавливает реализацию слайдера и кнопок изменения размеров панели тревог
        /// </summary>
        /// <param name="sizeControl">Слайдер</param>
        /// <param name="zoomButton">Кнопка устанавливает режим панели к размеру 50%.</param>
        /// <param name="fullButton">Кнопка полно-экранного режима.</param>
        void SetControls(IDiscreteSlider sizeControl, IToggleButton zoomButton, IToggleButton fullButton);

        /// <summary>
        /// Add panel
        /// </summary>
        void AddPanel(IGraphicControl panel);

        /// <summary>
        /// Состояние изменилось
        /// </summary>
        event EventHandler StateChanged;

        /// <summary>
        /// Событие сигнализирует, что была нажата кнопка Зум
        /// </summary>
        event EventHandler AlertZoomChanged;

        /// <summary>
        /// Признак отображения панели в масштабе 50%
        /// </summary>
        bool IsAlertZoomed { get; set; }

        /// <summary>
        /// Признак отображения панели в полноэкранном режиме
        /// </summary>
        bool IsFullScreen { get; set; }

        /// <summary>
        /// Слайдер для изменения размеров панели
        /// </summary>
        IDiscreteSlider SizeControl { get; }

        /// <summary>
        /// Полный размер рабочей области AlertView
        /// </summary>
        int WorkingHeight { get; set; }

        /// <summary>
        /// Состояние панели после открытия окна клиента
        /// </summary>
        AlertPanelOpeningState OpeningState { get; set; }

        /// <summary>
        /// Позиция разделителя 
        /// </summary>
        float MiddlePercent { get; set; }

        /// <summary>
        /// Устанавливает состояние параметров отображения панели
        /// </summary>
        void SetViewStateParameters(AlertPanelViewConfiguration state);
    }
}
