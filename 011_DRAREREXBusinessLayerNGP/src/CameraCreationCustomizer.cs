/*
 * Fills in creation parameters for new components before they are made: IP devices, text sources,
 * cameras and telemetry are switched on, and cameras, IP devices and text sources get a localized
 * default name when none was given.
 */
using System;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.BusinessLayer.NGP
{
    public class CameraCreationCustomizer : BusinessObjectCreationCustomizer
    {
        /// <summary>
        /// Changes the passed parameters in place and returns nothing.
        /// </summary>
        public override void CreateStartedComponentWithDisplayId(IComponentCreationParameters creationParameters)
        {
            // Telemetry is enabled here but gets no default name below.
            if (creationParameters.Type == typeof(IIpDevice) || 
                creationParameters.Type == typeof(ITextSource) ||
                creationParameters.Type == typeof(ICamera) || 
                creationParameters.Type == typeof(ITelemetry))
            {
                creationParameters.Enabled = true;
            }

            // Only an exactly empty name is replaced, so null or supplied names are kept.
            if (creationParameters.Type == typeof(ICamera) && creationParameters.DisplayName == string.Empty)
            {
                creationParameters.DisplayName = StringResources.NGPObject_Camera_DefaultDisplayName;
            }
            else if (creationParameters.Type == typeof(IIpDevice) && creationParameters.DisplayName == string.Empty)
            {
                creationParameters.DisplayName = StringResources.NGPObject_IpServer_DefaultDisplayName;
            }
            else if (creationParameters.Type == typeof(ITextSource) && creationParameters.DisplayName == string.Empty)
            {
                creationParameters.DisplayName = StringResources.NGPObject_TextEventSource_DefaultDisplayName;
            }
        }
    }
}
