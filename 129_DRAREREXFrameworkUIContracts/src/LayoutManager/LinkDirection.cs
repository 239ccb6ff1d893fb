namespace DRAREREX.Framework.UI.Contracts.LayoutManager
{
    /// <summary>Определяет возможные направления, в которых могут быть соединены видеоканалы.</summary>
    public enum LinkDirection
    {
        /// <summary>
        /// Unknown = 0 is the default value of an unset field.
        /// </summary>
        Unknown = 0,
        Left,
        Right,
        Top,
        Bottom,
        // The channel container's names (034): a neighbour to the side (horizontal link), above or below (vertical)
        DownRight = Right,
        UpRight = Left,
        UpDown = Bottom,
        DownUp = Top,
    }
}
