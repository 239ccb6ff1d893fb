/*
 * Keeps a video wall's monitors keyed by each monitor's assignment number, in ascending order, and
 * computes the area they cover together. Monitors are added, replaced, looked up and removed by
 * that number, and UpdateFrom swaps in new monitor data while keeping the stored assignment.
 * Serialization writes the id, the name and the monitors as an array. The deserialization
 * constructor only keeps the SerializationInfo, and OnDeserialization rebuilds the state from it
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
    [Serializable]
    public class VideoWallVirtualDesktop : SerializableObject, IVideoWallVirtualDesktop, IDeserializationCallback
    {
        private const string ENTRY_VERSION = "version";
        private const int SERIALIZATION_VERSION = 0;
        private const string ENTRY_ID = "id";
        private const string ENTRY_MONITORS = "monitors";
        private const string ENTRY_DISPLAY_NAME = "name";

        /// <summary>
        /// Sorted by number, so Monitors enumerates in ascending order. Storing a second monitor
        /// under an existing number replaces the first.
        /// </summary>
        private readonly SortedDictionary<int, Monitor> _monitors = new SortedDictionary<int, Monitor>();
        /// <summary>
        /// Non-null only between the deserialization constructor and OnDeserialization.
        /// </summary>
        private SerializationInfo _serializationInfo = null;

        public VideoWallVirtualDesktop(Guid id, string displayName)
        {
            Id = id;
            DisplayName = displayName;
        }

        protected VideoWallVirtualDesktop(SerializationInfo info, StreamingContext context) : base(info, context, VersionCheck.None)
        {
            _serializationInfo = info;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(ENTRY_ID, Id);
            info.AddValue(ENTRY_DISPLAY_NAME, DisplayName);
            // The array holds the monitors in ascending number order.
            info.AddValue(ENTRY_MONITORS, Monitors.ToArray());
        }

        #region IVideoWallVirtualDesktop implementation
        public Guid Id { get; private set; }
        public string DisplayName { get; set; }
        public Rectangle TotalBounds
        {
            get
            {
                // With no monitors this is a 1920x1080 rectangle at the origin. Otherwise it is
                // the union of every monitor's VideoWallBounds: for example, (0,0,1920,1080) and
                // (1920,0,1920,1080) give (0,0,3840,1080).
                return _monitors.Count == 0 ?
                    new Rectangle(Point.Empty, new Size(1920, 1080)) :
                    Monitors.Select(m => m.VideoWallBounds).Aggregate(Rectangle.Union);
            }
        }

        /// <summary>
        /// A live view of the dictionary values, so it reflects later adds and removes.
        /// </summary>
        public ICollection<Monitor> Monitors => _monitors.Values;

        /// <summary>
        /// Finds the stored monitor that matches through Same and stores a clone of the given
        /// monitor under the stored monitor's assignment, so the incoming assignment is ignored.
        /// Returns false and stores nothing when there is no match.
        /// </summary>
        public bool UpdateFrom(Monitor monitor)
        {
            var oldMonitor = Monitors.FirstOrDefault(m => m.Same(monitor));
            if (oldMonitor == null)
                return false;

            var assignment = oldMonitor.VideoWallAssignment;
            monitor = (Monitor)monitor.Clone();
            monitor.VideoWallAssignment = assignment;
            this[assignment.Number] = monitor;
            return true;
        }

        public void Add(Monitor monitor)
        {
            // Throws if the monitor or its VideoWallAssignment is null.
            _monitors[monitor.VideoWallAssignment.Number] = monitor;
        }

        public void AddRange(IEnumerable<Monitor> monitors)
        {
            foreach (var monitor in monitors)
                Add(monitor);
        }

        public bool Remove(int number)
        {
            return _monitors.Remove(number);
        }

        public bool Remove(Monitor monitor)
        {
            // A monitor without an assignment returns false instead of throwing. Removal goes by
            // number alone.
            return monitor.VideoWallAssignment != null && Remove(monitor.VideoWallAssignment.Number);
        }

        public bool TryGetMonitorBy(int number, out Monitor monitor)
        {
            return _monitors.TryGetValue(number, out monitor);
        }

        public bool Contains(Monitor monitor)
        {
            return _monitors.Values.Any(m => m.Same(monitor));
        }

        public Monitor this[int number]
        {
            // An unknown number yields null rather than throwing. The setter does not compare the
            // number with the value's own assignment.
            get => _monitors.TryGetValue(number, out var monitor) ? monitor : null;
            set => _monitors[number] = value;
        }
        #endregion

        #region Clearable
        public void Clear()
        {
            _monitors.Clear();
        }
        #endregion

        #region SerializableObject

        protected override int GetSerializationVersion()
        {
            return SERIALIZATION_VERSION;
        }

        protected override string GetVersionEntry()
        {
            return ENTRY_VERSION;
        }
        #endregion

        #region IDeserializationCallback implementation
        public void OnDeserialization(object sender)
        {
            // Makes the call a no-op on objects built by the public constructor or already
            // restored.
            if (_serializationInfo == null)
                return;

            Id = _serializationInfo.TryGetValue<Guid>(ENTRY_ID);
            DisplayName = _serializationInfo.TryGetValue<string>(ENTRY_DISPLAY_NAME);
            var monitors = _serializationInfo.TryGetValue<Monitor[]>(ENTRY_MONITORS, Array.Empty<Monitor>);
            // Each monitor finishes its own deserialization before AddRange reads its
            // VideoWallAssignment number.
            monitors.ForEach(monitor => monitor.As<IDeserializationCallback>().OnDeserialization(this));
            AddRange(monitors);
            _serializationInfo = null;
        }
        #endregion
    }
}
