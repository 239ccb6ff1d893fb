/*
 * Attaches each related item to a unit chosen by its RelatedChannel value. Items matching a video
 * channel's ChannelId link to that channel's uid. Items with -1 link to the device's own uid, and
 * items with -2 go to the base builder. Items with any other value are not linked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel;
using garvito.ngp.Common.Logging;
using garvito.ngp.Common;
using System.ComponentModel.Design;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    internal class RelatedLinkBuilder<T> : UnitLinkBuilder<T> where T : RelatedBaseUnit
    {
        internal RelatedLinkBuilder(DeviceUnit device, IEnumerable<T> items) : base(device, items)
        { }

        protected override void Build(IEnumerable<T> items)
        {
            // A lookup keeps every item that shares a channel value, so several items can link to
            // the same channel.
            var itemsLookup = items.ToLookup(i => i.RelatedChannel);

            foreach (VideoChannelUnit channelAssembly in Device.VideoChannels)
            {
                if (itemsLookup.Contains(channelAssembly.ChannelId))
                    AddLinks(channelAssembly.GetUid(), itemsLookup[channelAssembly.ChannelId]);

            }
            if (itemsLookup.Contains(-1))
                AddLinks(Device.GetUid(), itemsLookup[-1]);
            if (itemsLookup.Contains(-2))
                base.Build(itemsLookup[-2]);
        }
    }
}
