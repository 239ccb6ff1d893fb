/*
 * Links IO device units to the device, including each unit's rays and relays, and links every unit
 * from every video channel of the device.
 */
using System.Collections.Generic;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    internal class IoDeviceLinkBuilder : RelatedLinkBuilder<IoDeviceUnit>
    {
        internal IoDeviceLinkBuilder(DeviceUnit device, IEnumerable<IoDeviceUnit> items)
            : base(device, items)
        {
        }

        protected override void AddLink(string id, IoDeviceUnit item) 
        {
            base.AddLink(id, item);

            // Each ray and relay is linked under the same id as its parent unit, so one source id
            // reaches the whole unit.
            foreach (var ray in item.Rays)
            {
                Device.AddLink(id, ray.GetUid());
            }

            foreach (var relay in item.Relays)
            {
                Device.AddLink(id, relay.GetUid());
            }
        }

        protected override void AddLinksToChannels(IEnumerable<IoDeviceUnit> items)
        {
            // Every channel is paired with every unit, so 2 channels and 3 units make 6 AddLink
            // calls, each also linking that unit's rays and relays.
            foreach (var channel in Device.VideoChannels)
            {
                foreach (var unit in items)
                {
                    AddLink(channel.GetUid(), unit);
                }
            }
        }
    }
}
