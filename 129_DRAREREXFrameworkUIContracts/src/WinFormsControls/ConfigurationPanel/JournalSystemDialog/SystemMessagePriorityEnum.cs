namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.JournalSystemDialog
{
    /// <summary>
    /// Priority of a system journal message; Low marks routine entries such as changes of users.
    /// </summary>
    public enum SystemMessagePriorityEnum
    {
        Low,
        Normal
    }
}
