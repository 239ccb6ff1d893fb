using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;

namespace DRAREREX.System.Video.Contracts.Controls.CameraSelector
{
    /// <summary>
    /// Интерфейс информации о камере: the fuller copy of 129's thumbnail ICameraInfo, which 133's
    /// CameraThumbnail takes.
    /// </summary>
    public interface ICameraInfo : DRAREREX.Framework.UI.Contracts.GraphicControls.Thumbnail.ICameraInfo
    {
        /// <summary>
        /// Идентификатор камеры.
        /// </summary>
        IComponentIdentity CameraIdentity { get; }

        /// <summary>
        /// Имя камеры.
        /// </summary>
        string CameraName { get; }

        /// <summary>
        /// Идентификатор viewport'а камеры.
        /// </summary>
        int ViewportId { get; set; }

        /// <summary>
        /// Идентификатор viewport'а NGP.
        /// </summary>
        int NgpViewportId { get; set; }

        /// <summary>
        /// Отображаемое название камеры.
        /// </summary>
        string Caption { get; }

        /// <summary>
        /// Видеоданные камеры.
        /// </summary>
        IVideoData Data { get; set; }

        /// <summary>
        /// Признак того, включена ли камера для отображения в монитор.
        /// </summary>
        bool Checked { get; set; }

        /// <summary>
        /// Признак избранного устройства записи.
        /// </summary>
        bool? Favorite { get; set; }

        /// <summary>
        /// Камера.
        /// </summary>
        ICameraAdapter Camera { get; set; }
    }
}
