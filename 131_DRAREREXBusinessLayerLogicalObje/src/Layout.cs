using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
	/// <summary>
	/// The client's layout: cells keyed by position, with the layout's ids and view settings. Written from its callers
	/// (038's LayoutManager, KratorCreator and WideKratorCreater, the ILayout users of 046, 119, 123 and 133) and the
	/// fields of the server's Norvivio.Bl.Layout.Layout it is read from.
	/// </summary>
	[Serializable]
	public class Layout : ILayout
	{
		private const string ENTRY_GUID = "guid";
		private const string ENTRY_NAME = "name";
		private const string ENTRY_DISPLAY_NAME = "display_name";
		private const string ENTRY_DISPLAY_ID = "display_id";
		private const string ENTRY_ETAG = "etag";
		private const string ENTRY_USER_DEFINED = "user_defined";
		private const string ENTRY_FOR_ALARM = "for_alarm";
		private const string ENTRY_MAP_ID = "map_id";
		private const string ENTRY_MAP_VIEW_MODE = "map_view_mode";
		private const string ENTRY_CELLS = "cells";

		private readonly SortedDictionary<int, ICell> _cells = new SortedDictionary<int, ICell>();

		private Layout(Guid layoutGuid, string name, string displayName)
		{
			LayoutGuid = layoutGuid;
			Name = name;
			DisplayName = displayName;
			DisplayId = string.Empty;
			AlertPanelViewState = new AlertPanelViewConfiguration();
			MapArrangement = new MapArrangement();
		}

		/// <summary>
		/// Reads a layout from the server's message; the cells keep only their camera names, which
		/// AssignCameraAdapterForEachCell resolves.
		/// </summary>
		public Layout(Norvivio.Bl.Layout.Layout layout, string etag)
			: this(Guid.Parse(layout.Id), $"Layout.{layout.Id}", layout.DisplayName)
		{
			Etag = etag;
			DisplayId = layout.DisplayId ?? string.Empty;
			IsUserDefined = layout.IsUserDefined;
			IsForAlarm = layout.IsForAlarm;
			IsAlarmMode = layout.AlarmMode;
			MapId = Guid.TryParse(layout.MapId, out var mapId) ? mapId : Guid.Empty;
			MapViewMode = (MapViewMode)layout.MapViewMode;
			if (layout.AlertPanelState != null)
				AlertPanelViewState = new AlertPanelViewConfiguration(layout.AlertPanelState);
			if (layout.MapArrangement != null)
				MapArrangement = new MapArrangement(layout.MapArrangement);
			AddCellRange(layout.Cells.Values.Select(cell => (ICell)new Cell(cell, layout.Id)).ToList());
		}

		/// <summary>Protected constructor for ISerializable mechanism.</summary>
		protected Layout(SerializationInfo info, StreamingContext context)
			: this((Guid)info.GetValue(ENTRY_GUID, typeof(Guid)), info.GetString(ENTRY_NAME), info.GetString(ENTRY_DISPLAY_NAME))
		{
			DisplayId = info.GetString(ENTRY_DISPLAY_ID);
			Etag = info.GetString(ENTRY_ETAG);
			IsUserDefined = info.GetBoolean(ENTRY_USER_DEFINED);
			IsForAlarm = info.GetBoolean(ENTRY_FOR_ALARM);
			MapId = (Guid)info.GetValue(ENTRY_MAP_ID, typeof(Guid));
			MapViewMode = (MapViewMode)info.GetInt32(ENTRY_MAP_VIEW_MODE);
			_deserializedCells = (ICell[])info.GetValue(ENTRY_CELLS, typeof(ICell[]));
		}

		/// <summary>The cells are whole only once the formatter has read the whole graph.</summary>
		[OnDeserialized]
		private void onDeserialized(StreamingContext context) => AddCellRange(_deserializedCells);

		private readonly ICell[] _deserializedCells = Array.Empty<ICell>();

		/// <summary>
		/// An empty layout with the given ids; the predefined grids and the search and alarm-review
		/// layouts add their cells to it.
		/// </summary>
		public static Layout CreateNormalLayout(Guid layoutGuid, string name, string displayName)
			=> new Layout(layoutGuid, name, displayName);

		/// <summary>
		/// The wide-screen grids differ from the normal ones only by the cells their creator adds.
		/// </summary>
		public static Layout CreateWideLayout(Guid layoutGuid, string name, string displayName)
			=> new Layout(layoutGuid, name, displayName);

		#region ILayout

		public string Name { get; set; }
		public int Revision { get; set; }
		public string Etag { get; set; }
		public Guid LayoutGuid { get; set; }
		public AlertPanelViewConfiguration AlertPanelViewState { get; set; }
		public bool IsForAlarm { get; set; }
		public bool IsAlarmMode { get; set; }

		/// <summary>
		/// The layout manager keeps a single dynamic layout under the fixed dynamic id; a layout
		/// marked from outside counts as dynamic too.
		/// </summary>
		public bool IsDynamic => LayoutGuid == StandardLayoutId.DYNAMIC_GUID || IsExternalDynamic;
		public bool IsExternalDynamic { get; set; }
		public bool IsTemporary { get; set; }

		/// <summary>
		/// The layout manager builds the alert-review layout under its fixed id.
		/// </summary>
		public bool OnAlertReview => LayoutGuid == StandardLayoutId.ALARM_REVIEW_GUID;
		public bool IsUserDefined { get; set; }
		public MapViewMode MapViewMode { get; set; }
		public string DisplayName { get; set; }
		public DisplayId DisplayId { get; set; }
		public string DisplayIdWithName => LayoutStrippedInfo.buildDisplayIdWithName(DisplayId, DisplayName);
		public ICollection<ICell> Cells => _cells.Values;
		public Guid MapId { get; set; }
		public MapArrangement MapArrangement { get; set; }
		public ICameraAdapter SelectedCamera { get; set; }

		public IEnumerable<ICameraAdapter> ContainedCameras
			=> Cells.Where(cell => cell.CameraAdapter != null && !cell.CameraAdapter.IsEmpty).Select(cell => cell.CameraAdapter);

		/// <summary>
		/// Null when no cell has the position (as 092's XKratorLayout reads it for no zoomed-in cell, -1).
		/// </summary>
		public ICell GetCellAtPosition(int position) => _cells.TryGetValue(position, out var cell) ? cell : null;

		public bool TryGetCellAtPosition(int position, out ICell cell) => _cells.TryGetValue(position, out cell);

		public IEnumerable<ICell> GetCellsAtTopOf(int position) => Cells.Where(cell => cell.BottomSiblingPosition == position);

		public IEnumerable<ICell> GetCellsAtLeftOf(int position) => Cells.Where(cell => cell.RightSiblingPosition == position);

		public void AddCellRange(ICollection<ICell> cells)
		{
			foreach (var cell in cells)
				_cells.Add(cell.Position, cell);
		}

		public ICell AddCell(int position, int leftSiblingPosition, int rightSiblingPosition, int topSiblingPosition, int bottomSiblingPosition, SizeF dimensions, float rightSpring = 0, float bottomSpring = 0, IFullBoardSettings boardSettings = null, IList<int> linkedSiblingsPositions = null, VideoStitchingParameters stitchingParameters = null)
			=> AddCell(position, leftSiblingPosition, rightSiblingPosition, topSiblingPosition, bottomSiblingPosition, dimensions, rightSpring, bottomSpring, null, new CellVideoParameters(), null, boardSettings, linkedSiblingsPositions, stitchingParameters);

		public ICell AddCell(int position, int leftSiblingPosition, int rightSiblingPosition, int topSiblingPosition, int bottomSiblingPosition, SizeF dimensions, float rightSpring, float bottomSpring, CellVideoParameters videoParameters, IFullBoardSettings boardSettings = null, IList<int> linkedSiblingsPositions = null, VideoStitchingParameters stitchingParameters = null)
			=> AddCell(position, leftSiblingPosition, rightSiblingPosition, topSiblingPosition, bottomSiblingPosition, dimensions, rightSpring, bottomSpring, null, videoParameters, null, boardSettings, linkedSiblingsPositions, stitchingParameters);

		/// <summary>
		/// A position already in the layout throws, as AddCellRange does.
		/// </summary>
		public ICell AddCell(int position, int leftSiblingPosition, int rightSiblingPosition, int topSiblingPosition, int bottomSiblingPosition, SizeF dimensions, float rightSpring, float bottomSpring, ICameraAdapter cameraAdapter, CellVideoParameters videoParameters, string cameraAdapterNameForResolve = null, IFullBoardSettings boardSettings = null, IList<int> linkedSiblingsPositions = null, VideoStitchingParameters stitchingParameters = null)
		{
			var cell = new Cell(position, leftSiblingPosition, rightSiblingPosition, topSiblingPosition, bottomSiblingPosition, dimensions,
				rightSpring, bottomSpring, cameraAdapter, cameraAdapterNameForResolve, videoParameters, boardSettings, linkedSiblingsPositions, stitchingParameters);
			_cells.Add(position, cell);
			return cell;
		}

		public bool RemoveAt(int position) => _cells.Remove(position);

		public void Clear() => _cells.Clear();

		/// <summary>
		/// Only the contents move: the camera, its name, the video parameters and the board; the
		/// cells keep their positions and geometry.
		/// </summary>
		public void SwapCells(int firstCellPosition, int secondCellPosition)
		{
			var first = GetCellAtPosition(firstCellPosition);
			var second = GetCellAtPosition(secondCellPosition);

			var (camera, name, video, board) = (first.CameraAdapter, first.CameraAdapterNameForResolve, first.VideoParameters, first.BoardSettings);
			first.CameraAdapter = second.CameraAdapter;
			first.CameraAdapterNameForResolve = second.CameraAdapterNameForResolve;
			first.VideoParameters = second.VideoParameters;
			first.BoardSettings = second.BoardSettings;
			second.CameraAdapter = camera;
			second.CameraAdapterNameForResolve = name;
			second.VideoParameters = video;
			second.BoardSettings = board;
		}

		/// <summary>
		/// The cell showing the named camera is left without a camera; null when no cell shows it.
		/// </summary>
		public ICell ClearCell(string cameraName)
		{
			var cell = Cells.FirstOrDefault(c => c.CameraAdapterNameForResolve == cameraName);
			if (cell == null)
				return null;
			cell.CameraAdapter = null;
			cell.CameraAdapterNameForResolve = null;
			return cell;
		}

		public bool CameraContains(IComponentIdentity cameraIdentity)
			=> ContainedCameras.Any(camera => Equals(camera.Identity, cameraIdentity));

		public IReadOnlyCollection<string> GetUsedCameraNames()
			=> Cells.Select(cell => cell.CameraAdapterNameForResolve).Where(name => !string.IsNullOrEmpty(name)).Distinct().ToList();

		public IEnumerable<string> GetMissingCameraNames()
			=> Cells.Where(cell => !string.IsNullOrEmpty(cell.CameraAdapterNameForResolve) && (cell.CameraAdapter == null || cell.CameraAdapter.IsEmpty))
				.Select(cell => cell.CameraAdapterNameForResolve);

		/// <summary>
		/// True when any cell's camera changed.
		/// </summary>
		public Task<bool> AssignCameraAdapterForEachCell(IBusinessLayerProvider bl)
		{
			var changed = false;
			foreach (var cell in Cells)
				changed |= cell.ResolveAndSetCameraAdapter(bl);
			return Task.FromResult(changed);
		}

		public IList<int> GetNearCellIndexesFor(int cellPosition)
		{
			var cell = GetCellAtPosition(cellPosition);
			return new[] { cell.LeftSiblingPosition, cell.RightSiblingPosition, cell.TopSiblingPosition, cell.BottomSiblingPosition }
				.Concat(Cells.Where(c => c.LeftSiblingPosition == cellPosition || c.RightSiblingPosition == cellPosition
				                         || c.TopSiblingPosition == cellPosition || c.BottomSiblingPosition == cellPosition)
					.Select(c => c.Position))
				.Where(position => position != -1)
				.Distinct()
				.ToList();
		}

		public IList<Pair<int, int>> GetLayoutLinksIndexes()
			=> Cells.SelectMany(cell => cell.LinkedSiblingsPositions.Select(linked => new Pair<int, int>(cell.Position, linked))).ToList();

		/// <summary>
		/// Each pair of neighbours once: a cell with the one on its right and the one below it.
		/// </summary>
		public IList<Pair<int, int>> GetLayoutNearIndexes()
			=> Cells.SelectMany(cell => new[] { cell.RightSiblingPosition, cell.BottomSiblingPosition }
					.Where(position => position != -1)
					.Select(position => new Pair<int, int>(cell.Position, position)))
				.ToList();

		/// <summary>
		/// A position with no cell counts as empty.
		/// </summary>
		public bool IsCellEmpty(int index)
			=> !TryGetCellAtPosition(index, out var cell)
			   || (cell.BoardSettings == null && (cell.CameraAdapter == null || cell.CameraAdapter.IsEmpty) && string.IsNullOrEmpty(cell.CameraAdapterNameForResolve));

		/// <summary>
		/// A deep copy: the cells are cloned, so changing the copy's cells leaves this layout as it is.
		/// </summary>
		public ILayout Clone()
		{
			var layout = new Layout(LayoutGuid, Name, DisplayName)
			{
				Revision = Revision,
				Etag = Etag,
				DisplayId = DisplayId,
				AlertPanelViewState = AlertPanelViewState,
				IsForAlarm = IsForAlarm,
				IsAlarmMode = IsAlarmMode,
				IsExternalDynamic = IsExternalDynamic,
				IsTemporary = IsTemporary,
				IsUserDefined = IsUserDefined,
				MapViewMode = MapViewMode,
				MapId = MapId,
				MapArrangement = MapArrangement?.Clone(),
				SelectedCamera = SelectedCamera
			};
			layout.AddCellRange(Cells.Select(cell => cell.Clone()).ToList());
			return layout;
		}

		/// <summary>
		/// The Etag is compared too, so a copy the server changed is not equal to the one on view.
		/// </summary>
		public bool Equals(ILayout other)
		{
			if (ReferenceEquals(this, other))
				return true;
			return other != null
			       && other.LayoutGuid == LayoutGuid
			       && other.Etag == Etag
			       && other.DisplayName == DisplayName
			       && other.DisplayId == DisplayId
			       && other.MapViewMode == MapViewMode
			       && other.MapId == MapId
			       && other.Cells.Count == Cells.Count
			       && Cells.All(cell => other.TryGetCellAtPosition(cell.Position, out var otherCell) && cell.Equals(otherCell));
		}

		public override bool Equals(object obj) => obj is ILayout other && Equals(other);

		public override int GetHashCode() => LayoutGuid.GetHashCode();

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			Guard.ArgumentNotNull(info, "info");

			info.AddValue(ENTRY_GUID, LayoutGuid);
			info.AddValue(ENTRY_NAME, Name);
			info.AddValue(ENTRY_DISPLAY_NAME, DisplayName);
			info.AddValue(ENTRY_DISPLAY_ID, (string)DisplayId);
			info.AddValue(ENTRY_ETAG, Etag);
			info.AddValue(ENTRY_USER_DEFINED, IsUserDefined);
			info.AddValue(ENTRY_FOR_ALARM, IsForAlarm);
			info.AddValue(ENTRY_MAP_ID, MapId);
			info.AddValue(ENTRY_MAP_VIEW_MODE, (int)MapViewMode);
			info.AddValue(ENTRY_CELLS, Cells.ToArray(), typeof(ICell[]));
		}

		#endregion ILayout
	}
}
