namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.JournalSystemDialog
{
	/// <summary>
	/// One entry of the journal's domain picker; a null Domain stands for all domains.
	/// </summary>
	public interface ISystemJournalDomainItem
	{
		string Text { get; }

		string Domain { get; }
	}
}
