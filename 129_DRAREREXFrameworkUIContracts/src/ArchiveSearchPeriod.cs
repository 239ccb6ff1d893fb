namespace DRAREREX.Framework.UI.Contracts
{
	/// <summary>
	/// Chooses which time span an archive search covers.
	/// </summary>
	public enum ArchiveSearchPeriod
	{
		Default,
		TimelineRange,
		SelectedTimelineRange,
		// The layout switcher's name (046 BaseLayoutSwitcher) for no chosen period.
		Empty = Default,
		// The monitor's name (119 MonitorController) for no chosen period.
		None = Default,
		// older contract's name, for its callers (119 MonitorController.SearchAndBookmarks.cs)
		Today = 3,
		// The monitor's name (119 MonitorController) for a search within the selected archive range
		OnlyWithinArchive = SelectedTimelineRange,
		// older contract's name, for its callers (119 MonitorController.cs): the whole history
		SinceInstallation = 4
	}
}
