namespace DRAREREX.Framework.UI.Contracts.LayoutManager
{
    /// <summary>
    /// Sides, centres and sizes of a rectangle, with North = 0 and the rest in order up to Height =
    /// 7; Left, Top, Right and Bottom are other names of West, North, East and South.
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
        Bottom = South
    }
}
