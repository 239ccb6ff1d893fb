using System;
using System.ComponentModel;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Thumbnail;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Controls.CameraSelector
{
    /// <summary>
    /// Интерфейс виджета камеры.
    /// </summary>
    public interface ICameraThumbnail : IThumbnail
    {
        /// <summary>
        /// Информация о камере.
        /// </summary>
        ICameraInfo CameraInfo { get; }

        /// <summary>
        /// Видеоданные камеры для отображения на панели.
        /// </summary>
        IVideoData VideoData { get; set; }

        /// <summary>
        /// Текущий линейный размер видоискателя виджета.
        /// </summary>
        Size ViewportSize { get; }

        /// <summary>
        /// Событие, вызываемое при изменении ViewportSize.
        /// </summary>
        event EventHandler<ViewportSizeChangedEventArgs> ViewportSizeChanged;

        /// <summary>
        /// Событие, вызываемое до изменения Checked.
        /// </summary>
        event DataEventHandler<(bool IsCheck, CancelEventArgs Cancellation)> CheckedChanging;

        /// <summary>
        /// Событие, вызываемое при изменения Checked.
        /// </summary>
        event EventHandler CheckedChanged;

        /// <summary>
        /// Оповещает виджет камеры, что соединение с устройством установлено неуспешно и показывает картинку
        /// об ошибке соединения.
        /// </summary>
        /// <param name="isConnectionBroken">Состояние соединения с устройством.</param>
        void SetConnectionBrokenState(bool isConnectionBroken);

        /// <summary>
        /// Сообщает камере, что её содержание обновилось.
        /// </summary>
        void ProcessContentUpdate();

        /// <summary>
        /// Событие, вызываемое при нажатии кнопки "Избранное" на виджете камеры.
        /// </summary>
        event EventHandler FavoriteButtonClicked;
    }
}
