namespace DRAREREX.Framework.UI.Contracts.Zoom
{
    /// <summary>
    /// Where a zoomed cell of the layout is fixed: growing towards one or two edges (Fixing...),
    /// shrinking back from an edge (Fixing...From...), or the requests of the cell-spring drag to
    /// fix or unfix an edge. Left, Right, Top, Bottom are the names the cell's editing substrate
    /// uses for its edge buttons' requests, TopLeft, ... for its corner buttons' Fixing... directions.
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

        Left = LeftFixingRequest,
        Right = RightFixingRequest,
        Top = TopFixingRequest,
        Bottom = BottomFixingRequest,
        TopLeft = FixingLeftTop,
        TopRight = FixingRightTop,
        BottomLeft = FixingLeftBottom,
        BottomRight = FixingRightBottom
    }
}
