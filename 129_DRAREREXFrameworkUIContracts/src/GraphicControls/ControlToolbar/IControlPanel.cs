/*
 * Widget contract that arranges graphic controls as a table of cells with a given ControlSize,
 * between minimum and maximum column counts, with optional multi-column support. Callers can
 * request the table or its column and row counts for a proposed size, look up the cell of a
 * control, and group changes between BeginUpdate and EndUpdate.
 */
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ControlToolbar
{
    public interface IControlPanel : IWidget
    {
        Size ControlSize { get; set; }
        int MinimumColumnCount { get; set; }
        int MaximumColumnCount { get; set; }
        Rectangle ParentVisibleArea { get;set; }
        bool IsMultipleColumnsSupported { get; set; }
        IList<(TableCell cell, IGraphicControl control)> GetTable(Size proposedSize);
        void GetTableDimensions(Size proposedSize, out int columnCount, out int rowCount);
        bool TryGetCell(IGraphicControl control, out TableCell cell);

        event DataEventHandler<IEnumerable<IGraphicControl>> ControlVisibilityChanged;
        void BeginUpdate();
        void EndUpdate();
    }
}
