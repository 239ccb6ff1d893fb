/*
 * Scrollable widget contract for an ordered list of graphic controls. Controls can be reached by
 * index, predicate or mouse location and are laid out as a table of cells. The panel can scroll to
 * the top, the bottom or a given control. It reports whether it can scroll in each direction and
 * whether a control is in view, and it raises events for scrolling, visibility changes, changes to
 * scroll enablement and changes to container width.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ControlToolbar
{
    /// <summary>
    /// 	Represents common Office UI component 
    /// </summary>
    public interface IScrollPanel : IWidget, ILayoutableContainer, ILayoutableControl
    {
        event EventHandler ScrollPerformed;
        event DataEventHandler<IEnumerable<IGraphicControl>> ControlVisibilityChanged;
        event EventHandler ScrollEnableChanged;
        event EventHandler ContainerWidthChanged;
        int Count { get; }
        bool AllowScrollByTime { get; }
        bool AllowScroll { get; }

        IList<IGraphicControl> ScrollableControls { get; }

        Size ControlSize { get; set; }
        bool IsMultipleColumnsSupported { get; set; }
        bool CanShowScrollBar { get; set; }
        bool IsScrollEnabled { get; }

        IGraphicControl GetControlAt(int index);
        void Add(IGraphicControl control);
        void AddRange(IEnumerable<IGraphicControl> controls);
        void Insert(int index, IGraphicControl control);
        /// <summary>
        /// The first overload places a given control at an index; the second moves whatever control
        /// is at oldIndex to newIndex.
        /// </summary>
        void Move(int index, IGraphicControl control);
        void Move(int oldIndex, int newIndex);
        void Remove(IGraphicControl control);
        void Remove(IEnumerable<IGraphicControl> controls);
        void RemoveAll();
        void RemoveAndDisposeAll();

        IGraphicControl FindControl(Predicate<IGraphicControl> match);
        int IndexOf(IGraphicControl control);

        IGraphicControl GetControlBy(int index);
        IGraphicControl GetControlBy(Point mouseLocation);

        int ContainerWidth { get; }

        void ScrollToTop();
        void ScrollToBottom();
        /// <summary>
        /// When withAnimation is omitted it defaults to true.
        /// </summary>
        void ScrollToElement(IGraphicControl ctrl, bool withAnimation = true);
        /// <summary>
        /// The optional allowPartialView flag defaults to false.
        /// </summary>
        bool IsControlVisible(IGraphicControl control, bool allowPartialView = false);
        bool CanScrollDown();
        bool CanScrollUp();

        /// <summary>
        /// Table entries use the tuple names Cell and Control and take no size argument, unlike
        /// IControlPanel.GetTable, which needs a proposed size.
        /// </summary>
        IList<(TableCell Cell, IGraphicControl Control)> GetTable();
        Size GetTableSize();
        void GetTableDimensions(out int columnCount, out int rowCount);
        TableCell GetCell(IGraphicControl control);

        void BeginUpdate();
        void EndUpdate();
    }
}
