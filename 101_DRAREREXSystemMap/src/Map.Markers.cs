/*
 * Defines map markers that hold a position, a component name and type, a title flag and an editing
 * status that becomes Changed on edits and Unchanged after a snapshot or revert. Each marker
 * round-trips through ISerializable: GetObjectData writes named entries and a protected
 * constructor reads them back. The video camera marker adds a version entry so that data without
 * it takes a separate read path. SetAsBaseState deep-copies the marker into BaseState, and Revert
 * copies selected properties back from that copy before resetting the status. Property setters
 * raise their change events only when the new value differs from the current one.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using DRAREREX.BusinessLayer.Contracts.Time;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.System.Map
{
	[Serializable]
	public abstract class Marker : IMarker, ISerializable, ISupportEditingStatus
	{
		private const string ENTRY_POSITION = @"position";
		private const string ENTRY_COMPONENT_NAME = @"component_name";
		private const string ENTRY_COMPONENT_TYPE = @"component_type";

		private const string ENTRY_DISPLAY_TITLE = "DisplayTitle";

		/// <summary>
		/// Becomes Changed on any edit made through a flagging setter, and Unchanged after
		/// SetAsBaseState or Revert.
		/// </summary>
		private EditingStatus _editingStatus;
		/// <summary>
		/// Copy stored by SetAsBaseState; while it is null, Revert only resets the status.
		/// </summary>
		protected IMarker BaseState;

        private bool _displayTitle = true;

		public PointF Position
		{
			get { return _position; }

			set
			{
				// Only a real change marks the marker Changed and raises PositionChanged;
				// assigning an equal point does neither.
				if (!MathHelper.PointEqual(_position, value))
				{
					_position = value;

					SetModified();
					onPositionChanged();
				}

			}
		}
        
        private PointF _position;

		/// <summary>
		/// Moves the marker and raises PositionChanged without touching EditingStatus, so a move
		/// made this way alone does not flag the marker as Changed.
		/// </summary>
		public void ChangePosition(PointF pos)
		{
			if (MathHelper.PointEqual(_position, pos))
				return;
			
			_position = pos;
			onPositionChanged();
		}

		/// <summary>
		/// Unlike Position, changing this flag neither marks the marker Changed nor raises an
		/// event.
		/// </summary>
		public bool DisplayTitle
		{
			get { return _displayTitle;}
			set { _displayTitle = value; }
		}

		public string ComponentName { get; set; }

		public string ComponentType { get; private set; }

		public EditingStatus EditingStatus
		{
			get { return _editingStatus; }
			set
			{
				if (_editingStatus != value)
				{
					_editingStatus = value;
					onEditingStatusChanged();
				}
			}
		}

		protected Marker(string componentName, string componentType, PointF position)
		{
			ComponentName = Guard.ArgumentNotNullOrEmpty(componentName, "componentName");
			ComponentType = Guard.ArgumentNotNullOrEmpty(componentType, "componentType");
			Position = position;

			// The Position setter skips SetModified when the point equals the zero-initialised
			// field, for example (0,0), so this explicit call makes every new marker start as
			// Changed.
			SetModified();
		}


		protected Marker(SerializationInfo info, StreamingContext context)
		{
			// With no info supplied nothing is read, and every property keeps its default value.
			if (info == null)
			{
				return;
			}

			// The setter runs here, so a restored marker is also marked Changed until
			// SetAsBaseState is called. DisplayTitle falls back to true when the entry is
			// missing.
			Position = (PointF)info.GetValue(ENTRY_POSITION, typeof(PointF));
			ComponentName = info.GetString(ENTRY_COMPONENT_NAME);
			ComponentType = info.GetString(ENTRY_COMPONENT_TYPE);
			_displayTitle = info.TryGetValue<bool>(ENTRY_DISPLAY_TITLE, true);
		}

		/// <summary>
		/// Stores an independent copy in BaseState and then clears the Changed flag, making the
		/// current state the baseline that Revert returns to.
		/// </summary>
		public virtual void SetAsBaseState()
		{
			BaseState = SerializeHelper.DeepCopy(this);
			ResetModified();
		}

		public virtual void Revert()
		{
			if (BaseState != null)
			{
				// Only Position is restored here, while the name and the title flag stay as they
				// are. The setter flags Changed, and the ResetModified that follows clears it, so
				// the reset must come last.
				Position = BaseState.Position;
			}
			ResetModified();
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			Guard.ArgumentNotNull(info, @"info");

			// Entry keys must match those read by the serialization constructor; subclasses call
			// this first and then append their own entries.
			info.AddValue<PointF>(ENTRY_POSITION, Position);
			info.AddValue(ENTRY_COMPONENT_NAME, ComponentName);
			info.AddValue(ENTRY_COMPONENT_TYPE, ComponentType);

			info.AddValue<bool>(ENTRY_DISPLAY_TITLE, DisplayTitle);
		}

		/// <summary>
		/// Accepts any IMarker, so a marker of another class with the same four values compares
		/// equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null || !(obj is IMarker))
			{
				return false;
			}

			var other = obj as IMarker;

			return
				MathHelper.PointEqual(other.Position, Position) &&
				other.DisplayTitle == DisplayTitle &&
				other.ComponentName == ComponentName &&
				other.ComponentType == ComponentType;
		}


		public override int GetHashCode()
		{
			// Folds the same four values that Equals compares, in a fixed order starting from
			// SEED, so equal markers get equal hashes.
			return
				HashCodeUtility.Hash(
					HashCodeUtility.Hash(
						HashCodeUtility.Hash(
							HashCodeUtility.Hash(HashCodeUtility.SEED, Position),
							DisplayTitle),
						ComponentName),
					ComponentType);
		}


		protected void ResetModified()
		{
			EditingStatus = EditingStatus.Unchanged;
		}

		protected void SetModified()
		{
			EditingStatus = EditingStatus.Changed;
		}

		public event EventHandler EditingStatusChanged;

		private void onEditingStatusChanged()
		{
			// Copying the delegate to a local before the null check means the invoked list cannot
			// become null between the check and the call.
			EventHandler handler = EditingStatusChanged;

			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		public event EventHandler PositionChanged;

		private void onPositionChanged()
		{
			EventHandler handler = PositionChanged;

			if (handler != null)
				handler(this, EventArgs.Empty);
		}
	}

    [Serializable]
    public class SensorMarker : IpDeviceEquipmentMarker, ISensorMarker
    {
        private const string COMPONENT_TYPE = @"Sensor";

        /// <summary>
        /// Fixes the component type to Sensor and passes the camera name on to the base class.
        /// </summary>
        public SensorMarker(string componentName, string cameraName)
            : base(componentName, COMPONENT_TYPE, cameraName)
        {
        }

        public SensorMarker(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }

    [Serializable]
    public class RelayMarker : IpDeviceEquipmentMarker, IRelayMarker
    {
        public const string COMPONENT_TYPE = @"Relay";

        /// <summary>
        /// Same shape as SensorMarker, but with the Relay component type.
        /// </summary>
        public RelayMarker(string componentName, string cameraName)
            : base(componentName, COMPONENT_TYPE, cameraName)
        {
        }

        protected RelayMarker(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }

	[Serializable]
	public class VideoCameraMarker : Marker, IVideoCameraMarker
	{
		/// <summary>
		/// Written into every stream under ENTRY_VERSION; data without that entry is read as
		/// version 0.
		/// </summary>
		private const int SERIALIZATION_VERSION = 1;
		private const string ENTRY_VERSION = @"VideoCameraMarker.version";
		private const string ENTRY_FIELD_OF_VIEW = @"field_of_view";
		private const string ENTRY_IMMERSION_DATA = @"ImmersionData";
		private const string ENTRY_VIDEO_FRAME_ARRANGEMENT = @"VideoFrameArrangement";
		private const string ENTRY_IMMERSION_LINKS = @"ImmersionLinks";

		public const string COMPONENT_TYPE = @"VideoCamera";

		private VideoCameraFieldOfView _fieldOfView;
		private CameraVideoFrameArrangement _videoFrameArrangement;
		private VideoCameraImmersionData _immersionData;

		public VideoCameraMarker(string componentName, PointF position, VideoCameraFieldOfView fieldOfView)
			: base(componentName, COMPONENT_TYPE, position)
		{
			FieldOfView = fieldOfView;
			// Replaces the field's default with an empty immersion data object through the setter.
			ResetImmersionData();
		}


		protected VideoCameraMarker(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			if (info == null) return;

            // A missing version entry counts as 0 and takes the legacy path, which rebuilds the
            // immersion data from a list of links; any other version reads the three entries
            // directly.
            if (info.TryGetValue<int>(ENTRY_VERSION, 0) == 0)
            {
                deserializeVersion0(info);
                return;
            }

			_fieldOfView = info.TryGetValue<VideoCameraFieldOfView>(ENTRY_FIELD_OF_VIEW);
			_immersionData = info.TryGetValue<VideoCameraImmersionData>(ENTRY_IMMERSION_DATA);
			// GetObjectData leaves this entry out when the arrangement is null, so it may be
			// absent from the stream.
			_videoFrameArrangement = info.TryGetValue<CameraVideoFrameArrangement>(ENTRY_VIDEO_FRAME_ARRANGEMENT);
		}


		/// <summary>
		/// Получает или устанавливает параметры области обзора камеры.
		/// </summary>
		public VideoCameraFieldOfView FieldOfView
		{
			get { return _fieldOfView; }
			set
			{
				if (_fieldOfView.Equals(value)) return;
				_fieldOfView = value;

				SetModified();
				onFieldOfViewChanged();
			}
		}

		public VideoCameraImmersionData ImmersionData
		{
			get { return _immersionData; }
			set
			{
				if (_immersionData.Equals(value)) return;
				_immersionData = value;

				SetModified();
				onImmersionDataChanged();
			}
		}

		public CameraVideoFrameArrangement VideoFrameArrangement
		{
			get { return _videoFrameArrangement; }
			set
			{
				// Both null, or an existing value equal to the new one, means no change; a null
				// current value with a non-null new one counts as a change.
				if (_videoFrameArrangement == null && value == null) return;
				if (_videoFrameArrangement != null && _videoFrameArrangement.Equals(value)) return;
				_videoFrameArrangement = value;

				SetModified();
				onVideoFrameArrangementChanged();
			}
		}

		public event EventHandler FieldOfViewChanged;
		public event EventHandler ImmersionDataChanged;
		public event EventHandler VideoFrameArrangementChanged;

		public void ResetImmersionData()
		{
			ImmersionData = new VideoCameraImmersionData();
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			info.AddValue(ENTRY_VERSION, SERIALIZATION_VERSION);
			info.AddValue<VideoCameraFieldOfView>(ENTRY_FIELD_OF_VIEW, FieldOfView);
			info.AddValue<VideoCameraImmersionData>(ENTRY_IMMERSION_DATA, ImmersionData);

			// Skipped when null, so the stream holds no arrangement entry in that case.
			if (VideoFrameArrangement != null)
			{
				info.AddValue<CameraVideoFrameArrangement>(ENTRY_VIDEO_FRAME_ARRANGEMENT, VideoFrameArrangement);
			}
		}

		public override bool Equals(object obj)
		{
			if (obj == null || !(obj is VideoCameraMarker))
			{
				return false;
			}

			var other = obj as VideoCameraMarker;

			// Requires the other object to be a VideoCameraMarker, unlike the base class, which
			// accepts any IMarker. VideoFrameArrangement is not compared, so markers that differ
			// only in it are equal.
			return
				FieldOfView.Equals(other.FieldOfView) &&
				Equals(other.ImmersionData, ImmersionData) &&
				base.Equals(obj);
		}

		public override int GetHashCode()
		{
			// Adds field of view and immersion data to the base hash, matching the fields that
			// Equals checks.
			return
				HashCodeUtility.Hash(
					HashCodeUtility.Hash(base.GetHashCode(), FieldOfView),
					ImmersionData);
		}

		public override void Revert()
		{
			if (BaseState != null)
			{
				// BaseState is a deep copy of this marker, so the cast holds for a snapshot taken
				// by SetAsBaseState.
				var baseState = (VideoCameraMarker) BaseState;
				
				FieldOfView = baseState.FieldOfView;
				ImmersionData = baseState.ImmersionData;
				VideoFrameArrangement = baseState.VideoFrameArrangement;
			}

			// Runs last so that its ResetModified clears the Changed flag set by the three setters
			// above.
			base.Revert();
		}

        private void deserializeVersion0(SerializationInfo info)
        {
            _fieldOfView = info.TryGetValue<VideoCameraFieldOfView>(ENTRY_FIELD_OF_VIEW);

            // Version 0 data stored the immersion links as a bare sequence; they are wrapped in a
            // VideoCameraImmersionData whose other two arguments are null.
            var pointsLinks = info.TryGetValue<global::System.Collections.Generic.IEnumerable<ImmersionModePointsLink>>(ENTRY_IMMERSION_LINKS);
            _immersionData = new VideoCameraImmersionData(pointsLinks, null, null);
        }

		private void onFieldOfViewChanged()
		{
			var handler = FieldOfViewChanged;

			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		private void onImmersionDataChanged()
		{
			var handler = ImmersionDataChanged;

			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		private void onVideoFrameArrangementChanged()
		{
			var handler = VideoFrameArrangementChanged;

			if (handler != null)
				handler(this, EventArgs.Empty);
		}
	}
}
