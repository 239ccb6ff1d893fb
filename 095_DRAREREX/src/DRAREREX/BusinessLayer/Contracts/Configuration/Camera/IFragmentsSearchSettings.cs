namespace DRAREREX.BusinessLayer.Contracts.Configuration.Camera
{
    /// <summary>
    /// Settings for fragments search. It includes client-based settings for alerts grouping.
    /// </summary>
    public interface IFragmentsSearchSettings
    {
        /// <summary>
        /// Gets or sets the alerts grouping modifier type.
        /// </summary>
        ModifierType ModifierType { get; set; }

        /// <summary>
        /// Gets or sets
        /// <c>true</c> if zooming on alert object should be performed in archive mode; otherwise, <c>false</c>.
        /// </summary>
        bool UseZoomOnAlertObject { get; set; }

        // The older mode switchers' choices (119 ArchiveSearchMode*Switcher): the camera's last search mode and
        // its alert filter; they are not stored with the two above.
        SearchFragmentSwitcherType FragmentSwitcherType { get; set; }
        EventFilter EventFilter { get; set; }
        string InitiatorName { get; set; }
        bool StartRecord { get; set; }
        bool DetectorEvents { get; set; }
    }
}
