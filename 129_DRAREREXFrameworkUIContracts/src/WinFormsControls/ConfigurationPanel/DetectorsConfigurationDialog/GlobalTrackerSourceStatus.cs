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
        // older contract's names, for their callers (053 GlobalTrackerControl)
        Found = Ok,
        Missing = 5
    }
}
