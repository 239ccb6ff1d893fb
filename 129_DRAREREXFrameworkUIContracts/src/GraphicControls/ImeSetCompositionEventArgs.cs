/*
 * Passes IME composition text to handlers, which may replace the text and set Handled.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
	public class ImeSetCompositionEventArgs : EventArgs
	{
		public string Text { get; set; }		
		public bool Handled { get; set; }

		public ImeSetCompositionEventArgs(string text)
		{
			Text = text;
		}
	}
}
