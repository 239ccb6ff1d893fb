namespace DRAREREX.Framework.UI.Contracts.LayoutManager
{
    /// <summary>
    /// Sides, centres and sizes of a rectangle, with North = 0 and the rest in order up to Height =
    /// 7.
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
        Height
    }
}
