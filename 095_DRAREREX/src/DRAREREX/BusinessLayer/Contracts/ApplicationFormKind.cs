namespace DRAREREX.BusinessLayer.Contracts
{
    /// <summary>
    /// The main form is zero, so a default value means the main form.
    /// </summary>
    public enum ApplicationFormKind
    {
        MainForm = 0,
        SimpleAdditionalForm = 1,
        CompleteAdditionalForm = 2
    }
}
