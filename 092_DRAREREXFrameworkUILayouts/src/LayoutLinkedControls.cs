/*
 * Keeps the links between cells of the active monitor layout in step with the controls in the
 * channel container, and derives from them what the UI shows: the selected control's near and
 * linked controls, linked control pairs, channel alignment and padding, stitched channel groups
 * and fix-button visibility. The constructor subscribes to layout, selection, replacement, source
 * and editing-substrate events. Each handler changes the links held in the cells'
 * LinkedSiblingsPositions, which addLink and removeLink keep two-sided, and then calls
 * refillAllCollections to rebuild the derived data. _activeLayout is set only when a layout is
 * applied and is read by most helpers. Dragging a spring takes two events: SpringChangeRequesting
 * records the cells, direction and starting spring, and SpringChangeRequested applies offsets
 * relative to that start.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;


namespace DRAREREX.Framework.UI.Layouts
{
    public class LayoutLinkedControls : ILayoutLinkedControls
    {
        private readonly IMonitorController _monitorController;
        private readonly IVideoMonitorView _videoMonitorView;
        private readonly IChannelContainer _channelContainer;
        /// <summary>
        /// Pairs of controls built from the layout's link index pairs; rebuilt by
        /// refillAllLinkedControlsCollection and read by GetLinkedControlsFor.
        /// </summary>
        private readonly IList<Pair<ISelectableControl, ISelectableControl>> _allLinkedControls;
        /// <summary>
        /// Per layout GUID, maps each stitched cell to the channel last placed in it, so a new
        /// channel in the same cell can take over the previous channel's stitching model; the entry
        /// exists only while linked video cells exist outside layout editing.
        /// </summary>
        private readonly Dictionary<Guid, Dictionary<ICell, IVideoChannel>> _cellChannels;
        /// <summary>
        /// Drag state set by substrate_SpringChangeRequesting and read by
        /// substrate_SpringChangeRequested; null here means the current drag is ignored.
        /// </summary>
        private IEnumerable<ICell> _cellSpringChanging;
        /// <summary>
        /// Spring of the first affected cell when the drag started; every affected cell is later
        /// set relative to this one value.
        /// </summary>
        private float _oldSpring;
        private CellFixingDirection _directionSpringChanging;
        /// <summary>
        /// Groups of two or more linked channels; updateFrameStitching replaces the whole list only
        /// when the computed groups differ, and then raises StitchedChannelsListChanged.
        /// </summary>
        public List<List<IVideoChannel>> StitchedChannelsList { get; private set; }
        public IList<ISelectableControl> SelectedControlNearControls { get; set; }
        public IList<ISelectableControl> SelectedControlLinkedControls { get; set; }

        public event EventHandler SelectedControlCollectionsChanged;
        public event EventHandler StitchedChannelsListChanged;

        #region Constructors
        /// <summary>
        /// _activeLayout stays null until the first LayoutApplied event, so the helpers that check
        /// it do nothing before then.
        /// </summary>
        public LayoutLinkedControls(IMonitorController monitorController, IVideoMonitorView videoMonitorView)
        {
            _monitorController = monitorController;
            _monitorController.LayoutApplied += monitorController_LayoutApplied;

            _channelContainer = videoMonitorView.ChannelContainer;
            _channelContainer.SelectedControlChanged += channelContainer_SelectedControlChanged;
            _channelContainer.ControlReplaced += channelContainer_ControlReplaced;

            _videoMonitorView = videoMonitorView;
            videoMonitorView.Substrate.EditingModeSubstrate.SpringChangeRequested += substrate_SpringChangeRequested;
            videoMonitorView.Substrate.EditingModeSubstrate.SpringChangeRequesting += substrate_SpringChangeRequesting;
            videoMonitorView.Substrate.EditingModeSubstrate.CellFixingRequest += substrate_CellFixingRequest;
            videoMonitorView.VideoSourceSelected += videoMonitorView_VideoSourceSelected;

            SelectedControlNearControls = new List<ISelectableControl>();
            SelectedControlLinkedControls = new List<ISelectableControl>();
            _allLinkedControls = new List<Pair<ISelectableControl, ISelectableControl>>();
            _cellChannels = new Dictionary<Guid, Dictionary<ICell, IVideoChannel>>();
            StitchedChannelsList = new List<List<IVideoChannel>>();
        }
        #endregion

        /// <summary>
        /// Drops every link of a cell that has no place in the new arrangement or would shrink;
        /// oldCellIndexCollection and newCellBoundsCollection are parallel, so the index of a
        /// cell's position in the first picks its new bounds in the second. Example: a cell at
        /// position 2 sized 0.5×0.5 with old list [0,2,3] takes new bounds at index 1; if those are
        /// 0.25×0.5, the width shrinks and its links go. Derived collections are not rebuilt here;
        /// RefreshLayoutData does that.
        /// </summary>
        public void ApplyLayoutTransformation(ILayout layout, IList<int> oldCellIndexCollection, IList<RectangleF> newCellBoundsCollection)
        {
            foreach (var cell in layout.Cells)
            {
                bool removingRequired = false;
                // A cell whose position is at or beyond the old index count is skipped, and the
                // later cells are still checked.
                if (cell.Position >= oldCellIndexCollection.Count)
                    continue;
                // A position below the count that is absent from the list has no counterpart in
                // the new arrangement.
                if (!oldCellIndexCollection.Contains(cell.Position))
                {
                    removingRequired = true;
                }
                else
                {
                    SizeF currentSize = cell.Dimensions;
                    int prevControlIndex = oldCellIndexCollection.IndexOf(cell.Position);
                    SizeF newSize = new SizeF(newCellBoundsCollection[prevControlIndex].Width, newCellBoundsCollection[prevControlIndex].Height);
                    // Equal or larger bounds keep the links; a shrink in either dimension alone is
                    // enough to remove them.
                    if (currentSize.Width > newSize.Width || currentSize.Height > newSize.Height)
                        removingRequired = true;
                }
                if (removingRequired)
                    removeAllLinksFrom(cell.Position, layout);
            }
        }

        public void RefreshLayoutData()
        {
            refillAllCollections();
        }

        public IList<int> GetLinkedControlsIndexes(int index)
        {
            // An empty list comes back when no layout is applied yet or no cell sits at that
            // position.
            return _activeLayout?.GetCellAtPosition(index)?.LinkedSiblingsPositions ?? new List<int>();
        }

        /// <summary>
        /// Link pairs are unordered, so the control is matched on either side; interface operands
        /// compare by reference, and a control linked through several pairs is returned once.
        /// </summary>
        public IEnumerable<ISelectableControl> GetLinkedControlsFor(ISelectableControl control)
        {
            var result = new List<ISelectableControl>();

            foreach (var controlPair in _allLinkedControls)
            {
                ISelectableControl linkedControl = null;

                if (controlPair.First == control)
                    linkedControl = controlPair.Second;
                else if (controlPair.Second == control)
                    linkedControl = controlPair.First;

                if (linkedControl != null && !result.Contains(linkedControl))
                    result.Add(linkedControl);
            }
            return result;
        }

        /// <summary>
        /// Removes every link of the cell, not a chosen subset, as long as a control sits there,
        /// then rebuilds all derived data.
        /// </summary>
        public void RemoveInvalidLinksFor(int cellIndex)
        {
            deleteInvalidLinksFor(cellIndex);
            refillAllCollections();
        }

        #region Event Handlers

        /// <summary>
        /// Replaced on each LayoutApplied with the controller's last applied layout; the other
        /// handlers work against whichever layout this holds.
        /// </summary>
        private ILayout _activeLayout;

        private void videoMonitorView_VideoSourceSelected(object sender, KeyValueDataEventArgs<int, ICameraAdapter> e)
        {
            // Only a cleared source (null camera) unlinks the cell; selecting a camera leaves
            // links as they are.
            if (e.Value == null)
            {
                int cellPosition = _videoMonitorView.GetChannelPosition(e.Key);
                removeAllLinksFrom(cellPosition);
                refillAllCollections();
            }
        }

        private void channelContainer_SelectedControlChanged(object sender, EventArgs e)
        {
            // A selection change rebuilds only selection-dependent data, not the link pairs or
            // stitching groups.
            refillCollectionsForSelectedControl();
            updateFixButtonsVisibility();
            updateControlsPaddings();
        }

        private void channelContainer_ControlReplaced(object sender, DataEventArgs<int> e)
        {
            // The replaced cell's links are dropped because they referred to the control that was
            // there before.
            deleteInvalidLinksFor(e.Data);
            refillAllCollections();
        }

        private void monitorController_LayoutApplied(object sender, EventArgs e)
        {
            _activeLayout = _monitorController.GetLastAppliedLayout();
            refillAllCollections();
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Recomputes, for each cell showing a video channel, which linked message board and which
        /// linked neighbours border it, and turns that into an Alignment used for padding.
        /// </summary>
        private void updateLinkedVideoChannelsAlignment()
        {
            if (_activeLayout == null || _channelContainer == null) return;

            foreach(ICell cell in _activeLayout.Cells)
            {
                if (_channelContainer.GetControlBy(cell.Position) is IVideoChannelView channel)
                {
                    // Reset first so a channel whose board link was removed loses it; if several
                    // linked boards are in active camera mode, the last one in list order is kept.
                    channel.LinkedMessageBoard = -1;
                    cell.LinkedSiblingsPositions.ForEach(o =>
                    {
                        if (_channelContainer.GetControlBy(o) is IBoardContainer boardContainer)
                        {
                            if (boardContainer.Board is IMessageBoard messageBoard)
                            {
                                if (messageBoard.IsActiveCameraMode)
                                    channel.LinkedMessageBoard = o;
                            }
                        }
                    });
                    // Each direction holds only the neighbouring position on that side, and only
                    // when that neighbour is linked and shows a video channel view. Where is
                    // deferred, so these sequences re-read the lists and the container each time
                    // they are enumerated, including in the Any calls below.
                    channel.LeftChannels = cell.LinkedSiblingsPositions.Where(o => o == cell.LeftSiblingPosition && (_channelContainer.GetControlBy(o) is IVideoChannelView));
                    channel.RightChannels = cell.LinkedSiblingsPositions.Where(o => o == cell.RightSiblingPosition && (_channelContainer.GetControlBy(o) is IVideoChannelView));
                    channel.TopChannels = cell.LinkedSiblingsPositions.Where(o => o == cell.TopSiblingPosition && (_channelContainer.GetControlBy(o) is IVideoChannelView));
                    channel.BottomChannels = cell.LinkedSiblingsPositions.Where(o => o == cell.BottomSiblingPosition && (_channelContainer.GetControlBy(o) is IVideoChannelView));

                    // Flags combine; a channel linked to its left and bottom neighbours ends up
                    // with Left | Bottom.
                    LinkedAlignment linkedAlignment = LinkedAlignment.None;
                    if (channel.LeftChannels.Any())
                        linkedAlignment |= LinkedAlignment.Left;
                    if (channel.RightChannels.Any())
                        linkedAlignment |= LinkedAlignment.Right;
                    if (channel.TopChannels.Any())
                        linkedAlignment |= LinkedAlignment.Top;
                    if (channel.BottomChannels.Any())
                        linkedAlignment |= LinkedAlignment.Bottom;

                    channel.Alignment = linkedAlignment;
                }
            }
            // Paddings read the Alignment just set, so they must be applied after it.
            updateControlsPaddings();
        }

        /// <summary>
        /// While the layout is edited every video frame keeps a 1-pixel border; otherwise sides
        /// that border a linked neighbour get no padding so the linked frames touch.
        /// </summary>
        private void updateControlsPaddings()
        {
            if (_activeLayout == null || _channelContainer == null) return;

            foreach (var cell in _activeLayout.Cells)
            {
                if (_channelContainer.GetControlBy(cell.Position) is IVideoChannelView channel)
                {
                    if (_videoMonitorView.MonitoringMode.IsLayoutEditing)
                        channel.VideoFrame.Padding = new global::System.Windows.Forms.Padding(1, 1, 1, 1);
                    else
                    {
                        bool leftSpace = ((channel.Alignment & LinkedAlignment.Left) == LinkedAlignment.Left);
                        bool rightSpace = ((channel.Alignment & LinkedAlignment.Right) == LinkedAlignment.Right);
                        bool topSpace = ((channel.Alignment & LinkedAlignment.Top) == LinkedAlignment.Top);
                        bool bottomSpace = ((channel.Alignment & LinkedAlignment.Bottom) == LinkedAlignment.Bottom);

                        // Padding takes left, top, right, bottom; Alignment Left | Top gives
                        // Padding(0, 0, 1, 1).
                        channel.VideoFrame.Padding =
                            new global::System.Windows.Forms.Padding(!leftSpace ? 1 : 0, !topSpace ? 1 : 0,
                                                       !rightSpace ? 1 : 0, !bottomSpace ? 1 : 0);
                    }
                }
            }
        }

        /// <summary>
        /// Sets to zero the springs on all four edges of the selected cell: its own right and
        /// bottom springs, the right spring of its left sibling and the bottom spring of its top
        /// sibling. Then the zoomed cell is fixed in the requested direction. Nothing happens
        /// without a selection.
        /// </summary>
        private void substrate_CellFixingRequest(object sender, DataEventArgs<CellFixingDirection> e)
        {
            int selectedChannelIndex = _channelContainer.GetSelectedControlIndex();
            if (selectedChannelIndex < 0)
                return;
            var cell = _activeLayout.GetCellAtPosition(selectedChannelIndex);
            cell.RightSpring = 0;
            cell.BottomSpring = 0;

            if (cell.HasLeftSibling)
                _activeLayout.GetCellAtPosition(cell.LeftSiblingPosition).RightSpring = 0;

            if (cell.HasTopSibling)
                _activeLayout.GetCellAtPosition(cell.TopSiblingPosition).BottomSpring = 0;

            _videoMonitorView.XKratorLayout.FixZoomedCell(e.Data, _videoMonitorView.ChannelContainer.ClientSize);

        }

        /// <summary>
        /// Picks the cells whose spring a drag will move and stores the starting spring. The left
        /// and top cases take the cells on that side of the selection, which must themselves have a
        /// sibling further out. The right and bottom cases take the selected cell, whose neighbour
        /// on that side must have a neighbour beyond it. If these checks fail, _cellSpringChanging
        /// is nulled so the drag is ignored.
        /// </summary>
        private void substrate_SpringChangeRequesting(object sender, DataEventArgs<CellFixingDirection> e)
        {
            var selectedChannelIndex = _channelContainer.GetSelectedControlIndex();
            _directionSpringChanging = e.Data;
            switch (e.Data)
            {
                case CellFixingDirection.LeftFixingRequest:
                case CellFixingDirection.UnfixRight:
                    _cellSpringChanging = _activeLayout.GetCellsAtLeftOf(selectedChannelIndex);
                    if (_cellSpringChanging.Any() && _cellSpringChanging.First().HasLeftSibling)
                        _oldSpring = _cellSpringChanging.First().RightSpring;
                    else
                    {
                        _cellSpringChanging = null;
                    }
                    break;
                case CellFixingDirection.RightFixingRequest:
                case CellFixingDirection.UnfixLeft:
                    _cellSpringChanging = new List<ICell> { _activeLayout.GetCellAtPosition(selectedChannelIndex) };
                    if (_cellSpringChanging.First().HasRightSibling && _activeLayout.GetCellAtPosition(_cellSpringChanging.First().RightSiblingPosition).HasRightSibling)
                        _oldSpring = _cellSpringChanging.First().RightSpring;
                    else
                    {
                        _cellSpringChanging = null;
                    }


                    break;
                case CellFixingDirection.TopFixingRequest:
                case CellFixingDirection.UnfixBottom:
                    _cellSpringChanging = _activeLayout.GetCellsAtTopOf(selectedChannelIndex);
                    if (_cellSpringChanging.Any() && _cellSpringChanging.First().HasTopSibling)
                        _oldSpring = _cellSpringChanging.First().BottomSpring;
                    else
                    {
                        _cellSpringChanging = null;
                    }

                    break;
                case CellFixingDirection.BottomFixingRequest:
                case CellFixingDirection.UnfixTop:
                    _cellSpringChanging = new List<ICell> { _activeLayout.GetCellAtPosition(selectedChannelIndex) };
                    if (_cellSpringChanging.First().HasBottomSibling && _activeLayout.GetCellAtPosition(_cellSpringChanging.First().BottomSiblingPosition).HasBottomSibling)
                        _oldSpring = _cellSpringChanging.First().BottomSpring;
                    else
                    {
                        _cellSpringChanging = null;
                    }

                    break;
                // Other directions leave _cellSpringChanging and _oldSpring from the previous drag
                // untouched.
                default:
                    return;
            }
        }

        /// <summary>
        /// Applies a drag offset, given in pixels, to the stored cells as a spring in layout units
        /// relative to _oldSpring. If either cell at the moved edge would fall below 80 pixels, the
        /// springs are reset to 0 and the narrowed cell is unfixed instead. UpdateLayoutSprings
        /// runs at the end unless the drag was ignored.
        /// </summary>
        private void substrate_SpringChangeRequested(object sender, DataEventArgs<int> e)
        {
            if (_cellSpringChanging == null)
                return;
            switch (_directionSpringChanging)
            {
                case CellFixingDirection.LeftFixingRequest:
                case CellFixingDirection.RightFixingRequest:
                case CellFixingDirection.UnfixRight:
                case CellFixingDirection.UnfixLeft:
                    // Pixels per layout unit; with a container 1000 wide and a modification ratio
                    // of 1, an offset of 50 adds 0.05 and the 80-pixel limit becomes 0.08.
                    var ratio = _videoMonitorView.XKratorLayout.ContainerBounds.Width * _videoMonitorView.XKratorLayout.ViewModeState.LayoutModificationRatio.Width;
                    _cellSpringChanging.ForEach(o => o.RightSpring = _oldSpring + e.Data / ratio);
                    var edgeCell = _activeLayout.GetCellAtPosition(_cellSpringChanging.First().RightSiblingPosition);
                    if (edgeCell != null)
                        if (edgeCell.Dimensions.Width - _cellSpringChanging.First().RightSpring < 80 / ratio)
                        {
                            _cellSpringChanging.ForEach(o => o.RightSpring = 0);
                            _videoMonitorView.XKratorLayout.FixZoomedCell(CellFixingDirection.UnfixLeft, _videoMonitorView.ChannelContainer.ClientSize, _cellSpringChanging.First().Position);
                        }
                    if (edgeCell != null)
                        if (_cellSpringChanging.First().Dimensions.Width + _cellSpringChanging.First().RightSpring < 80 / ratio)
                        {
                            _cellSpringChanging.ForEach(o => o.RightSpring = 0);
                            _videoMonitorView.XKratorLayout.FixZoomedCell(CellFixingDirection.UnfixRight, _videoMonitorView.ChannelContainer.ClientSize, edgeCell.Position);
                        }
                    break;
                case CellFixingDirection.TopFixingRequest:
                case CellFixingDirection.BottomFixingRequest:
                case CellFixingDirection.UnfixTop:
                case CellFixingDirection.UnfixBottom:
                    // Same procedure as the horizontal case, using heights and bottom springs.
                    var yRatio = _videoMonitorView.XKratorLayout.ContainerBounds.Height * _videoMonitorView.XKratorLayout.ViewModeState.LayoutModificationRatio.Height;
                    _cellSpringChanging.ForEach(o => o.BottomSpring = _oldSpring + e.Data / yRatio);
                    edgeCell = _activeLayout.GetCellAtPosition(_cellSpringChanging.First().BottomSiblingPosition);
                    if (edgeCell != null)
                        if (edgeCell.Dimensions.Height - _cellSpringChanging.First().BottomSpring < 80 / yRatio)
                        {
                            _cellSpringChanging.ForEach(o => o.BottomSpring = 0);
                            _videoMonitorView.XKratorLayout.FixZoomedCell(CellFixingDirection.UnfixTop, _videoMonitorView.ChannelContainer.ClientSize, _cellSpringChanging.First().Position);
                        }
                    if (edgeCell != null)
                        if (_cellSpringChanging.First().Dimensions.Height + _cellSpringChanging.First().BottomSpring < 80 / yRatio)
                        {
                            _cellSpringChanging.ForEach(o => o.BottomSpring = 0);
                            _videoMonitorView.XKratorLayout.FixZoomedCell(CellFixingDirection.UnfixBottom, _videoMonitorView.ChannelContainer.ClientSize, edgeCell.Position);
                        }
                    break;
            }
            _videoMonitorView.XKratorLayout.UpdateLayoutSprings();
        }

        /// <summary>
        /// Toggles the link between the selected control and the given one, then rebuilds all
        /// derived data.
        /// </summary>
        public void LinkRequested(ISelectableControl control)
        {
            changeLinkToControl(control);
            refillAllCollections();
        }

        /// <summary>
        /// The crop is stored on the cell at the view's index, so it stays with the cell rather
        /// than with the view.
        /// </summary>
        public void ChangeCellVideoStitchingCrop(IVideoChannelView view, RectangleF cropRect)
        {
            int index = _channelContainer.GetIndex(view);
            _activeLayout.GetCellAtPosition(index).VideoStitchingParameters.CropRect = cropRect; 
        }

        public void ChangeCellVideoStitchingTransform(IVideoChannelView view, VideoStitchingTransform transform)
        {
            int index = _channelContainer.GetIndex(view);

            // A missing cell is skipped; a null transform marks stitching as not configured for
            // the cell.
            if(_activeLayout.GetCellAtPosition(index) is ICell cell)
            {
                cell.VideoStitchingParameters.Transform = transform;
                cell.VideoStitchingParameters.IsStitchingConfigured = transform != null;
            }
        }

        #endregion

        #region Refill Collections Helpers

        /// <summary>
        /// Lists are cleared before the checks, so with no layout, no selection (-1) or immersion
        /// on they stay empty. The finally block raises SelectedControlCollectionsChanged even on
        /// early return or exception. Positions with no control are skipped.
        /// </summary>
        private void refillCollectionsForSelectedControl()
        {
            SelectedControlNearControls.Clear();
            SelectedControlLinkedControls.Clear();
            int selectedIndex = _channelContainer.GetSelectedControlIndex();
            try
            {
                if (_activeLayout == null || selectedIndex == -1 || _videoMonitorView.IsImmersionOn)
                    return;

                foreach (var cellIndex in _activeLayout.GetNearCellIndexesFor(selectedIndex))
                {
                    ISelectableControl nearControl = _channelContainer.GetControlBy(cellIndex);
                    if (nearControl != null)
                        SelectedControlNearControls.Add(nearControl);
                }
                var selectedCell = _activeLayout.GetCellAtPosition(selectedIndex);
                if (selectedCell != null)
                    foreach (var cellIndex in selectedCell.LinkedSiblingsPositions)
                    {
                        ISelectableControl controlToPick = _channelContainer.GetControlBy(cellIndex);
                        if (controlToPick != null)
                            SelectedControlLinkedControls.Add(controlToPick);
                    }
            }
            finally
            {
                CallHelper.Call(this, SelectedControlCollectionsChanged);
            }
        }

        /// <summary>
        /// Left empty while immersion is on, which also makes GetLinkedControlsFor return nothing.
        /// </summary>
        private void refillAllLinkedControlsCollection()
        {
            _allLinkedControls.Clear();
            if (_videoMonitorView.IsImmersionOn)
                return;

            foreach (var indexPair in _activeLayout.GetLayoutLinksIndexes())
                _allLinkedControls.Add(new Pair<ISelectableControl, ISelectableControl>(
                    _channelContainer.GetControlBy(indexPair.First),
                    _channelContainer.GetControlBy(indexPair.Second)));

        }

        /// <summary>
        /// Order matters: alignment must come before padding, which
        /// updateLinkedVideoChannelsAlignment applies at its end, and every step reads the links as
        /// the caller left them.
        /// </summary>
        private void refillAllCollections()
        {
            refillCollectionsForSelectedControl();
            refillAllLinkedControlsCollection();
            updateLinkedVideoChannelsAlignment();
            updateFrameStitching();
            updateFixButtonsVisibility();
        }

        #endregion Refill Collections Helpers

        #region VideoFrame Stitching

        private bool isVideoChannelViewAt(int position)
            => _channelContainer.GetControlBy(position) is IVideoChannelView;


        /// <summary>
        /// Groups linked video cells into connected chains and publishes them as
        /// StitchedChannelsList. Example: with links 0–1 and 1–2, and cell 3 linked only to a
        /// message board, the result is one group with the channels at 0, 1 and 2, while 3 is
        /// skipped. The comparison ignores order, so the event fires only on a real change.
        /// </summary>
        private void updateFrameStitching()
        {
            var result = new List<List<IVideoChannel>>();

            var linkedChannelControls = _activeLayout.Cells
                .Where(c => c.HasLinkedSiblings && isVideoChannelViewAt(c.Position))
                .ToList();

            if (linkedChannelControls.Any() && !_videoMonitorView.MonitoringMode.IsLayoutEditing)
            {
                  // addLinkedChannel indexes this dictionary directly outside layout editing, so
                  // the entry must exist before the loop; removing it otherwise means later groups
                  // start without imported stitching models.
                  if (!_cellChannels.ContainsKey(_activeLayout.LayoutGuid))
                      _cellChannels[_activeLayout.LayoutGuid] = new Dictionary<ICell, IVideoChannel>();
            }
            else if (_cellChannels.ContainsKey(_activeLayout.LayoutGuid))
            {
                 _cellChannels.Remove(_activeLayout.LayoutGuid);
            }

            while (linkedChannelControls.Any())
            {
                // Each pass seeds a group with the first unvisited cell; findLinkedSiblings
                // removes every cell it reaches, so each cell joins one group at most.
                var startCell = linkedChannelControls[0];
                linkedChannelControls.RemoveAt(0);

                // Same as "any linked sibling is a video channel view"; a seed linked only to
                // non-video controls can form no group.
                if (!startCell.LinkedSiblingsPositions.All(p => !isVideoChannelViewAt(p)))
                {
                    var startView = _channelContainer.GetControlBy(startCell.Position) as IVideoChannelView;
                    var startChannel = _videoMonitorView.ChannelCollection.GetChannelBy(startView);

                    var linkedChannels = new List<IVideoChannel>();

                    addLinkedChannel(linkedChannels, startCell, startChannel);
                    bool canStitch = findLinkedSiblings(startCell, linkedChannelControls, linkedChannels);

                    if (canStitch)
                        result.Add(linkedChannels);
                }
            }

           var comparer = new CollectionEqualityComparer<IVideoChannel>();
           if (!CollectionHelper.CollectionEqualsWithoutOrder(StitchedChannelsList, result, comparer))
           {
               StitchedChannelsList = result;
               CallHelper.Call(this, StitchedChannelsListChanged);
           }
        }

        /// <summary>
        /// Adds the channel to the group and, outside layout editing, copies into it the stitching
        /// model of the channel last recorded for this cell before recording the new one.
        /// </summary>
        private void addLinkedChannel(List<IVideoChannel> linkedList, ICell cell, IVideoChannel channel)
        {
            linkedList.Add(channel);

            if (!_videoMonitorView.MonitoringMode.IsLayoutEditing)
            {
                var transformMap = _cellChannels[_activeLayout.LayoutGuid];

                if (transformMap.Keys.Contains(cell))
                {
                    channel.View.VideoFrame.StitchingModel.ImportModel(transformMap[cell].View.VideoFrame.StitchingModel);
                }

                transformMap[cell] = channel;
            }

        }

        /// <summary>
        /// A group counts only if at least one sibling joined the seed.
        /// </summary>
        private bool findLinkedSiblings(ICell cell, List<ICell> linkedCells, List<IVideoChannel> linkedChannelList)
        {
            findNextSiblings(cell, linkedCells, linkedChannelList);
            return linkedChannelList.Count > 1;
        }

        /// <summary>
        /// Depth-first walk over linked positions; cells are removed from linkedCells once visited,
        /// so cycles end and cells already grouped or not candidates are skipped.
        /// </summary>
        private void findNextSiblings(ICell cell, List<ICell> linkedCells, List<IVideoChannel> linkedChannelList)
        {
            foreach (var position in cell.LinkedSiblingsPositions)
            {
                if (!linkedCells.Any())
                    return;
                var linkedCell = linkedCells.FirstOrDefault(c => c.Position == position);
                if (linkedCell != null)
                {
                    var linkedView = _channelContainer.GetControlBy(position) as IVideoChannelView;
                    if (linkedView != null)
                    {
                        var linkedChannel = _videoMonitorView.ChannelCollection.GetChannelBy(linkedView);
                        addLinkedChannel(linkedChannelList, linkedCell, linkedChannel);
                        linkedCells.Remove(linkedCell);
                        if (!linkedCells.Any())
                            return;

                        findNextSiblings(linkedCell, linkedCells, linkedChannelList);
                    }
                }
            }
        }

        #endregion VideoFrame Stitching

        #region Utils Methods

        /// <summary>
        /// Unfix buttons show per dimension while the cell is larger than the minimum cell size;
        /// fix buttons show for each side that has a sibling, passed as left, top, right, bottom.
        /// Nothing changes when no control is selected or no layout is applied.
        /// </summary>
        private void updateFixButtonsVisibility()
        {
            var selectedControlIndex = _channelContainer.GetSelectedControlIndex();
            if (selectedControlIndex >= 0 && _activeLayout != null)
            {
                var selectedCell = _activeLayout.GetCellAtPosition(selectedControlIndex);
                if (selectedCell == null)
                    return;

                var minSize = _videoMonitorView.XKratorLayout.MinimumCellSize;

                _videoMonitorView.Substrate.EditingModeSubstrate.SetUnfixButtonsVisibility(selectedCell.Dimensions.Width > minSize.Width, selectedCell.Dimensions.Height > minSize.Height);

                _videoMonitorView.Substrate.EditingModeSubstrate.SetFixButtonsVisibility(selectedCell.HasLeftSibling, selectedCell.HasTopSibling, selectedCell.HasRightSibling, selectedCell.HasBottomSibling);
            }
        }
        /// <summary>
        /// Links are stored between cell positions, so both controls are turned into container
        /// indexes before toggling.
        /// </summary>
        private void changeLinkToControl(ISelectableControl controlToProcess)
        {
            int selectedIndex = _channelContainer.GetSelectedControlIndex();
            int processingIndex = _channelContainer.GetIndex(controlToProcess);
            if (_activeLayout.GetCellAtPosition(selectedIndex).LinkedSiblingsPositions.Contains(processingIndex))
                removeLink(selectedIndex, processingIndex, _activeLayout);
            else
                addLink(selectedIndex, processingIndex, _activeLayout);
        }

        private void removeAllLinksFrom(int cellIndexToRemove)
        {
            removeAllLinksFrom(cellIndexToRemove, _activeLayout);
        }

        /// <summary>
        /// Walks every cell that lists the index and removes the link on both sides, so one-sided
        /// entries are cleared as well.
        /// </summary>
        private void removeAllLinksFrom(int cellIndexToRemove, ILayout layout)
        {
            foreach (var cell in layout.Cells.Where(cell => cell.LinkedSiblingsPositions.Contains(cellIndexToRemove)))
                removeLink(cellIndexToRemove, cell.Position, layout);
        }

        /// <summary>
        /// Adds the link on both cells and never duplicates an entry; both positions must have
        /// cells.
        /// </summary>
        private void addLink(int cellIndexToProcess, int cellIndexToAdd, ILayout layout)
        {
            if (!layout.GetCellAtPosition(cellIndexToProcess).LinkedSiblingsPositions.Contains(cellIndexToAdd))
                layout.GetCellAtPosition(cellIndexToProcess).LinkedSiblingsPositions.Add(cellIndexToAdd);
            if (!layout.GetCellAtPosition(cellIndexToAdd).LinkedSiblingsPositions.Contains(cellIndexToProcess))
                layout.GetCellAtPosition(cellIndexToAdd).LinkedSiblingsPositions.Add(cellIndexToProcess);
        }

        /// <summary>
        /// Removes the link on both cells; an entry that is missing on either side is ignored.
        /// </summary>
        private void removeLink(int cellIndexToProcess, int cellIndexToRemove, ILayout layout)
        {
            if (layout.GetCellAtPosition(cellIndexToProcess).LinkedSiblingsPositions.Contains(cellIndexToRemove))
                layout.GetCellAtPosition(cellIndexToProcess).LinkedSiblingsPositions.Remove(cellIndexToRemove);
            if (layout.GetCellAtPosition(cellIndexToRemove).LinkedSiblingsPositions.Contains(cellIndexToProcess))
                layout.GetCellAtPosition(cellIndexToRemove).LinkedSiblingsPositions.Remove(cellIndexToProcess);
        }

        /// <summary>
        /// Stops when no control sits at the index or the index is past the last cell. removeLink
        /// removes each entry from this same list while the loop runs.
        /// </summary>
        private void deleteInvalidLinksFor(int currentCellIndex)
        {
            if (_channelContainer.GetControlBy(currentCellIndex) == null || _activeLayout.Cells.Count <= currentCellIndex)
                return;
            foreach (int itemIndex in _activeLayout.GetCellAtPosition(currentCellIndex).LinkedSiblingsPositions.CreateBufferedIterator())
                removeLink(currentCellIndex, itemIndex, _activeLayout);
        }
        #endregion Utils Methods

        /// <summary>
        /// Tells where ctrl2 lies relative to ctrl1, checking sibling positions from both cells and
        /// testing Left, Right, Top, then Bottom, with the first match winning. Example: if cell1's
        /// left sibling is cell2, the result is Left. Unknown comes back when either cell is
        /// missing or they are not adjacent.
        /// </summary>
        public LinkDirection GetControlsRelativeLocation(ISelectableControl ctrl1, ISelectableControl ctrl2)
        {
            int cell1 = _channelContainer.GetIndex(ctrl1);
            int cell2 = _channelContainer.GetIndex(ctrl2);

            var cell = _activeLayout.GetCellAtPosition(cell1);
            var comparedGrid = _activeLayout.GetCellAtPosition(cell2);

            if (cell == null || comparedGrid == null)
                return LinkDirection.Unknown;

            if (cell.LeftSiblingPosition == cell2 || comparedGrid.RightSiblingPosition == cell1)
                return LinkDirection.Left;
            if (cell.RightSiblingPosition == cell2 || comparedGrid.LeftSiblingPosition == cell1)
                return LinkDirection.Right;
            if (cell.TopSiblingPosition == cell2 || comparedGrid.BottomSiblingPosition == cell1)
                return LinkDirection.Top;
            if (cell.BottomSiblingPosition == cell2 || comparedGrid.TopSiblingPosition == cell1)
                return LinkDirection.Bottom;
            return LinkDirection.Unknown;
        }
    }


}
