/*
 * Shows the host speaker as active based on its audio monitor settings as well as its unit status.
 * The state is set once at construction and recomputed whenever the mode or source property
 * changes, and the UpdateActivatedState override applies the mode rule to every call.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using System;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    public class HostSpeakerConfigurableObject: 
        BaseUnitConfigurableObject<IUnitTypeDescriptor>
    {
        public HostSpeakerConfigurableObject(IUnitTypeDescriptor audioMonitorUnit)
            : base(audioMonitorUnit, DisplayableObjectType.HostSpeaker)
        {
            updateSpeakerState();
        }

        protected override void OnObjectPropertyChanged(IBaseObjectDescriptor descriptor, ObjectPropertyChangedEventArgs e)
        {
            // Only these two properties affect the computed state; other changes go straight to
            // the base handler.
            if (e.PropertyName == PropertyName.AudioMonitorMode
                || e.PropertyName == PropertyName.AudioMonitorSource)
            {
                updateSpeakerState();
            }

            base.OnObjectPropertyChanged(descriptor, e);
        }

        private void updateSpeakerState()
        {
            UpdateActivatedState(BusinessObject.Status == Norvivio.Bl.Config.EUnitStatus.Started);
        }

        protected override void UpdateActivatedState(Boolean isActivated)
        {
            // In "OnClients" mode the node counts as active exactly when a source is set, whatever
            // the status; for example, a started speaker with an empty source shows as inactive.
            // Other modes use the value passed in.
            base.UpdateActivatedState(BusinessObject.GetPropertyValue<String>(PropertyName.AudioMonitorMode) == "OnClients"
                ? !BusinessObject.GetPropertyValue<String>(PropertyName.AudioMonitorSource).IsNullOrEmpty()
                : isActivated);
        }
    }
}
