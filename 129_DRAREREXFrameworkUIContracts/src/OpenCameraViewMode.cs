#pragma warning disable 1591
namespace DRAREREX.Framework.UI.Contracts
{
	/// <summary>
	/// Values follow declaration order; only appending keeps the existing numbers stable.
	/// </summary>
	public enum OpenCameraViewMode
	{
		SELECT,
		ZOOM_IN,
		ZOOM_OUT,
        MAP,
        IMMERSION,
        MOMENTQUEST,
        ARCHIVE,
        MARK,
        UNMARK,
        SEARCH,
        LIVE,
        // The layout switcher's names (046 LayoutSwitcher/LayoutSwitcher) for the same modes
        Archive = ARCHIVE,
        Immersion = IMMERSION,
        OpenSearch = SEARCH,
        // older contract's names, for their callers (046 LayoutSwitcher/LayoutSwitcher): the camera zoomed to
        // one cell, in the user's zoom, opened from the map or from a channel's substrate, in archive search
        FullScreen = 11,
        SingleCell = 12,
        FullScreenFromMap = 13,
        FullScreenFromSubstrate = 14,
        ArchiveSearch = 15,
        // older contract's name, for its callers (046 LayoutSwitcher/SystemJournalWatcher): the camera opened for a
        // journal message
        BestView = 16,
        // The equipment links' names (133 LinksController): the linked camera opened live, in the search layout,
        // and, older contract's name, for its caller: as an incident view
        Online = LIVE,
        OnlineSearch = SEARCH,
        IncidentView = 17,
        // The substrate toolbars' names (119 SubstrateToolBarsController) for the camera reopened live or in archive
        // while the monitor is in search mode (the layout switcher opens its layout, leaving search)
        LiveAsSearch = LIVE,
        ArchiveAsSearch = Archive
	}
}
#pragma warning restore 1591
