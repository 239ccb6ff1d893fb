namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog
{
    /// <summary>
    /// Why a tracker source can or cannot be used; Ok means it can.
    /// </summary>
    public enum GlobalTrackerSourceStatus
    {
        Ok,
        NoCalibration,
        DetectorNotSelected,
        NoDetector,
        NoCamera,
        // older contract's name, for its callers (053 GlobalTrackerControl)
        Missing = 5,
        // older contract's names, for their callers (111 GlobalTrackerController: a source camera whose map marker
        // links every neighbour, or not)
        SameMap = 6,
        DifferentMaps = 7
    }
}
