/*
 * Holds the persisted settings of a device node marker on top of what the base marker stores: icon
 * and line visual keys, an auto-open flag and a line point. Each setter ignores an unchanged
 * value. Otherwise it marks the marker modified and, except for the line point, raises its change
 * event. The four values round-trip through serialization under the private entry keys, which
 * GetObjectData and the deserialization constructor must keep identical.
 */
namespace DRAREREX.System.Map
{
	using global::System;
	using global::System.Drawing;
	using global::System.Runtime.Serialization;
	using Framework.Utility;

	[Serializable]
	public class DeviceNodeMarker : IpDeviceEquipmentMarker, BusinessLayer.Contracts.Map.IDeviceNodeMarker 
	{
		#region Public constants
		
		public const string COMPONENT_TYPE = "DeviceNode";

		#endregion

		#region Private constants

		private const string ENTRY_ICONS_KEY = "iconVisualKey";
		private const string ENTRY_LINES_KEY = "lineVisualKey";
		private const string ENTRY_AUTO_OPEN = "autoOpen";
		private const string ENTRY_LINE_POINT = "point";

		#endregion

		#region Private members

		private string _iconsKey;
		private string _linesKey;
		private bool _autoOpen;
		private PointF _linePoint;

		#endregion

		#region Public members

		public string IconsKey
		{
			get { return _iconsKey; }
			set
			{
				if (_iconsKey == value) return;
				_iconsKey = value;
				SetModified();
				CallHelper.Call(IconsKeyChanged, this);
			}
		}
		public event EventHandler IconsKeyChanged;

		public string LinesKey
		{
			get { return _linesKey; }
			set
			{
				if (_linesKey == value) return;
				_linesKey = value;
				SetModified();
				CallHelper.Call(LinesKeyChanged, this);
			}
		}
		public event EventHandler LinesKeyChanged;

		public bool AutoOpen
		{
			get { return _autoOpen; }
			set
			{
				if (_autoOpen == value) return;
				_autoOpen = value;
				SetModified();
				CallHelper.Call(AutoOpenChanged, this);
			}
		}
		public event EventHandler AutoOpenChanged;

		public PointF LinePoint
		{
			get { return _linePoint; }
			set
			{
				// The line point has no change event, so only the modified flag records a move.
				if (_linePoint.Equals(value)) return;
				_linePoint = value;
				SetModified();
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// LinePoint is not set here and keeps its default until it is assigned or deserialized.
		/// </summary>
		public DeviceNodeMarker(
			string componentName, string iconsKey, string linesKey, bool autoOpen)
			: base(componentName, COMPONENT_TYPE, string.Empty)
		{
			_iconsKey = iconsKey;
			_linesKey = linesKey;
			_autoOpen = autoOpen;
		}

		protected DeviceNodeMarker(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// Assigned through the properties, so SetModified and the change events run for each
			// value that differs from the defaults of the new object.
			IconsKey = info.GetString(ENTRY_ICONS_KEY);
			LinesKey = info.GetString(ENTRY_LINES_KEY);
			AutoOpen = info.GetBoolean(ENTRY_AUTO_OPEN);

			LinePoint = (PointF)info.GetValue(ENTRY_LINE_POINT, typeof(PointF));
		}

		#endregion

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			info.AddValue(ENTRY_ICONS_KEY, IconsKey);
			info.AddValue(ENTRY_LINES_KEY, LinesKey);
			info.AddValue(ENTRY_AUTO_OPEN, AutoOpen);

			info.AddValue<PointF>(ENTRY_LINE_POINT, LinePoint);
		}
	}
}
