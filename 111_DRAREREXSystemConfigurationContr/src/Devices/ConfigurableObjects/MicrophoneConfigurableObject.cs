/*
 * Configurable component for a microphone, adding a settable IsSoundActive flag to the shared
 * component behaviour.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    public class MicrophoneConfigurableObject :
        ComponentConfigurableObject,
        IMicrophoneConfigurableObject
    {
        public MicrophoneConfigurableObject(IUnitTypeDescriptor componentUnit)
            : base(componentUnit, DisplayableObjectType.Microphone)
        {

        }

        /// <summary>
        /// A plain auto-property; setting it raises no change notification.
        /// </summary>
        public Boolean IsSoundActive { get; set; }
    }
}
