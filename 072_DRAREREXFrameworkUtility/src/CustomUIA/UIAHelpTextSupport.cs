namespace DRAREREX.Framework.Utility.CustomUIA
{
	/// <summary>
	/// Base for objects that show their state to UI Automation: the help text starts with the
	/// common entries (object type, guid, provider), and derived classes add their own.
	/// </summary>
	public abstract class UIAHelpTextSupport : IUIAHelpTextSupport
	{
		public virtual HelpText HelpText
		{
			get { return BaseHelpText.Fabric(this); }
		}
	}
}
