/*
 * Models one cell of a board layout: its position, the positions of its four neighbours (-1 when
 * there is none), its size, right and bottom spring values, camera adapter, video and stitching
 * parameters, board settings and linked cell positions. A cell is built in one of three ways:
 * directly, by converting a Norvivio.Bl.Layout.Cell with a layout id, or from ISerializable data.
 * The serialized data carries a version number, and the deserializing constructor uses it to
 * decide which entries exist, substituting empty values for older data. Only the camera adapter's
 * name is serialized; ResolveAndSetCameraAdapter later turns CameraAdapterNameForResolve back into
 * an adapter through IBusinessLayerProvider.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.LogicalObjects.BoardParams;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
	[Serializable]
	public class Cell : ICell, IEquatable<ICell>, ISerializable
	{
		#region Constants

		/// <summary>
		/// Written as the version entry of new data. Readers check the stored value against
		/// thresholds: version 0 gets empty video parameters, version 2 or lower gets no linked
		/// cells, and version 3 or lower gets null board settings.
		/// </summary>
		public const int SERIALIZATION_VERSION = 4;

		private const string ENTRY_VERSION = "version";
		private const string ENTRY_POSITION = "position";
		/// <summary>
		/// Both the writer and the reader use this key text, so serialized data that already exists
		/// depends on it staying exactly as it is.
		/// </summary>
		private const string ENTRY_DIMENSIONS = "dimenstions";
		private const string ENTRY_LEFT_SIBLING = "left_sibling";
		private const string ENTRY_RIGHT_SIBLING = "right_sibling";
		private const string ENTRY_TOP_SIBLING = "top_sibling";
		private const string ENTRY_BOTTOM_SIBLING = "bottom_sibling";
		private const string ENTRY_CAMERA_ADAPTER = "camera_adapter";
		private const string ENTRY_VIDEO_PARAMETERS = "video_parameters";
		private const string ENTRY_FULL_BOARD_SETTINGS = "full_board_settings";
		private const string ENTRY_LINKED_CELLS = "linked_cells";
		private const string ENTRY_VIDEO_STITCHING = "video_stitching";
		private const string ENTRY_RIGHT_SPRING = "right_spring";
		private const string ENTRY_BOTTOM_SPRING = "bottom_spring";

		#endregion //Constants

		#region Fields

		private SizeF _dimensions;

		private readonly int _position;

		private ICameraAdapter _cameraAdapter;

		/// <summary>
		/// New cells start at the current version, and deserialization replaces it with the stored
		/// one. GetObjectData writes this field back, so a cell loaded from old data is saved again
		/// under its old version number.
		/// </summary>
		private readonly int _version = SERIALIZATION_VERSION;

		#endregion //Fields

		#region Constructors

		public Cell(int position, int leftSiblingPosition, int rightSiblingPosition, int topSiblingPosition,
			int bottomSiblingPosition, SizeF dimensions, float rightSpring, float bottomSpring, ICameraAdapter cameraAdapter,
			string cameraAdapterNameForResolve, CellVideoParameters videoParameters, IFullBoardSettings boardSettings = null,
			IList<int> linkedCellsIndexes = null, VideoStitchingParameters videoStitchingParameters = null)
		{
			_position = position;
			LeftSiblingPosition = leftSiblingPosition;
			TopSiblingPosition = topSiblingPosition;
			RightSiblingPosition = rightSiblingPosition;
			BottomSiblingPosition = bottomSiblingPosition;
			RightSpring = rightSpring;
			BottomSpring = bottomSpring;
			_dimensions = dimensions;
			// CameraAdapter is set before CameraAdapterNameForResolve. The explicit name argument
			// therefore overrides the name that the adapter setter copies in.
			CameraAdapter = cameraAdapter;
			CameraAdapterNameForResolve = cameraAdapterNameForResolve;
			VideoParameters = videoParameters;
			BoardSettings = boardSettings;
			// A non-null list is stored as the same reference, not copied. Null becomes a new
			// empty list, and null stitching parameters become VideoStitchingParameters.Empty.
			LinkedSiblingsPositions = linkedCellsIndexes ?? new List<int>();
			VideoStitchingParameters = videoStitchingParameters ?? VideoStitchingParameters.Empty;
		}

		/// <summary>Protected constructor for ISerializable mechanism.</summary>
		protected Cell(SerializationInfo info, StreamingContext context)
		{
			// With null info, every property keeps its default and LinkedSiblingsPositions stays
			// null.
			if (info == null)
				return;

			// The version is read first because getVideoParams, getBoardSettings and
			// getLinkedCells branch on it.
			_version = info.TryGetValue<int>(ENTRY_VERSION);

			_position = info.GetInt32(ENTRY_POSITION);
			_dimensions = (SizeF)info.GetValue(ENTRY_DIMENSIONS, typeof(SizeF));
			LeftSiblingPosition = info.GetInt32(ENTRY_LEFT_SIBLING);
			RightSiblingPosition = info.GetInt32(ENTRY_RIGHT_SIBLING);
			TopSiblingPosition = info.GetInt32(ENTRY_TOP_SIBLING);
			BottomSiblingPosition = info.GetInt32(ENTRY_BOTTOM_SIBLING);
			// Only the adapter name is restored here. CameraAdapter stays null until
			// ResolveAndSetCameraAdapter runs.
			CameraAdapterNameForResolve = info.GetString(ENTRY_CAMERA_ADAPTER);
			getVideoParams(info);
			getBoardSettings(info);
			getLinkedCells(info);
			// These entries are read with TryGetValue, so data written before they existed still
			// loads.
			VideoStitchingParameters = info.TryGetValue(ENTRY_VIDEO_STITCHING, VideoStitchingParameters.Empty);
			RightSpring = info.TryGetValue<float>(ENTRY_RIGHT_SPRING);
			BottomSpring = info.TryGetValue<float>(ENTRY_BOTTOM_SPRING);
		}

		public Cell(Norvivio.Bl.Layout.Cell cell, string layoutId)
		{
			_version = SERIALIZATION_VERSION;
			// When the source has no Dimensions, the size is default (0, 0). Otherwise the double
			// width and height are narrowed to float.
			var dimensions = cell.Dimensions != null ? new SizeF((float)cell.Dimensions.Width, (float)cell.Dimensions.Height) : default;
			// An empty name, or one equal to the localized "no camera" text compared without case,
			// is stored as an empty string.
			var cameraAdapterName = cell.CameraAp.IsNullOrEmpty() || cell.CameraAp.EqualsIgnoreCase(StringResources.CameraAdapter_NoCameraText) ? string.Empty : cell.CameraAp;
			// ToList copies the linked positions, so the new cell's list does not share the
			// source's list.
			var linkedCells = cell.LinkedCells == null ? new List<int>() : cell.LinkedCells.ToList();
			_position = cell.Position;
			_dimensions = dimensions;
			LeftSiblingPosition = cell.LeftSiblingPosition;
			RightSiblingPosition = cell.RightSiblingPosition;
			TopSiblingPosition = cell.TopSiblingPosition;
			BottomSiblingPosition = cell.BottomSiblingPosition;
			RightSpring = cell.RightSpring;
			BottomSpring = cell.BottomSpring;
			CameraAdapterNameForResolve = cameraAdapterName;
			// When the source has no video parameters or board settings, these properties stay
			// null here, whereas deserialization gives CellVideoParameters.Empty.
			if (cell.VideoParameters != null)
			{
				VideoParameters = new CellVideoParameters(cell.VideoParameters);
			}

			if (cell.BoardSettings != null)
			{
				BoardSettings = new FullBoardSettings(cell.BoardSettings, layoutId);
			}

			LinkedSiblingsPositions = linkedCells;
			// When the source has no stitching parameters, VideoStitchingParameters stays null
			// instead of VideoStitchingParameters.Empty.
			if (cell.VideoStitchingParameters != null)
			{
				var stitchingTransform = cell.VideoStitchingParameters.Transform;
				// A transform is built only when the source transform and both of its matrices are
				// present; otherwise it is null. The matrix values and the ratio are narrowed to
				// float, and the warp type is cast to WarpType.
				var transform = stitchingTransform != null && stitchingTransform.IntrinsicMatrix != null &&
				                stitchingTransform.RotationMatrix != null
					? new VideoStitchingTransform(new Size(stitchingTransform.TextureSize.Width, stitchingTransform.TextureSize.Height),
						stitchingTransform.IntrinsicMatrix.Select(d => (float)d).ToArray(),
						stitchingTransform.RotationMatrix.Select(d => (float)d).ToArray(), (float)stitchingTransform.Ratio, (WarpType)stitchingTransform.WarpType)
					: null;
				VideoStitchingParameters = new VideoStitchingParameters(cell.VideoStitchingParameters.Crop.Select(d => (float)d).ToArray(), transform,
					cell.VideoStitchingParameters.IsStitchingConfigured);
			}
		}

		#endregion Constructors

		#region Properties

		#region ICell

		public string CameraAdapterNameForResolve { get; set; }

		public CellVideoParameters VideoParameters { get; set; }

		public VideoStitchingParameters VideoStitchingParameters { get; set; }

		public float RightSpring { get; set; }

		public float BottomSpring { get; set; }

		/// <summary>
		/// Only VideoParameters is cloned. BoardSettings, the linked positions list and the
		/// stitching parameters are passed as the same references, so adding to the clone's linked
		/// list also changes the original. CreatedTime is not carried over.
		/// </summary>
		public ICell Clone()
		{
			return new Cell(_position,
				LeftSiblingPosition, RightSiblingPosition, TopSiblingPosition, BottomSiblingPosition,
				_dimensions, RightSpring, BottomSpring, _cameraAdapter,
				CameraAdapterNameForResolve, VideoParameters?.Clone(), BoardSettings, LinkedSiblingsPositions, VideoStitchingParameters);
		}

		public IFullBoardSettings BoardSettings { get; set; }

		public ICameraAdapter CameraAdapter
		{
			get
			{
				return _cameraAdapter;
			}
			// Setting the same reference does nothing. Only a non-null, non-empty adapter copies
			// its Name into CameraAdapterNameForResolve, so setting null or an empty adapter keeps
			// the old name available for resolving later.
			set
			{
				if (_cameraAdapter == value)
					return;
				_cameraAdapter = value;
				if (_cameraAdapter != null)
					if (!_cameraAdapter.IsEmpty)
						CameraAdapterNameForResolve = _cameraAdapter.Name;
			}
		}

		public SizeF Dimensions
		{
			get
			{
				return _dimensions;
			}
			set
			{
				_dimensions = value;
			}
		}

		public int Position => _position;

		/// <summary>
		/// CreatedTime takes no part in serialization, Clone, Equals or GetHashCode.
		/// </summary>
		public DateTime CreatedTime { get; set; }

		public int LeftSiblingPosition { get; private set; }

		public int RightSiblingPosition { get; private set; }

		public int TopSiblingPosition { get; private set; }

		public int BottomSiblingPosition { get; private set; }

		public bool HasLeftSibling => LeftSiblingPosition != -1;

		public bool HasRightSibling => RightSiblingPosition != -1;

		public bool HasTopSibling => TopSiblingPosition != -1;

		public bool HasBottomSibling => BottomSiblingPosition != -1;

		public IList<int> LinkedSiblingsPositions { get; private set; }

		public bool HasLinkedSiblings => LinkedSiblingsPositions.Count > 0;

		#endregion //ICell

		#endregion //Properties

		#region Methods

		/// <summary>
		/// The camera entry takes CameraAdapterNameForResolve if it is non-empty, else the
		/// adapter's name, else "". For example, a cell with an empty name and an adapter named "X"
		/// writes "X".
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			Guard.ArgumentNotNull(info, "info");

			info.AddValue(ENTRY_VERSION, _version);
			info.AddValue(ENTRY_POSITION, _position);
			info.AddValue(ENTRY_DIMENSIONS, _dimensions, typeof(SizeF));
			info.AddValue(ENTRY_LEFT_SIBLING, LeftSiblingPosition);
			info.AddValue(ENTRY_RIGHT_SIBLING, RightSiblingPosition);
			info.AddValue(ENTRY_TOP_SIBLING, TopSiblingPosition);
			info.AddValue(ENTRY_BOTTOM_SIBLING, BottomSiblingPosition);
			info.AddValue(ENTRY_CAMERA_ADAPTER,
				!string.IsNullOrEmpty(CameraAdapterNameForResolve) ? CameraAdapterNameForResolve : CameraAdapter?.Name ?? "");
			info.AddValue(ENTRY_VIDEO_PARAMETERS, VideoParameters, typeof(CellVideoParameters));
			info.AddValue(ENTRY_FULL_BOARD_SETTINGS, BoardSettings, typeof(IFullBoardSettings));
			info.AddValue(ENTRY_LINKED_CELLS, LinkedSiblingsPositions, typeof(IList<int>));
			info.AddValue(ENTRY_VIDEO_STITCHING, VideoStitchingParameters, typeof(VideoStitchingParameters));
			info.AddValue(ENTRY_RIGHT_SPRING, RightSpring);
			info.AddValue(ENTRY_BOTTOM_SPRING, BottomSpring);
		}

		/// <summary>
		/// Unlike the CameraAdapter setter, this copies the name from an empty adapter as well.
		/// </summary>
		public void UpdateCameraAdapterNameForResolve()
		{
			if (_cameraAdapter != null)
				CameraAdapterNameForResolve = _cameraAdapter.Name;
		}

		/// <summary>
		/// Looks the adapter up by CameraAdapterNameForResolve and, when the provider returns null,
		/// uses an adapter created without a camera. Returns true when the cell had no adapter
		/// before or the new one differs by !=. Assigning through the setter also refreshes the
		/// name when the new adapter is not empty.
		/// </summary>
		public bool ResolveAndSetCameraAdapter(IBusinessLayerProvider businessLayerProvider)
		{
			var adapter = businessLayerProvider.GetCameraAdapter(CameraAdapterNameForResolve)
						  ?? businessLayerProvider.CreateCameraAdapterWithoutCamera();

			var ret = CameraAdapter == null || CameraAdapter != adapter;
			CameraAdapter = adapter;

			return ret;
		}

		#endregion //Methods

		#region Operators

		public override bool Equals(object other)
		{
			// Any ICell implementation can compare equal, not only Cell.
			return ReferenceEquals(this, other) || other is ICell && Equals((ICell)other);
		}

		public override int GetHashCode()
		{
			// Leaves out the camera adapter, video parameters and board settings, which Equals
			// does compare. Cells that are equal therefore still hash alike, while cells that
			// differ only in those fields collide.
			return 23
				.Hash(Position)
				.Hash(Dimensions)
				.Hash(LeftSiblingPosition)
				.Hash(RightSiblingPosition)
				.Hash(TopSiblingPosition)
				.Hash(BottomSiblingPosition)
				.Hash(LinkedSiblingsPositions)
				.Hash(VideoStitchingParameters)
				.Hash(RightSpring)
				.Hash(BottomSpring);
		}

		public bool Equals(ICell other)
		{
			// A cell without an adapter never equals one that has an adapter.
			if (other == null || other.CameraAdapter != null && CameraAdapter == null)
				return false;

			// On the camera side, "other has no adapter" must match "this adapter's Name is null".
			// For example, if both have no adapter, both sides are true and they match; if this
			// cell's adapter is named "A" and the other has none, the sides differ and the result
			// is false. When both are present and this name is non-null, the Name and Camera of
			// the two adapters are compared as well.
			if (other.Position != Position ||
				other.Dimensions != Dimensions ||
				other.LeftSiblingPosition != LeftSiblingPosition ||
				other.RightSiblingPosition != RightSiblingPosition ||
				other.TopSiblingPosition != TopSiblingPosition ||
				other.BottomSiblingPosition != BottomSiblingPosition ||
				other.RightSpring != RightSpring ||
				other.BottomSpring != BottomSpring ||
				other.CameraAdapter == null != (CameraAdapter?.Name == null) ||
				other.CameraAdapter != null && CameraAdapter.Name != null &&
				(other.CameraAdapter.Name != CameraAdapter.Name || other.CameraAdapter.Camera != CameraAdapter.Camera) ||
				!CollectionHelper.CollectionEquals(other.LinkedSiblingsPositions, LinkedSiblingsPositions) ||
				!other.VideoParameters.Equals(VideoParameters) ||
				!boardParamsEquals(BoardSettings, other.BoardSettings) ||
				!Equals(VideoStitchingParameters, other.VideoStitchingParameters))
			{
				return false;
			}

			return true;
		}

		#endregion

		#region Misc

		public override string ToString()
		{
			return string.Format("Cell: position - {0}, dimensions - {1}, camera adapter - {2}", _position, _dimensions, CameraAdapter?.Name);
		}

		#endregion //Misc

		#region private

		private void getVideoParams(SerializationInfo info)
		{
			// Data at version 0 has no video entry and gets CellVideoParameters.Empty.
			VideoParameters = _version > 0
				? (CellVideoParameters)info.GetValue(ENTRY_VIDEO_PARAMETERS, typeof(CellVideoParameters))
				: CellVideoParameters.Empty;
		}

		private void getBoardSettings(SerializationInfo info)
		{
			try
			{
				// Any failure while reading is swallowed and leaves BoardSettings null.
				BoardSettings = _version > 3
					? (IFullBoardSettings)info.GetValue(ENTRY_FULL_BOARD_SETTINGS, typeof(IFullBoardSettings))
					: null;
			}
			catch
			{
				BoardSettings = null;
			}
		}

		/// <summary>
		/// Two nulls are equal. A null first with a non-null second is not. Otherwise the result
		/// comes from the first setting's Equals.
		/// </summary>
		private static bool boardParamsEquals(IFullBoardSettings first, IFullBoardSettings second)
		{
			if (first == null)
				return second == null;

			return first.Equals(second);
		}

		private void getLinkedCells(SerializationInfo info)
		{
			try
			{
				IList<int> linkedCells;

				// Data at version 2 or lower has no linked entry. Any read failure also falls back
				// to an empty list.
				if (_version <= 2)
					linkedCells = new List<int>();
				else
					linkedCells = ((IList<int>)info.GetValue(ENTRY_LINKED_CELLS, typeof(IList<int>)));

				LinkedSiblingsPositions = linkedCells;
			}
			catch
			{
				LinkedSiblingsPositions = new List<int>();
			}
		}

		#endregion //private
	}
}
