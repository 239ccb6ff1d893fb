using System;
using System.Drawing;

using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    /// <summary>
    /// Represents equipment monitoring.
    /// </summary>
    public interface IEquipmentMonitorController : IDisposable
    {
        /// <summary>
        /// Occurs when visibility of sesnors is changed.
        /// </summary>
        event EventHandler SensorsVisibleChanged;

        /// <summary>
        /// Sets value indicating whether equipment monitoring is in edited or not.
        /// </summary>
        bool IsEditingMode { set; }

        /// <summary>
        /// Gets or sets equipment visibility.
        /// </summary>
        EquipmentVisibility EquipmentVisibility { get; set; }

        /// <summary>
        /// Gets or sets whether sensors are visible or not.
        /// </summary>
        bool IsSensorsVisible { get; set; }

        /// <summary>
        /// Gets or sets whether relays are visible or not.
        /// </summary>
        bool IsRelaysVisible { get; set; }

        /// <summary>
        /// Gets or sets whether links are visible or not.
        /// </summary>
        bool IsLinksVisible { get; set; }

        /// <summary>
        /// Starts monitoring.
        /// </summary>
        /// <param name="isEquipmentMovingEnabled">Value indicating whether equipment can be moved.</param>
        void Start(bool isEquipmentMovingEnabled);

        /// <summary>
        /// Stops to display equipment information.
        /// </summary>
        void Stop();

        /// <summary>
        /// Gets equipment info.
        /// </summary>
        /// <returns>Equipment info.</returns>
        EquipmentInfo GetEquipmentInfo();

        /// <summary>
        /// Sets equipment info.
        /// </summary>
        /// <param name="equipmentInfo">Equipment info.</param>
        void SetEquipmentInfo(EquipmentInfo equipmentInfo);

        /// <summary>
        /// Updates controller video frame size.
        /// </summary>
        /// <param name="size">New video frame size.</param>
        void UpdateFrameSize(Size size);

        /// <summary>
        /// Adds link to specified stream.
        /// </summary>
        /// <param name="camera">Camera containing the stream types.</param>
        /// <param name="point">Left bottom point of the link.</param>
        void AddLink(string camera, PointF point);
    }
}
