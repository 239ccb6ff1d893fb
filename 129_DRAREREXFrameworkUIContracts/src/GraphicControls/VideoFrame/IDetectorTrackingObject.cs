/*
 * Describes one tracked detector object for drawing on a video frame. Flags choose the overlay
 * (track, bones, privacy and several detector masks), and matching mask and parameter objects go
 * with them. It also carries its detector, source, ids, current box edges, timestamp, color, type
 * and temperature. Update takes new object data, Clone returns another instance, and two privacy
 * checks take the same inputs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer.AppData;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    public interface IDetectorTrackingObject : IUIAHelpTextSupport
    {
        #region Object to draw

        bool IsTrack { get; }
        bool IsBones { get; }
        bool IsMask { get; }
        bool IsPrivacyMask { get; }
        /// <summary>
        /// This flag alone is nullable, so callers must treat null as a third state rather than as
        /// false.
        /// </summary>
        bool? IsPrivacyDetectorInfo { get; }
        bool IsMotionMask { get; }
        bool IsColorMask { get; }
        bool IsBinaryMask { get; }
        bool IsSmokeMask { get; }
        bool IsQueueMask { get; }
        bool IsWaterLevelMask { get; }
        bool IsObjectCountMask { get; }
        bool IsPeopleCounterMask { get; }
        IEnumerable<VmdaObjectSegment> Segments { get; }
        IColorMask ColorMask { get; }
        IMotionDetectorMask MotionMask { get; }
        ISmokeDetectorParams SmokeParams { get; }
        IQueueDetectorParams QueueParams { get; }
        IWaterLevelDetectorParams WaterLevelParams { get; }
        IObjectCounterDetectorParams ObjectCounterParams { get; }
        IPeopleCounterDetectorParams PeopleCounterParams { get; }
        VmdaMaskType? MaskType { get; }
        int NgpViewportId { get; }

        #endregion

        IDetector Detector { get; }

        IVmdaSource VmdaSource { get; }

        int ObjectId { get; }
        int? UniqueVmdaObjectId { get; }
        string UniqueId { get; }
        IVmdaObjectInfo TrackingObject { get; }

        double CurrentLeft { get; }

        double CurrentTop { get; }

        double CurrentRight { get; }

        double CurrentBottom { get; }
        DateTime CurrentTimestamp { get; }

        Color CurrentColor { get; }

        VmdaObjectType CurrentObjectType { get; }

        Temperature CurrentTemperature { get; }

        long? TargetLifetime { get; }

        IEnumerable<IVmdaObjectTrackingHistory> TrackingHistoryQueue { get; }

        /// <summary>
        /// IsSelected and EventArgs are the only settable members; every other member here is
        /// read-only.
        /// </summary>
        bool IsSelected { get; set; }

        bool IsOrphan { get; }

        DetectorEventArgs EventArgs { get; set; }

        void Update(IVmdaObjectInfo currentTrackingObjectData);

        void Refresh();

        void StartLifetimeCalculation();

        /// <summary>
        /// The final lifetime is a long, the same type that TargetLifetime exposes as nullable.
        /// </summary>
        void StopLifetimeCalculation(long finalLifetime);

        IDetectorTrackingObject Clone();

        /// <summary>
        /// ShouldBeMasked and AllowRemoveMask take the same permission flag and restrictions, so
        /// one pair of values answers both checks.
        /// </summary>
        bool ShouldBeMasked(bool allowShowPrivacyVideo, PrivacyRestrictions restrictions);
        bool AllowRemoveMask(bool allowShowPrivacyVideo, PrivacyRestrictions restrictions);
    }
}
