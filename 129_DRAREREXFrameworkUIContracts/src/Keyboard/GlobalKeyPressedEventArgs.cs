/*
 * Adds a public IsHandled field, separate from the inherited Handled property, to a key-press
 * event.
 */
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Contracts.Keyboard
{
	public class GlobalKeyPressedEventArgs : KeyPressEventArgs
	{
		public bool IsHandled = false;

		public GlobalKeyPressedEventArgs(char keyEventArgs) : base(keyEventArgs)
		{
		}
	}
}
