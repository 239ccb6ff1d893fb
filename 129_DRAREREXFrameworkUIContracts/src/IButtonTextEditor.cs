/*
 * Buttons are registered and unregistered; text and hidden text changes are reported with the
 * button as key and the new string as value.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts
{
	public interface IButtonTextEditor
	{
		void Register(IButtonWithEditableText button);
		void Unregister(IButtonWithEditableText button);

		event KeyValueDataEventHandler<IButtonWithEditableText, string> TextChanged;
		event KeyValueDataEventHandler<IButtonWithEditableText, string> HiddenTextChanged;
	}
}
