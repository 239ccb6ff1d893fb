/*
 * A graphics area for text with font parameters, alignment, a multiline option and a disable flag.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.Contracts
{
	public interface ITextArea : IGraphicsArea, IDisposable
	{
		FontParams FontParams { get; set; }
		string Text { get; set; }
		bool MultiLine { get; set; }
		StringAlignment Alignment { get; set; }
		bool Disable { get; set; }
	}
}
