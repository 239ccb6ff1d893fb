namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// Server-based layouts view sorting mode
    /// </summary>
    public enum LayoutSortMode
    {
        /// <summary>
        /// This mode is the regular sorting mode.
        /// </summary>
        Custom,

        /// <summary>
        /// This mode means sorting by names of the server-based layouts.
        /// </summary>
        ByName,

        /// <summary>
        /// Sorting by names, with the groups of a level (names split at '\') before its layouts.
        /// </summary>
        ByNameWithHierarchy,

        // older contract's name, for its callers (133 LayoutSelectorButtonPresenter)
        Selected = 3
    }
}
