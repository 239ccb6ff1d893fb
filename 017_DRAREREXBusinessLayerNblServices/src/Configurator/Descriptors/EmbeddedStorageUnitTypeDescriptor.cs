/*
 * Describes storage embedded in a device and acts as a replication source. It exposes its Node
 * ancestor and a live set of the video channels under its IP device, both found through
 * GetParentOfType.
 */
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Utility;
using System;
using DynamicData;
using DynamicData.Alias;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public partial class EmbeddedStorageUnitTypeDescriptor : DeviceComponentUnitTypeDescriptor, IReplicationSource
    {
        public EmbeddedStorageUnitTypeDescriptor(IConfigUnit configUnit, string domain,
                                      EUnitDisplayMode displayMode, IUnitTypeDescriptor parent) :
            base(configUnit, domain, displayMode, parent) {}

        /// <summary>
        /// The Node ancestor of this unit, as returned by GetParentOfType.
        /// </summary>
        public IUnitTypeDescriptor Node
            => GetParentOfType(UnitType.Node);

        public IObservable<IChangeSet<IVideoSourceUnitTypeDescriptor, string>> BoundCameras
        {
            get
            {
                var device = GetParentOfType(UnitType.DeviceIpint);
                if (device is null)
                {
                    // Without a DeviceIpint ancestor this returns null, not an empty stream, so
                    // callers must check for null.
                    return null;
                }

                // Narrows the device's child unit changes to video channels and casts them to
                // video source descriptors.
                return device.WhenUnitsChanged(unit => unit.Type == UnitType.VideoChannel)
                             .Select(u => (IVideoSourceUnitTypeDescriptor)u);
            }
        }
    }
}
