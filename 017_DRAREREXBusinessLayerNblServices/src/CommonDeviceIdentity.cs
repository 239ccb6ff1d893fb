/*
 * Builds a device identity from a CommonDevice in the same way as CameraIdentity, except that the
 * display name is not trimmed and the IP server default name is the fallback. Equality compares
 * Name ignoring case, plus DisplayId and DisplayName exactly.
 */
using System;
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class CommonDeviceIdentity : ComponentIdentity, IDeviceIdentity
    {
        public CommonDeviceIdentity(CommonDevice device)
        {
            var displayName = device.DisplayName ?? string.Empty;
            // A "hosts/" prefix gives the loading text and an empty display id, and the method
            // returns before Vendor, Model and IpAddress are set.
            if (displayName.StartsWith("hosts/"))
            {
                SetIdentity(device.AccessPoint, (Framework.Utility.DisplayId)string.Empty, StringResources.Global_Loading);
                return;
            }

            // Only a null or empty name gets the default; a name made only of spaces is kept as it
            // is.
            if (string.IsNullOrEmpty(displayName))
                displayName = StringResources.NGPObject_IpServer_DefaultDisplayName;

            var displayId = device.DisplayId ?? string.Empty;
            SetIdentity(device.AccessPoint, (Framework.Utility.DisplayId)displayId, displayName);

            Vendor    = device.Vendor;
            Model     = device.Model;
            IpAddress = device.IpAddress;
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

            var equals = string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase) &&
                         DisplayId == other.DisplayId &&
                         DisplayName == other.DisplayName;
            return equals;
        }
    }
}
