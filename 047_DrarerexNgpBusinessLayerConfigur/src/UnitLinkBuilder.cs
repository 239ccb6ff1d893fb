/*
 * Links a device's child units either to the device itself or spread across its video channels,
 * calling Device.AddLink once per item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    internal class UnitLinkBuilder<T> : IUnitLinkBuilder where T : BaseUnit
    {
        protected IEnumerable<T> Items;

        protected DeviceUnit Device { get; private set; }

        internal UnitLinkBuilder(DeviceUnit device, IEnumerable<T> items)
        {
            Device = device;
            Items = items;
        }

        #region IUnitLinkBuilder Members

        public void Build()
        {
            Build(Items);
        }

        #endregion

        protected virtual void Build(IEnumerable<T> items)
        {
            if (Device.VideoChannels.Any())
                AddLinksToChannels(items);
            else
                AddLinks(Device.GetUid(), items);
        }

        /// <summary>
        /// Spreads items as evenly as possible, with earlier channels taking the remainder. For
        /// example, 7 items over 3 channels give size 2 and top 1, so the first channel gets 3 and
        /// the others 2. One shared enumerator lets each channel continue where the previous one
        /// stopped.
        /// </summary>
        protected virtual void AddLinksToChannels(IEnumerable<T> items)
        {
            var itemsEnumerator = items.GetEnumerator();
            int size = items.Count() / Device.VideoChannels.Count;
            int top = items.Count() % Device.VideoChannels.Count;
            foreach (VideoChannelUnit ch in Device.VideoChannels)
            {
                addSomeLinks(ch.GetUid(), itemsEnumerator, size + (top > 0 ? 1 : 0));
                --top;
            }
        }

        protected void AddLinks(string id, IEnumerable<T> items)
        {
            foreach (T item in items)
                AddLink(id, item);
        }

        protected virtual void AddLink(string id, T item)
        {
            Device.AddLink(id, item.GetUid());
        }

        private void addSomeLinks(string id, IEnumerator<T> items, int count)
        {
            // A null item still uses up one slot of the channel's count but gets no link.
            for (int i = 0; i < count; ++i)
                if (items.MoveNext() && items.Current != null)
                    AddLink(id, items.Current);
        }
    }
}
