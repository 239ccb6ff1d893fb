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

        // the regular sorting (by position) under the older contract's name, for its callers (028 UIOptions)
        ByViewPosition = Custom,

        // older contract's names, for their callers (133 ObjectTreeView, 123 LayoutSelectorController)
        ByUser = Custom,
        Alphabetical = ByName,

        // older contract's name, for its callers (133 LayoutSelectorButtonPresenter)
        Selected = 3
    }
}
