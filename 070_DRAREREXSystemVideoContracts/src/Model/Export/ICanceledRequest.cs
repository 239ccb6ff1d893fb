using System;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Video.Contracts.Model.Export
{
    /// <summary>
    /// Ручная отправка запроса.
    /// </summary>
    public interface ICanceledRequest
    {
        /// <summary>
        /// Устройство записи.
        /// </summary>
        ICameraAdapter CameraAdapter { get; }

        /// <summary>
        /// Архив.
        /// </summary>
        IArchive Archive { get; }

        /// <summary>
        /// Id окна.
        /// </summary>
        short ViewportId { get; }

        /// <summary>
        /// Время запроса.
        /// </summary>
        DateTime RequestTime { get; }
    }
}
