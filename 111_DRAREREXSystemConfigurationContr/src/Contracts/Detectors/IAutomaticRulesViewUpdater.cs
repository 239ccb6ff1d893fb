namespace DRAREREX.System.Configuration.Contracts.Detectors
{
    /// <summary>
    /// A node of the older detectors tab whose automatic rules view can be bound again (after a rule was removed
    /// from the view by the dialog's controller, or when the controller resumes).
    /// </summary>
    public interface IAutomaticRulesViewUpdater
    {
        void UpdateAutomaticRulesView();
    }
}
