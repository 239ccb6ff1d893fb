/*
 * Holds one map: its identity, name, image resource, markers and provider view, plus size,
 * placement, camera and display settings that are stored only from format version 3. Most setters
 * compare before assigning and then call SetModified. SetModified moves EditingStatus to Changed
 * and raises EditingStatusChanged only on an actual status change. Serialize describes every
 * persisted entry in one place and gates groups of entries by version. Runtime nesting lives in
 * ChildMaps, which is not serialized, while Children keeps the persisted child ids; Levels
 * flattens the runtime tree.
 */
using Axiom.Math;
using Newtonsoft.Json;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;

namespace DRAREREX.System.Map
{
	[Serializable]
	public class Map : SerializableObject2, IMap
	{
		/// <summary>
		/// Version 3 is the first whose Serialize handles the size, relative position, angle,
		/// children, camera, incline, base position and icon scale entries.
		/// </summary>
		public const int DEFAULT_SERIALIZATION_VERSION = 2;
		public const int VERSION_COORDINATES_IN_METERS = 3;
		public const int CURRENT_SERIALIZATION_VERSION = VERSION_COORDINATES_IN_METERS;

		public const double DEFAULT_LEVEL_HEIGHT = 6.0;// 5 meters to ground + 1 beam
		public const double DEFAULT_ICON_SCALE = 1.0;

		#region Fields

		/// <summary>
		/// Keys of the serialized entries; renaming one changes the stored format, so existing data
		/// under the old key would no longer match.
		/// </summary>
		private const string ENTRY_ID = "id";
		private const string ENTRY_NAME = "name";
		private const string ENTRY_IMAGE = "image";
		private const string ENTRY_MARKERS = "markers";
		private const string ENTRY_POSITION = "position";
		private const string ENTRY_ZOOM = "zoom";
		private const string ENTRY_PROVIDER = "provider";
		private const string ENTRY_SHARING = "sharing";
		private const string ENTRY_SIZE = "size";
		private const string ENTRY_RELATIVE_POSITION = "relative_position";
		private const string ENTRY_ANGLE = "angle";
		private const string ENTRY_CHILDREN = "children";
		private const string ENTRY_CAMERA_ZOOM = "cameraZoom";
		private const string ENTRY_CAMERA_CENTER = "cameraCenter";
		private const string ENTRY_CAMERA_ORIENTATION = "cameraOrientation";
		private const string ENTRY_SET_INCLINE = "setIncline";
		private const string ENTRY_BASE_POSITION = "base_position";
		private const string ENTRY_ICON_SCALE = "icon_scale";

		/// <summary>
		/// Runtime child map objects walked by Levels; excluded from serialization, unlike the
		/// Children id list.
		/// </summary>
		[field: NonSerialized]
		public List<IMap> ChildMaps { get; } = new List<IMap>();

		private List<IMarker> _markers;
		private EditingStatus _editingStatus;
		private string _currentName;
		private IMapImageResource _imageResource;
		private PointF _position;
		private int _zoom;
		/// <summary>
		/// New maps start with the default provider's id.
		/// </summary>
		private Guid _providerId = MapProviderDescriptor.Default.Id;
		private MapSharing _mapSharing;
		private Guid _id;
		private Vector3 _size;
		private Vector3 _relativePosition;
		private double _angle;
		private double _cameraZoom;
		private Vector3 _cameraCenter;
		private Vector3 _cameraOrientation;

		private bool _setInclineWithChangeBar = true;
		private double _iconScale = DEFAULT_ICON_SCALE;
		#endregion

		#region public interface

		public Guid Id
		{
			get { return _id; }
			private set { _id = value; }
		}

		public string Name
		{
			get { return _currentName; }
			set
			{
				if (!Equals(_currentName, value))
				{
					_currentName = value;
					SetModified();
				}
			}
		}

		public IMapImageResource ImageResource
		{
			get { return _imageResource; }
			set
			{
				if (!Equals(_imageResource, value))
				{
					_imageResource = value;
					SetModified();
				}
			}
		}

		public IEnumerable<IMarker> Markers
		{
			get { return _markers; }
		}

		public PointF Position
		{
			get { return _position; }
			set
			{
				if (_position != value)
				{
					_position = value;
				}
			}
		}

