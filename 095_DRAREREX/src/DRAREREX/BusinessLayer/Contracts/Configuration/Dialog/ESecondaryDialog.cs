namespace DRAREREX.BusinessLayer.Contracts.Configuration.Dialog
{
    /// <summary>
    /// The dialog opened from a settings dialog. SelectCameras is another name of CameraSelection.
    /// </summary>
    public enum ESecondaryDialog
    {
        None,
        AdvancedSettings,
        CameraSelection,
        TextOverlay,
        SelectCameras = CameraSelection,
    }
}
