using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.System.Video.Contracts.Controls.CameraSelector
{
    /// <summary>
    /// Интерфейс виджета отображения списка камер.
    /// </summary>
    public interface ICameraSelectorView : IWidget, IUIAProviderSupport, IUIAObjectGuidSupport, IUIAHelpTextSupport, ILayoutableContainer
    {
        /// <summary>
        /// Событие, вызываемое при изменении ViewportSize камеры.
        /// </summary>
        event EventHandler<ViewportSizeChangedEventArgs> ViewportSizeChanged;

        /// <summary>
        /// Событие, вызываемое при выборе камеры.
        /// <remarks>
        /// Не вызывается при переключении флага Checked для камеры.
        /// </remarks>
        /// </summary>
        event DataEventHandler<ICameraInfo> CameraSelected;

        /// <summary>
        /// Событие, вызываемое перед изменением флага Checked для камер.
        /// </summary>
        event DataEventHandler<ValueTuple<ICameraInfo, bool, CancelEventArgs>> CameraCheckedChanging;

        /// <summary>
        /// Событие, вызываемое после изменения флага Checked для камер.
        /// </summary>
        event DataEventHandler<ICameraInfo> CameraCheckedChanged;

        /// <summary>
        /// Событие, вызываемое при нажатии кнопки "Избранное" на виджете камеры.
        /// </summary>
        event DataEventHandler<ICameraInfo> FavoriteButtonClicked;

        /// <summary>
        /// Событие, вызываемое при нажатии на кнопку "Объектное дерево".
        /// </summary>
        event EventHandler ObjectTreeButtonClicked;

        /// <summary>
        /// Событие, вызываемое при нажатии на кнопку "Развернуть панель камер" верхней панели.
        /// </summary>
        event EventHandler ExpandedRequest;

        /// <summary>
        /// Событие, вызываемое при отпускании кнопки мыши после того, как была произведена попытка переместить
        /// камеру методом drag&drop.
        /// </summary>
        event DataEventHandler<ICameraInfo> CameraDragStarted;
        /// <summary>
        /// Carries no data. Handlers that need the new set of thumbnails should read it again
        /// through GetDisplayedCameraInfo or GetDisplayedCamerasCount.
        /// </summary>
        event EventHandler ThumbnailCollectionChanged;
        /// <summary>
        /// The key is the camera and the value is the new visibility of its thumbnail. Each raise
        /// names exactly one camera, so a change that touches several thumbnails cannot arrive as a
        /// single raise.
        /// </summary>
        event KeyValueDataEventHandler<ICameraInfo, bool> CameraThumbnailVisibilityChanged;

        /// <summary>
        /// Количество отображаемых камер в списке.
        /// </summary>
        int GetDisplayedCamerasCount { get; }

        /// <summary>
        /// Получает коллекцию отображенных камер.
        /// </summary>
        IEnumerable<ICameraInfo> GetDisplayedCameraInfo { get; }

        /// <summary>
        /// Инициализирует панель камер.
        /// </summary>
        /// <param name="cameras">Камеры, которые будут показаны на панели.</param>
        void InitCameraThumbnails(IEnumerable<ICameraInfo> cameras, bool check);

        /// <summary>
        /// Обновляет видеоданные на панели камер
        /// </summary>
        /// <param name="camera">Информация о камере.</param>
        /// <param name="videoData">Видеоданные камеры.</param>
        void UpdateThumbnailVideoData(ICameraInfo camera, IVideoData videoData);

        /// <summary>
        /// Оповещает виджет камеры, что соединение с устройством установлено неуспешно и показывает картинку
        /// об ошибке соединения.
        /// </summary>
        /// <param name="cameraInfo">Информация о камере.</param>
        /// <param name="isConnectionBroken">Состояние соединения с устройством.</param>
        void SetConnectionBrokenState(ICameraInfo cameraInfo, bool isConnectionBroken);

        /// <summary>
        /// Сообщает камерам, что содержание камерам обновилось.
        /// </summary>
        void ProcessContentUpdate(IEnumerable<int> viewportIds);

        /// <summary>
        /// Выдаёт размер камеры.
        /// </summary>
        Size GetViewportSize(ICameraInfo cameraInfo);

        /// <summary>
        /// Делает первую превьюху в фокусе.
        /// </summary>
        void SetFirstThumbnailFocused();
    }
}
