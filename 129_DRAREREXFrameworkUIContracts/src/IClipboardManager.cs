/*
 * Clipboard text access: set, read, and read-and-clean in one call.
 */
namespace DRAREREX.Framework.UI.Contracts
{
	public interface IClipboardManager
	{
		void SetText(string text);
		string GetText();
		string GetAndCleanText();
	}
}
