/*
 * Presents a host node unit in the configuration panel and decides which child objects may be
 * created under it. Each of six permission flags is combined with the unit's Active status to set
 * creation availability for one child type. A flag's setter updates its own child type when the
 * value changes, and OnUpdated recomputes all six so a status change is reflected too. The node
 * descriptor is wrapped in a NodeTypeDescriptor at construction, a replaced descriptor is disposed
 * in Update, and CancelChanges also resets the unsaved log level.
 */
#region Using Directives

using System;
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;

using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.WinFormControls;

using DRAREREX.Framework.Utility;

using DRAREREX.System.Configuration.Contracts.Devices.ConfigurableObject;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using LogLevel = DRAREREX.Framework.BaseUtils.Logging.LogLevel;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors;

#endregion

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    public sealed class NodeConfigurableObject : BaseUnitConfigurableObject<IUnitTypeDescriptor>, INodeConfigurableObject, IBaseHostConfigurableObject
    {
        bool _subscribed;

        bool _emailNotifierAllowed;
        bool _hostSpeakerAllowed;
        bool _exportAgentAllowed;
        bool _realtimeRecognizerAllowed;
        bool _pluginAllowed;
        bool _globalTrackerAllowed;

        /// <summary>
        /// The base receives a NodeTypeDescriptor wrapping nodeUnit, not the unit itself.
        /// </summary>
        public NodeConfigurableObject(INodeUnitTypeDescriptor nodeUnit)
            : base(new NodeTypeDescriptor(nodeUnit), DisplayableObjectType.Node)
        {
        }

        public event EventHandler<NewDisplayableObjectRequestedEventArgs> NewDisplayableObjectRequested;

        public bool EmailNotifierAllowed
        {
            get { return _emailNotifierAllowed; }
            set
            {
                // An unchanged value returns early so availability is not recomputed; the other
                // five flags follow the same pattern.
                if (_emailNotifierAllowed == value)
                    return;

                _emailNotifierAllowed = value;
                // Setting the flag true on an inactive unit still yields false availability; it
                // becomes true only once the unit is Active and OnUpdated recomputes it.
                SetChildCreationAvailability(DisplayableObjectType.EmailNotifier, EmailNotifierAllowed && isNodeUnitActive());
            }
        }

        public bool HostSpeakerAllowed
        {
            get { return _hostSpeakerAllowed; }
            set
            {
                if (_hostSpeakerAllowed == value)
                    return;

                _hostSpeakerAllowed = value;
                SetChildCreationAvailability(DisplayableObjectType.SpeakerBox, HostSpeakerAllowed && isNodeUnitActive());
            }
        }

        public bool ExportAgentAllowed
        {
            get { return _exportAgentAllowed; }
            set
            {
                if (_exportAgentAllowed == value)
                    return;

                _exportAgentAllowed = value;
                SetChildCreationAvailability(DisplayableObjectType.ExportAgent, ExportAgentAllowed && isNodeUnitActive());
            }
        }

        public bool RealtimeRecognizerAllowed
        {
            get { return _realtimeRecognizerAllowed; }
            set 
            {
                if (_realtimeRecognizerAllowed == value)
                    return;

                _realtimeRecognizerAllowed = value;
                SetChildCreationAvailability(DisplayableObjectType.Recognizer, RealtimeRecognizerAllowed && isNodeUnitActive());
            }
        }

        public bool PluginAllowed
        {
            get { return _pluginAllowed; }
            set
            {
                if (_pluginAllowed == value)
                    return;

                _pluginAllowed = value;
                SetChildCreationAvailability(DisplayableObjectType.NotificationPlugin, PluginAllowed && isNodeUnitActive());
            }
        }

        public bool GlobalTrackerAllowed
        {
            get { return _globalTrackerAllowed; }
            set
            {
                if (_globalTrackerAllowed == value)
                    return;

                _globalTrackerAllowed = value;
                SetChildCreationAvailability(DisplayableObjectType.GlobalTracking, GlobalTrackerAllowed && isNodeUnitActive());
            }
        }

        public string NodeName
        {
            get { return BusinessObject.DisplayId.Value; }
        }

        public override string ImageKey
        {
            // A node that is not started shows the UnavailableHost image instead of its type's
            // image.
            get { return IsStarted ? Type.ToString() : "UnavailableHost"; }
        }

        public string Domain
        {
            get { return BusinessObject.Domain; }
        }

        public IUnitTypeDescriptor Unit
        {
            get { return BusinessObject; }
        }

        public override DisplayId DisplayId
        {
            get { return Unit.DisplayId; }
        }

        void setContextMenuAvailability()
        {
            // Status is read once, so all six child types are judged against the same value.
            var nodeUnitIsActive = isNodeUnitActive();

            SetChildCreationAvailability(DisplayableObjectType.EmailNotifier, EmailNotifierAllowed && nodeUnitIsActive);
            SetChildCreationAvailability(DisplayableObjectType.SpeakerBox, HostSpeakerAllowed && nodeUnitIsActive);
            SetChildCreationAvailability(DisplayableObjectType.ExportAgent, ExportAgentAllowed && nodeUnitIsActive);
            SetChildCreationAvailability(DisplayableObjectType.Recognizer, RealtimeRecognizerAllowed && nodeUnitIsActive);
            SetChildCreationAvailability(DisplayableObjectType.NotificationPlugin, PluginAllowed && nodeUnitIsActive);
            SetChildCreationAvailability(DisplayableObjectType.GlobalTracking, GlobalTrackerAllowed && nodeUnitIsActive);
        }

        bool isNodeUnitActive()
        {
            // Any status other than Active counts as inactive and blocks every child type.
            return BusinessObject.Status == EUnitStatus.Active;
        }        

        protected override async Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
        {
            await base.ProcessApplyChanges(progressTracker);
            UpdateEditingStatus();
        }

        protected override void OnUpdated()
        {
            // Availability and status are refreshed before the base OnUpdated runs.
            setContextMenuAvailability();
            OnStatusChanged();
            base.OnUpdated();
        }

        public override void Update(IUnitTypeDescriptor businessObject)
        {
            // Any non-equal descriptor replaces and disposes the old one, with no ownership check;
            // the null-conditional skips disposal when none is held.
            if (!Equals(BusinessObject, businessObject))
                BusinessObject?.Dispose();
            base.Update(businessObject);
        }

        public LogLevel UnsavedLogLevel { get; set; }

        public override void CancelChanges()
        {
            // The log level is reset to OFF before the base cancel and stays reset even if that
            // cancel fails.
            UnsavedLogLevel = LogLevel.OFF;
            try
            {
                base.CancelChanges();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Unable to update configuration.");
                // On failure the object is forced back to Active, and EditingStatus is left as it
                // was.
                CurrentState = ConfigurableObjectState.Active;
                return;
            }

            // Reached only when the base cancel succeeded.
            EditingStatus = DRAREREX.Framework.UI.Utility.EditingStatus.Unchanged;
        }
    }
}
