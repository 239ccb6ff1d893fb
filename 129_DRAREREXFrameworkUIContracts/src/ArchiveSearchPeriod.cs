namespace DRAREREX.Framework.UI.Contracts
{
	/// <summary>
	/// Chooses which time span an archive search covers.
	/// </summary>
	public enum ArchiveSearchPeriod
	{
		Default,
		TimelineRange,
		SelectedTimelineRange
	}
}
