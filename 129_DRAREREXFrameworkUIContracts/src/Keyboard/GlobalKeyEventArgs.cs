/*
 * Wraps a WinForms key event for global key handling, with a public IsHandled field that starts
 * false.
 */
using System;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Contracts.Keyboard
{
	public class GlobalKeyEventArgs : EventArgs
	{
		public bool IsHandled = false;
		public readonly KeyEventArgs Key;
	
		public GlobalKeyEventArgs(KeyEventArgs key)
		{
			Key = key;
		}
	}
}
