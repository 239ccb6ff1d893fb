using System;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Thumbnail;
using DRAREREX.System.Video.Contracts.Controls.CameraSelector;
using ICameraInfo = DRAREREX.System.Video.Contracts.Controls.CameraSelector.ICameraInfo;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;

namespace DRAREREX.System.Video.Contracts.Controls.AlertSelector
{
    /// <summary>
    /// Alert info.
    /// </summary>
    public interface IAlertInfo : ICameraInfo, IEquatable<IAlertInfo>, IComparable<IAlertInfo>
    {
        /// <summary>
        /// Gets the alert identifier.
        /// </summary>
        Guid AlertId { get; }

        /// <summary>
        /// Gets the alert date and time.
        /// </summary>
        DateTime AlertDateTime { get; }

        /// <summary>
        /// Gets the priority.
        /// </summary>
        EAlertPriority Priority { get; }

        /// <summary>
        /// Gets the state.
        /// </summary>
        AlertState State { get; }

        /// <summary>
        /// Gets the severity.
        /// </summary>
        AlertState.Types.ESeverity Severity { get; }

        /// <summary>
        /// Gets the type.
        /// </summary>
        DetectorType DetectorType { get; }

        /// <summary>
        /// Gets the detector event.
        /// </summary>
        DetectorEventArgs DetectorEvent { get; }

        /// <summary>
        /// Get archive with range, that contains alert.
        /// </summary>
        IArchiveDataSource[] Archives { get; }

        /// <summary>
        /// Gets the description of alert.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets the owner.
        /// </summary>
        string Owner { get; }
    }
}
