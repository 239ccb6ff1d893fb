using Norvivio.Bl.Logic;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    /// <summary>
    /// Interface represents collection of cell objects and their positions.
    /// </summary>
    public interface ILayout : Domain.INamedComponent, System.IEquatable<ILayout>, System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// Revision number of the current object. Used while synchronous requests.
        /// </summary>
        int Revision { get; set; }

        /// <summary>
        /// Entity tag of the object on a server
        /// </summary>
        string Etag { get; set; }

        /// <summary>
        /// Unique layoutGuid
        /// </summary>
        Guid LayoutGuid { get; set; }
        /// <summary>
        /// Persisted state of the alert panel shown alongside this layout.
        /// </summary>
        AlertPanelViewConfiguration AlertPanelViewState { get; set; }

        /// <summary>
        /// Returns <c>true</c> if this layout is a layout specifically created
        /// to be used to display alerts on a video wall.
        /// </summary>
        bool IsForAlarm { get; set; }
        /// <summary>
        /// Set while the layout is showing alerts; separate from IsForAlarm, which marks a layout
        /// built for that purpose.
        /// </summary>
        bool IsAlarmMode { get; set; }

        /// <summary>
        /// Gets a value indicating whether this layout is initially created 
        /// specifically for alert review (i.e. this layout references another 
        /// source layout).
        /// </summary>
        bool IsDynamic { get; }
        /// <summary>
        /// Settable, unlike IsDynamic, so callers can mark a layout as dynamic from outside.
        /// </summary>
        bool IsExternalDynamic { get; set; }
        /// <summary>
        /// A temporary layout is distinct from a user defined one; both flags are independent and
        /// settable.
        /// </summary>
        bool IsTemporary { get; set; }
        /// <summary>
        /// Read only; reflects whether the layout is currently used for reviewing an alert.
        /// </summary>
        bool OnAlertReview { get; }
        /// <summary>
        /// Distinguishes layouts the user created from ones the system generated.
        /// </summary>
        bool IsUserDefined { get; set; }
        /// <summary>
        /// Chooses how the map is shown together with the video cells of this layout.
        /// </summary>
        MapViewMode MapViewMode { get; set; }
        /// <summary>
        /// Name shown to the user; Name stays the layout's key.
        /// </summary>
        string DisplayName { get; set; }
        /// <summary>
        /// Short number the user gives the layout to call it up.
        /// </summary>
        DisplayId DisplayId { get; set; }
        /// <summary>
        /// Display id and name as shown together (read by 131's LayoutStrippedInfo, 119's monitor controllers, 133's layout selector).
        /// </summary>
        string DisplayIdWithName { get; }

        /// <summary>
        /// Gets cell objects collection.
        /// </summary>
        System.Collections.Generic.ICollection<ICell> Cells { get; }

        /// <summary>
        /// Map shown with this layout; paired with MapArrangement for its placement.
        /// </summary>
        Guid MapId { get; set; }
        /// <summary>
        /// Placement of map and video for this layout, also stored per layout and map in
        /// IMapArrangementCollection.
        /// </summary>
        MapArrangement MapArrangement { get; set; }

        /// <summary>
        /// Retrives the cell at the specified position.
        /// </summary>
        /// <param name="position">The cell's position to retrive the cell from.</param>
        /// <returns>Cell object.</returns>
        ICell GetCellAtPosition(int position);

        /// <summary>
        /// Based on the position of the relevant cell to find out 
        /// what cells are in the top of it
        /// </summary>
        IEnumerable<ICell> GetCellsAtTopOf(int position);

        /// <summary>
        /// Based on the position of the relevant cell to find out 
        /// what cells are in the left side of it
        /// </summary>
        IEnumerable<ICell> GetCellsAtLeftOf(int position);

        /// <summary>
        /// Adds already built cells; positions should not collide with cells already present.
        /// </summary>
        void AddCellRange(System.Collections.Generic.ICollection<ICell> cells);
        /// <summary>
        /// Non-throwing form of GetCellAtPosition; returns false when no cell has that position.
        /// </summary>
        bool TryGetCellAtPosition(int position, out ICell cell);

        /// <summary>
        /// Make copy of this object.
        /// </summary>
        /// <returns>New instance of ILayout with same values of properties as this object.</returns>
        ILayout Clone();
        /// <summary>
        /// Empties the cell showing the named camera and returns that cell.
        /// </summary>
        ICell ClearCell(string cameraName);
        /// <summary>
        /// Matches by component identity rather than by camera name.
        /// </summary>
        bool CameraContains(IComponentIdentity cameraIdentity);
        /// <summary>
        /// Cameras assigned to the cells; empty cells contribute nothing.
        /// </summary>
        System.Collections.Generic.IEnumerable<ICameraAdapter> ContainedCameras { get; }
        /// <summary>
        /// Camera currently selected among the cells of this layout.
        /// </summary>
        ICameraAdapter SelectedCamera { get; set; }

        /// <summary>
        /// Adds new cell object with the assigned properties to the 
        /// cell objects collection.
        /// </summary>
        /// <param name="position">Cell position in the layout.</param>
        /// <param name="leftSiblingPosition">Left side sibling (neighbour) position.</param>
        /// <param name="rightSiblingPosition">Right side sibling (neighbour) position.</param>
        /// <param name="topSiblingPosition">Top side sibling (neighbour) position.</param>
        /// <param name="bottomSiblingPosition">Bottom side sibling (neighbour) position.</param>
        /// <param name="dimensions">Width and height in percents of the layout.</param>
        /// <param name="rightSpring">Indicates can change size on cell width.</param>
        /// <param name="bottomSpring">Indicates can change size on cell height.</param>
        /// <param name="boardSettings">New board association.</param>
        /// <param name="linkedSiblingsPositions">Array with the merged cells ids.</param>
        /// <returns>New cell object.</returns>
        ICell AddCell(int position, int leftSiblingPosition, int rightSiblingPosition, int topSiblingPosition, int bottomSiblingPosition, SizeF dimensions, float rightSpring = 0, float bottomSpring = 0, IFullBoardSettings boardSettings = null, System.Collections.Generic.IList<int> linkedSiblingsPositions = null, VideoStitchingParameters stitchingParameters = null);

        /// <summary>
        /// Adds new cell object with the assigned properties to the 
        /// cell objects collection.
        /// </summary>
        /// <param name="position">Cell position in the layout.</param>
        /// <param name="leftSiblingPosition">Left side sibling (neighbour) position.</param>
        /// <param name="rightSiblingPosition">Right side sibling (neighbour) position.</param>
        /// <param name="topSiblingPosition">Top side sibling (neighbour) position.</param>
        /// <param name="bottomSiblingPosition">Bottom side sibling (neighbour) position.</param>
        /// <param name="dimensions">Width and height in percents of the layout.</param>
        /// <param name="rightSpring">Indicates can change size on cell width.</param>
        /// <param name="bottomSpring">Indicates can change size on cell height.</param>
        /// <param name="boardSettings">New board association.</param>
        /// <param name="linkedSiblingsPositions">Array with the merged cells ids.</param>
        /// <returns>New cell object.</returns>
        ICell AddCell(int position, int leftSiblingPosition, int rightSiblingPosition, int topSiblingPosition, int bottomSiblingPosition, SizeF dimensions, float rightSpring, float bottomSpring, CellVideoParameters videoParameters, IFullBoardSettings boardSettings = null, System.Collections.Generic.IList<int> linkedSiblingsPositions = null, VideoStitchingParameters stitchingParameters = null);

        /// <summary>
        /// Adds new cell object with the assigned properties to the 
        /// cell objects collection.
        /// </summary>
        /// <param name="position">Cell position in the layout.</param>
        /// <param name="leftSiblingPosition">Left side sibling (neighbour) position.</param>
        /// <param name="rightSiblingPosition">Right side sibling (neighbour) position.</param>
        /// <param name="topSiblingPosition">Top side sibling (neighbour) position.</param>
        /// <param name="bottomSiblingPosition">Bottom side sibling (neighbour) position.</param>
        /// <param name="dimensions">Width and height in percents of the layout.</param>
        /// <param name="rightSpring">Indicates can change size on cell width.</param>
        /// <param name="bottomSpring">Indicates can change size on cell height.</param>
        /// <param name="cameraAdapter">Camera assigned the cell.</param>
        /// <param name="cameraAdapterNameForResolve">Camera name for resolve</param>
        /// <param name="boardSettings">New board.</param>
        /// <param name="linkedSiblingsPositions">Array with the merged cells ids.</param>
        /// <returns>New cell object.</returns>
        ICell AddCell(int position, int leftSiblingPosition, int rightSiblingPosition, int topSiblingPosition, int bottomSiblingPosition, SizeF dimensions, float rightSpring, float bottomSpring, ICameraAdapter cameraAdapter, CellVideoParameters videoParameters, string cameraAdapterNameForResolve = null, IFullBoardSettings boardSettings = null, System.Collections.Generic.IList<int> linkedSiblingsPositions = null, VideoStitchingParameters stitchingParameters = null);

        /// <summary>
        /// Removes cell with the specified position from the 
        /// cell objects collection.
        /// </summary>
        /// <param name="position">Position of the cell object.</param>
        /// <returns><c>true</c> if operation success othewise <c>false</c>.</returns>
        bool RemoveAt(int position);

        /// <summary>
        /// Remove all cells from collection
        /// </summary>
        void Clear();

        /// <summary>
        /// Exchanges the contents of two cells identified by position, not by index in Cells.
        /// </summary>
        void SwapCells(int firstCellPosition, int secondCellPosition);

        /// <summary>
        /// Gets list of camera names used in layout. Does not includes empty cells.
        /// </summary>
        System.Collections.Generic.IReadOnlyCollection<string> GetUsedCameraNames();
        /// <summary>
        /// Camera names referenced by cells that could not be resolved to a camera.
        /// </summary>
        System.Collections.Generic.IEnumerable<string> GetMissingCameraNames();
        /// <summary>
        /// Resolves a camera for each cell through the business layer; the result reports whether
        /// that succeeded.
        /// </summary>
        Task<bool> AssignCameraAdapterForEachCell(IBusinessLayerProvider bl);

        /// <summary>
        /// Positions of cells that border the given cell.
        /// </summary>
        System.Collections.Generic.IList<int> GetNearCellIndexesFor(int cellPosition);
        /// <summary>
        /// Pairs of cell positions joined as merged siblings.
        /// </summary>
        System.Collections.Generic.IList<Pair<int, int>> GetLayoutLinksIndexes();
        /// <summary>
        /// Pairs of cell positions that are neighbours.
        /// </summary>
        System.Collections.Generic.IList<Pair<int, int>> GetLayoutNearIndexes();
        /// <summary>
        /// Takes a position index; true when no camera or board fills it.
        /// </summary>
        bool IsCellEmpty(int index);
    }
}