		/// <summary>
		/// Taken lazily from Position on first read when unset, so after that it stays fixed even
		/// if Position later changes.
		/// </summary>
		private PointF? _basePosition;
		public PointF BasePosition
		{
			get
			{
				if (_basePosition == null)
				{
					_basePosition = _position;
				}
				return _basePosition.Value;
			}
			set
			{
				_basePosition = value;
			}
		}

		private const double START_SCALE = 0.4;
		private const double END_SCALE = 1.0;
		private const int SCALE_STEPS = 4;

		public Vector3 Size
		{
			get { return _size; }
			set
			{
				if (_size != value)
				{
					_size = value;
				}
			}
		}

		public int Zoom
		{
			get { return _zoom; }
			set
			{
				if (_zoom != value)
				{
					_zoom = value;
				}
			}
		}

		public Guid ProviderId
		{
			get { return _providerId; }
			set
			{
				if (!Equals(_providerId, value))
				{
					_providerId = value;
					SetModified();
				}
			}
		}

		private List<Guid> _childMaps;
		public List<Guid> Children
		{
			get
			{
				return _childMaps;
			}
		}

		public MapSharing Sharing
		{
			get { return _mapSharing; }
			set
			{
				if (_mapSharing != value)
				{
					_mapSharing = value;
					SetModified();
				}
			}
		}

		/// <summary>
		/// Starts with no markers or children, sharing open to any kind, and status Changed because
		/// SetModified runs; no handler can be attached yet, so that first event reaches nobody.
		/// </summary>
		public Map(Guid id)
		{
			Id = id;
			_markers = new List<IMarker>();
			_mapSharing = new MapSharing { Kind = MapSharingKind.Any };
			_childMaps = new List<Guid>();
			SetModified();
		}

		protected Map(SerializationInfo info, StreamingContext context) : base(info, context) { }

		protected override void Serialize(StreamingInfo info)
		{
			base.Serialize(info);

			// Version is set to 3 before the version entry is handled; the fallback reads the
			// version stored under the Map type's key, which differs from GetType()'s key when
			// this is a subclass.
			info.Version = VERSION_COORDINATES_IN_METERS;
			info.Serialize(GetVersionEntry(GetType()), ref info.Version,
				() => info.Info.TryGetValue<int>(GetVersionEntry(typeof(Map))));

			info.Serialize(ENTRY_ID, ref _id);
			info.Serialize(ENTRY_NAME, ref _currentName);
			info.Serialize(ENTRY_IMAGE, ref _imageResource);
			info.Serialize(ENTRY_MARKERS, ref _markers, () => new List<IMarker>());

			// Worked case: version 2 data keeps position, zoom and provider here, skips the block
			// below, and gets an empty children list.
			if (info.Version > 0)
			{
				info.Serialize(ENTRY_POSITION, ref _position);
				info.Serialize(ENTRY_ZOOM, ref _zoom);
				info.Serialize(ENTRY_PROVIDER, ref _providerId);
			}

			info.Serialize(ENTRY_SHARING, ref _mapSharing, () => new MapSharing { Kind = MapSharingKind.Any });

			if (info.Version >= VERSION_COORDINATES_IN_METERS)
			{
				info.Serialize(ENTRY_SIZE, ref _size, V3.Serialize);
				info.Serialize(ENTRY_RELATIVE_POSITION, ref _relativePosition, V3.Serialize);
				info.Serialize(ENTRY_ANGLE, ref _angle);
				info.Serialize(ENTRY_CHILDREN, ref _childMaps, () => new List<Guid>());
				info.Serialize(ENTRY_CAMERA_ZOOM, ref _cameraZoom);
				info.Serialize(ENTRY_CAMERA_CENTER, ref _cameraCenter, V3.Serialize);
				info.Serialize(ENTRY_CAMERA_ORIENTATION, ref _cameraOrientation, V3.Serialize);
				info.Serialize(ENTRY_SET_INCLINE, ref _setInclineWithChangeBar, true);
				// Reading BasePosition fills the nullable field from _position when it is empty,
				// so the entry has a value; _position is also passed as the default.
				_basePosition = BasePosition;
				info.Serialize(ENTRY_BASE_POSITION, ref _basePosition, _position);
				info.Serialize(ENTRY_ICON_SCALE, ref _iconScale, DEFAULT_ICON_SCALE);
			}
			else
			{
				// Data before version 3 has no children entry, so Children is given an empty list
				// instead.
				_childMaps = new List<Guid>();
			}
		}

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

