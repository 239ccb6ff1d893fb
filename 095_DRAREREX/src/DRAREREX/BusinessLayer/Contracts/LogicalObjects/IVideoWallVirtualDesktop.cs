/*
 * Models a video wall desktop as a serializable set of monitors addressed by number, with an id, a
 * display name and bounds covering the whole desktop. Monitors can be added, updated, looked up or
 * removed either by number or by instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    public interface IVideoWallVirtualDesktop : ISerializable
    {
        Guid Id { get; }

        Rectangle TotalBounds { get; }

        string DisplayName { get; set; }

        ICollection<Monitor> Monitors { get; }

        Monitor this[int number] { get; set; }

        bool UpdateFrom(Monitor monitor);
        bool TryGetMonitorBy(int number, out Monitor monitor);
        bool Contains(Monitor monitor);
        void Add(Monitor monitor);
        void AddRange(IEnumerable<Monitor> monitors);
        bool Remove(int number);
        bool Remove(Monitor monitor);
        void Clear();
    }
}
