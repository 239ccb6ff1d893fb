namespace DRAREREX.Framework.UI.Contracts.WinFormsControls
{
	/// <summary>
	/// Marks a label that shows a warning; the label adds no members of its own.
	/// </summary>
	public interface IWarningLabel
	{
	}
}
