namespace DRAREREX.BusinessLayer.Contracts
{
    /// <summary>
    /// The main form is zero, so a default value means the main form.
    /// </summary>
    public enum ApplicationFormKind
    {
        MainForm = 0,
        SimpleAdditionalForm = 1,
        CompleteAdditionalForm = 2,
        // The form controllers' names (046 Controllers/): the main form, the additional monitor form with its own
        // map, search and export, and the video monitor alone (ExternalFormController)
        Main = MainForm,
        Additional = CompleteAdditionalForm,
        VideoMonitor = SimpleAdditionalForm
    }
}
