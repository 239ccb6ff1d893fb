namespace DRAREREX.Framework.UI.Contracts.LayoutManager
{
    /// <summary>
    /// Sides, centres and sizes of a rectangle, with North = 0 and the rest in order up to Height =
    /// 7; Left, Top, Right and Bottom are other names of West, North, East and South, CenterX (HorizCenter) and CenterY of the centres;
    /// the upper-case names are other names of the same values.
    /// </summary>
    public enum Edge
    {
        North = 0,
        South,
        East,
        West,
        HorizontalCenter,
        VerticalCenter,
        Width,
        Height,
        Left = West,
        Top = North,
        Right = East,
        Bottom = South,
        CenterX = HorizontalCenter,
        CenterY = VerticalCenter,
        HorizCenter = HorizontalCenter,
        VertCenter = VerticalCenter,
        // Upper-case names some callers use.
        TOP = North,
        BOTTOM = South,
        LEFT = West,
        RIGHT = East,
        WEST = West,
        HORIZONTAL_CENTER = HorizontalCenter,
        VERTICAL_CENTER = VerticalCenter,
        // The centres as the system page toolbar names them (a control centred across or down).
        Horizontal = HorizontalCenter,
        Vertical = VerticalCenter,
        // The older system toolbar's name (133 SystemToolbar)
        CENTER_Y = VerticalCenter,
        // The menu slider's name for a label centred down its strip (133 MenuSlider)
        Center = VerticalCenter,
        // The map loading view's names (101 MapLoadingView) for a control centred across and down
        CenterH = HorizontalCenter,
        CenterV = VerticalCenter
    }
}
