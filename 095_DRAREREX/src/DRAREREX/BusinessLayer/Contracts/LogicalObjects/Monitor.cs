using System;
using System.Drawing;
using System.Runtime.Serialization;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    /// <summary>
    /// One monitor of a host's desktop as desktop layouts and video walls pass it between hosts: its
    /// screen, the layout it shows, its main-form and active flags, its place in the host's desktop
    /// and, on a video wall, its wall assignment.
    /// </summary>
    [Serializable]
    public class Monitor : SerializableObject, ICloneable, IDeserializationCallback
    {
        private const string ENTRY_VERSION = "version";
        private const int SERIALIZATION_VERSION = 0;
        private const string ENTRY_HOST_NAME = "host_name";
        private const string ENTRY_INDEX = "index";
        private const string ENTRY_SCREEN_ID = "screen_id";
        private const string ENTRY_SCREEN_BOUNDS = "screen_bounds";
        private const string ENTRY_BOUNDS = "bounds";
        private const string ENTRY_LAYOUT = "layout";
        private const string ENTRY_IS_MAIN_FORM = "is_main_form";
        private const string ENTRY_IS_ACTIVE = "is_active";
        private const string ENTRY_VIDEO_WALL_ASSIGNMENT = "video_wall_assignment";

        /// <summary>
        /// A monitor of no host and no screen.
        /// </summary>
        public static readonly Monitor Empty = new Monitor(string.Empty, 0, string.Empty, Rectangle.Empty, RectangleF.Empty, null, false, false);

        private SerializationInfo _serializationInfo;

        public Monitor(string hostName, int index, string screenId, Rectangle screenBounds, RectangleF bounds, ILayout layout, bool isMainForm, bool isActive)
        {
            HostName = hostName;
            Index = index;
            ScreenId = screenId;
            ScreenBounds = screenBounds;
            Bounds = bounds;
            Layout = layout;
            IsMainForm = isMainForm;
            IsActive = isActive;
        }

        public Monitor(Monitor monitor)
            : this(monitor.HostName, monitor.Index, monitor.ScreenId, monitor.ScreenBounds, monitor.Bounds, monitor.Layout, monitor.IsMainForm, monitor.IsActive)
        {
            VideoWallAssignment = monitor.VideoWallAssignment;
            ShowSelectedCamera = monitor.ShowSelectedCamera;
        }

        /// <summary>
        /// Only keeps the info; the layout and the assignment may not be deserialized yet, so the
        /// fields are read in OnDeserialization.
        /// </summary>
        protected Monitor(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _serializationInfo = info;
        }

        /// <summary>
        /// Name of the host the monitor belongs to.
        /// </summary>
        public string HostName { get; private set; }

        /// <summary>
        /// Number of the monitor on its host.
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// Display id of the screen.
        /// </summary>
        public string ScreenId { get; private set; }

        /// <summary>
        /// Bounds of the screen on the host's desktop, in pixels.
        /// </summary>
        public Rectangle ScreenBounds { get; private set; }

        /// <summary>
        /// Place of the monitor in the host's whole desktop layout.
        /// </summary>
        public RectangleF Bounds { get; private set; }

        /// <summary>
        /// Layout the monitor shows; null when it shows none.
        /// </summary>
        public ILayout Layout { get; private set; }

        public bool IsMainForm { get; private set; }

        public bool IsActive { get; private set; }

        /// <summary>
        /// Number and place of the monitor on a video wall; null outside a wall.
        /// </summary>
        public IMonitorVideoWallAssignment VideoWallAssignment { get; set; }

        /// <summary>
        /// Screen-sized bounds at the wall location; empty without a wall assignment.
        /// </summary>
        public Rectangle VideoWallBounds => VideoWallAssignment == null ? Rectangle.Empty : new Rectangle(VideoWallAssignment.Location, ScreenBounds.Size);

        /// <summary>
        /// Whether the monitor follows the camera selected on the active monitor.
        /// </summary>
        public bool ShowSelectedCamera { get; set; }

        /// <summary>
        /// True when both stand for the same screen of the same host, whatever their layouts and
        /// wall assignments.
        /// </summary>
        public bool Same(Monitor other)
        {
            return other != null
                && string.Equals(HostName, other.HostName, StringComparison.OrdinalIgnoreCase)
                && string.Equals(ScreenId, other.ScreenId, StringComparison.Ordinal);
        }

        public object Clone()
        {
            return new Monitor(this);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Guard.ArgumentNotNull(info, nameof(info));

            info.AddValue(ENTRY_VERSION, SERIALIZATION_VERSION);
            info.AddValue(ENTRY_HOST_NAME, HostName);
            info.AddValue(ENTRY_INDEX, Index);
            info.AddValue(ENTRY_SCREEN_ID, ScreenId);
            info.AddValue(ENTRY_SCREEN_BOUNDS, ScreenBounds);
            info.AddValue(ENTRY_BOUNDS, Bounds);
            info.AddValue(ENTRY_LAYOUT, Layout, typeof(ILayout));
            info.AddValue(ENTRY_IS_MAIN_FORM, IsMainForm);
            info.AddValue(ENTRY_IS_ACTIVE, IsActive);
            info.AddValue(ENTRY_VIDEO_WALL_ASSIGNMENT, VideoWallAssignment, typeof(IMonitorVideoWallAssignment));
        }

        /// <summary>
        /// A second call, or a monitor not made by deserialization, changes nothing.
        /// </summary>
        public void OnDeserialization(object sender)
        {
            if (_serializationInfo == null)
                return;

            var info = _serializationInfo;
            _serializationInfo = null;
            CheckVersionCompatibility(info.TryGetValue<int>(ENTRY_VERSION), SERIALIZATION_VERSION);
            HostName = info.TryGetValue<string>(ENTRY_HOST_NAME);
            Index = info.TryGetValue<int>(ENTRY_INDEX);
            ScreenId = info.TryGetValue<string>(ENTRY_SCREEN_ID);
            ScreenBounds = info.TryGetValue<Rectangle>(ENTRY_SCREEN_BOUNDS);
            Bounds = info.TryGetValue<RectangleF>(ENTRY_BOUNDS);
            Layout = info.TryGetValue<ILayout>(ENTRY_LAYOUT);
            IsMainForm = info.TryGetValue<bool>(ENTRY_IS_MAIN_FORM);
            IsActive = info.TryGetValue<bool>(ENTRY_IS_ACTIVE);
            VideoWallAssignment = info.TryGetValue<IMonitorVideoWallAssignment>(ENTRY_VIDEO_WALL_ASSIGNMENT);
        }
    }
}