		public event EventHandler EditingStatusChanged;

		/// <summary>
		/// Deep-copies this map through SerializeHelper, then sets the copy's image resource Loader
		/// to this map's loader object, so both share it; this is skipped when either side has no
		/// image resource.
		/// </summary>
		public IMap Copy()
		{
			var copy = SerializeHelper.DeepCopy(this);
			if (copy.ImageResource != null && this.ImageResource != null)
				copy.ImageResource.Loader = this.ImageResource.Loader;
			return copy;
		}
		
		/// <summary>
		/// Pre-order walk: this map first, then each child's levels in ChildMaps order. For
		/// example, A with children B (holding C) and D yields A, B, C, D.
		/// </summary>
		public IEnumerable<IMap> Levels
		{
			get
			{
				return new IMap[] { this }.Concat(ChildMaps.SelectMany(map => map.Levels));
			}
		}

		/// <summary>
		/// Assigns the provider directly, without SetModified, so EditingStatus and its event are
		/// untouched.
		/// </summary>
		public void ReplaceObsoleteProviderId(Guid newId)
		{
			_providerId = newId;
		}

		/// <summary>
		/// Repeated calls raise EditingStatusChanged only once, until something sets EditingStatus
		/// to another value.
		/// </summary>
		protected void SetModified()
		{
			EditingStatus = EditingStatus.Changed;
		}
		#endregion

		#region private area
		private void onEditingStatusChanged()
		{
			EditingStatusChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Compares identity, name, image, markers, zoom, provider and child ids, with positions
		/// compared through MathHelper.PointEqual; size, camera, angle and the other version 3
		/// settings are not compared.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as Map;
			return (other != null)
				&& other.Id == Id
				&& Equals(other.Name, Name)
				&& Equals(other.ImageResource, ImageResource)
				&& other.Markers.CollectionEquals(Markers)
				&& other.Zoom == Zoom
				&& MathHelper.PointEqual(other.Position, Position)
				&& other.ProviderId == ProviderId
				&& other._childMaps.CollectionEquals(_childMaps);
		}

		/// <summary>
		/// Hashes identity, name, image, markers, position, zoom and provider; child ids are used
		/// by Equals but left out here.
		/// </summary>
		public override int GetHashCode()
		{
			return HashCodeUtility.GetHashForObjects(Id, Name, ImageResource, Markers, Position, Zoom, ProviderId);
		}

		private IMapImageResource copyImageResource(IMapImageResource imageResource)
		{
			if (imageResource == null)
				return null;

			var copy = SerializeHelper.DeepCopy(imageResource);
			return copy;
		}

		/// <summary>
		/// Persisted only from version 3, like Angle and the camera properties below.
		/// </summary>
		public Vector3 RelativePosition
		{
			get
			{
				return _relativePosition;
			}
			set
			{
				if (_relativePosition != value)
				{
					_relativePosition = value;
					SetModified();
				}
			}
		}

		public double Angle
		{
			get
			{
				return _angle;
			}
			set
			{
				if (_angle != value)
				{
					_angle = value;
					SetModified();
				}
			}
		}

		public double CameraZoom
		{
			get
			{
				return _cameraZoom;
			}
			set
			{
				if (_cameraZoom != value)
				{
					_cameraZoom = value;
					SetModified();
				}
			}
		}

		public Vector3 CameraCenter
		{
			get
			{
				return _cameraCenter;
			}
			set
			{
				if (_cameraCenter != value)
				{
					_cameraCenter = value;
					SetModified();
				}
			}
		}

		public Vector3 CameraOrientation
		{
			get
			{
				return _cameraOrientation;
			}
			set
			{
				if (_cameraOrientation != value)
				{
					_cameraOrientation = value;
					SetModified();
				}
			}
		}

		public bool SetInclineWithChangeBar
		{
			get
			{
				return _setInclineWithChangeBar;
			}
			set
			{
				if (_setInclineWithChangeBar != value)
				{
					_setInclineWithChangeBar = value;
					SetModified();
				}
			}
		}

		public double IconScale
		{
			get
			{
				return _iconScale;
			}
			set
			{
				if (_iconScale != value)
				{
					_iconScale = value;
					SetModified();
				}
			}
		}

		#endregion private area
	}
}
