/*
 * Event filter for system journal messages about one camera adapter and one system event type.
 * FillEventName builds the localized filter title from the event type, adding an alert state for
 * alert events. IsMessageValid chooses which name to match the message against. Equality and
 * hashing rest on the adapter and the event type.
 */
using System;
using garvito.ngp.BusinessLayer;
using DRAREREX.System.Configuration.Controllers.SystemJournal;
using DRAREREX.Framework.UI.Contracts.GraphicControls.BoardEventFilter;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board.EventFilters;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters
{
    public class CameraSystemJournalFilter : BaseEventFilter
    {
        protected readonly ICameraAdapter CameraAdapter;
        protected readonly SystemEventType EventType;
        /// <summary>
        /// Read only when EventType is CameraAlertDetected.
        /// </summary>
        protected readonly DRAREREX.System.Video.Contracts.Controllers.AlertSelector.AlertState? AlertState;
        protected readonly SystemJournalMessageConverter MessageConverter;

        public CameraSystemJournalFilter(ICameraAdapter camera, SystemEventType eventType, DRAREREX.System.Video.Contracts.Controllers.AlertSelector.AlertState? alertState = null)
        {
            CameraAdapter = camera;
            EventType = eventType;
            AlertState = alertState;
            MessageConverter = new SystemJournalMessageConverter();
        }

        protected override string FillEventName()
        {
            // Event types not listed, including all sensor types, give an empty name.
            switch (EventType)
            {
                case SystemEventType.CameraRecordActivated:
                    return StringResources.FilterName_CameraRecordActivatedFormat(CameraAdapter.DisplayIdWithName);

                case SystemEventType.CameraRecordDeactivated:
                    return StringResources.FilterName_CameraRecordDeactivatedFormat(CameraAdapter.DisplayIdWithName);

                case SystemEventType.CameraConnected:
                    return StringResources.FilterName_CameraConnectedFormat(CameraAdapter.DisplayIdWithName);

                case SystemEventType.CameraDisconnected:
                    return StringResources.FilterName_CameraDisconnectedFormat(CameraAdapter.DisplayIdWithName);

                case SystemEventType.CameraSignalLost:
                    return StringResources.FilterName_CameraSignalLostFormat(CameraAdapter.DisplayIdWithName);
                    
                case SystemEventType.CameraSignalEstablished:
                    return StringResources.FilterName_CameraSignalRestoredFormat(CameraAdapter.DisplayIdWithName);

                case SystemEventType.CameraUserAlertDetected:
                    return StringResources.FilterName_CameraUserAlertDetectedFormat(CameraAdapter.DisplayIdWithName);

                case SystemEventType.CameraRuleDetected:
                    return StringResources.FilterName_CameraRuleAlertDetectedFormat(CameraAdapter.DisplayIdWithName);

#region LookPanel
                case SystemEventType.CameraPtzMoved:
                    return StringResources.FilterName_CameraPtzMovedFormat(CameraAdapter.DisplayIdWithName);

                case SystemEventType.CameraPtzCantMoved:
                    return StringResources.FilterName_CameraPtzCantMovedFormat(CameraAdapter.DisplayIdWithName);
#endregion LookPanel
                case SystemEventType.CameraAlertDetected:
                    // Only ReviewRequired and Closed have titles. Any other state, or null, breaks
                    // out to the empty string.
                    switch (AlertState)
                    {
                        case DRAREREX.System.Video.Contracts.Controllers.AlertSelector.AlertState.ReviewRequired:
                            return StringResources.FilterName_CameraReviewAlertStateDetectedFormat(CameraAdapter.DisplayIdWithName);
                        case DRAREREX.System.Video.Contracts.Controllers.AlertSelector.AlertState.Closed:
                            return StringResources.FilterName_ClosedAlertStateDetectedFormat(CameraAdapter.DisplayIdWithName);
                    }
                    break;
            }
            return string.Empty;
        }

        public IEvent ConvertToEvent(IDomain domain, ISystemMessage message)
        {
            // Passes this filter's own converter to the base overload.
            return ConvertToEvent(domain, message, MessageConverter);
        }


        public virtual bool IsMessageValid(ISystemMessage message)
        {
            string cameraName = null;
            // PTZ messages carry the telemetry name rather than the camera name, so the name to
            // match depends on the message's type.
            if (message.EventType == SystemEventType.CameraPtzMoved || message.EventType == SystemEventType.CameraPtzCantMoved)
                cameraName = CameraAdapter.TelemetryCapability.TelemetryName;
            else if (CameraAdapter.Camera != null)
                cameraName = CameraAdapter.Camera.Name;

            // A message passes if the chosen name is non-empty and accepted, or if the camera has
            // an IP device whose name is accepted. The filter's EventType, not the message's, is
            // passed to the check. For example, a PTZ message whose telemetry name is empty can
            // still pass through the IP device name.
            return (!string.IsNullOrEmpty(cameraName) && IsSystemMessageValid(message, cameraName, EventType)) ||
                    (CameraAdapter.Camera != null && CameraAdapter.Camera.IpDevice != null && IsSystemMessageValid(message, CameraAdapter.Camera.IpDevice.Name, EventType));
        }

        public override bool Equals(IEventFilter other)
        {
            // Uses as, so a derived filter can compare equal to a base filter with the same
            // adapter and type.
            var that = other as CameraSystemJournalFilter;
            if (that == null) return false;

            // AlertState takes no part, so filters that differ only by alert state are equal.
            return base.Equals(other)
                && CameraAdapter == that.CameraAdapter // сравниваем по ссылке, поскольку экземпляр классов существует в одном экземпляре
                && EventType == that.EventType;
        }

        public override int GetHashCode()
        {
            // Equal filters share the same adapter instance and therefore the same Name, so their
            // hashes agree.
            int hash = HashCodeUtility.Hash(base.GetHashCode(), CameraAdapter.Name);
            hash = HashCodeUtility.Hash(hash, EventType);
            return hash;
        }
    }
}
