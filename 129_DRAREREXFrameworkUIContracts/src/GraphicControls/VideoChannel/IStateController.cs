using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    /// <summary>
    /// Represents state controller.
    /// </summary>
    public interface IStateController : ISuspendStateSupport
    {
        /// <summary>
        /// Gets min possible video frame height.
        /// </summary>
        int MinPossibleVideoFrameHeight { get; }

        /// <summary>
        /// Gets min possible video frame width.
        /// </summary>
        int MinPossibleVideoFrameWidth { get; }

        /// <summary>
        /// Occurs when state handler requests to display archive record (e.g. after rollback).
        /// </summary>
        event DataEventHandler<(IEnumerable<IArchiveDataSource>, ITrackParams, DateTime?)> ArchiveVideoRequested;

        /// <summary>
        /// Occurs when request to rollback to the live mode.
        /// </summary>
        event EventHandler LiveVideoRequested;

        /// <summary>
        /// Occurs when request to rollback to the last live manage state.
        /// </summary>
        event EventHandler RollbackVideoRequested;

        /// <summary>
        /// Event is fired when state is changed.
        /// </summary>
        event EventHandler StateChanged;

        event EventHandler StateChanging;

        /// <summary>
        /// Event is fired when digital zoom visibility change is requested (Show/Hide)
        /// </summary>
        event EventHandler ChangeDigitalZoomVisibilityRequested;

        /// <summary>
        /// Updates status of border.
        /// </summary>
        void UpdateBorderStatus();

        /// <summary>
        /// The fallback method to previous channel state when the camera adapter is reset.
        /// </summary>
        void GotoLiveStateWhenCameraAdapterResetting();
    }
}
