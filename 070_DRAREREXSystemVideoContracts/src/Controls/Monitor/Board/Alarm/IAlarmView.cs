/*
 * Declares one alarm entry widget on an alarm board. It exposes its alarm record and archive
 * thumbnail state, and it raises events when the alert is resolved or escalated. Video content is
 * pushed in with SetContent and removed with ClearContent. Alert changes go through Update, whose
 * boolean result tells the caller whether the change was taken or discarded.
 */
using System;
using System.Collections.Generic;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.System.Video.Contracts.Controls.Boards;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor.Board.Alarm
{
    public interface IAlarmView : IWidget, IBoardSelectableView
    {
        IAlarmInfo Alarm { get; }
        ThumbnailArchiveState ArchiveState { get; set; }

        /// <summary>
        /// Carries the severity with which the alert was resolved.
        /// </summary>
        event DataEventHandler<Norvivio.Bl.Events.AlertState.Types.ESeverity> AlertResolved;
        event EventHandler AlertEscalated;
        /// <summary>
        /// Background image strings for the display states: odd rows, hover, and the on and off
        /// phases of blinking.
        /// </summary>
        string OddEventBackgroundImage { get; set; }
        string HoverBackgroundImage { get; set; }
        string BlinkOnBackgroundImage { get; set; }
        string BlinkOffBackgroundImage { get; set; }

        /// <summary>
        /// Updates displayed data.
        /// </summary>
        /// <param name="alert">New displayed alert.</param>
        /// <returns><c>True</c> if alert is updated, <c>false</c> id change are discarded.</returns>
        bool Update(IAlert alert);

        bool OnReview { get; }
        /// <summary>
        /// Takes everything needed to show one frame at a given time: the texture, the tracked
        /// objects, the privacy mask settings and the watermark text.
        /// </summary>
        void SetContent(DateTime position, IVideoTexture texture, IEnumerable<IDetectorTrackingObject> trackingObjects, IPrivacyMaskSettings privacyMaskSettings, string watermark);
        void ClearContent();
    }
}
