namespace DRAREREX.Framework.UI.Contracts.Zoom
{
    /// <summary>
    /// Where a zoomed cell of the layout is fixed: growing towards one or two edges (Fixing...),
    /// shrinking back from an edge (Fixing...From...), or the requests of the cell-spring drag to
    /// fix or unfix an edge. Left, Right, ... are the names the cell's editing substrate uses for
    /// the Fixing... directions.
    /// </summary>
    public enum CellFixingDirection
    {
        FixingLeft,
        FixingRight,
        FixingTop,
        FixingBottom,
        FixingLeftTop,
        FixingRightTop,
        FixingLeftBottom,
        FixingRightBottom,
        FixingLeftFromLeft,
        FixingRightFromRight,
        FixingTopFromTop,
        FixingBottomFromBottom,
        LeftFixingRequest,
        RightFixingRequest,
        TopFixingRequest,
        BottomFixingRequest,
        UnfixLeft,
        UnfixRight,
        UnfixTop,
        UnfixBottom,

        Left = FixingLeft,
        Right = FixingRight,
        Top = FixingTop,
        Bottom = FixingBottom,
        TopLeft = FixingLeftTop,
        TopRight = FixingRightTop,
        BottomLeft = FixingLeftBottom,
        BottomRight = FixingRightBottom
    }
}
