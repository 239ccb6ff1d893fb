/*
 * Builds a device identity from a Camera by passing its access point, a display id and a display
 * name to SetIdentity, then copying the camera's vendor, model and IP address. Equality checks
 * only Name, DisplayId and DisplayName, so two identities that differ only in vendor, model or
 * address compare equal.
 */
using System;
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class CameraIdentity : ComponentIdentity, IDeviceIdentity
    {
        public CameraIdentity(Camera camera)
        {
            var accessPoint = camera.AccessPoint;
            var displayName = camera.DisplayName ?? string.Empty;
            var displayId = camera.DisplayId ?? string.Empty;

            // A display name starting with "hosts/" gives an empty display id and the loading
            // resource text. The early return leaves Vendor, Model and IpAddress null.
            if (displayName.StartsWith("hosts/"))
            {
                SetIdentity(accessPoint, (Framework.Utility.DisplayId)String.Empty, StringResources.Global_Loading);
                return;
            }

            displayName = displayName.Trim(); //Если DisplayName состоит только из пробелов, то назначаем значение из ресурсника.
            if (string.IsNullOrEmpty(displayName))
                displayName = StringResources.NGPObject_Camera_DefaultDisplayName;
            
            SetIdentity(accessPoint, (Framework.Utility.DisplayId)displayId, displayName);

            Vendor = camera.Vendor;
            Model = camera.Model;
            IpAddress = camera.IpAddress;
        }

        public string Model { get; }
        public string Vendor { get; }
        public string IpAddress { get; }

        public override bool Equals(IComponentIdentity other)
        {
            if (other is null)
            {
                return false;
            }

            // Name is compared ordinally and ignoring case, so "cam" matches "CAM". DisplayId and
            // DisplayName must be equal through their == operators.
            var equals = string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase) &&
                         DisplayId == other.DisplayId &&
                         DisplayName == other.DisplayName;
            return equals;
        }
    }
}
