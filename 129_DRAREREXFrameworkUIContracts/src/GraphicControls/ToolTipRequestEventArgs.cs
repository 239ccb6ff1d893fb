using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls 
{
	/// <summary>
	/// Event data that the tooltip is requested
	/// </summary>
	public partial class ToolTipRequestEventArgs: EventArgs
	{
		/// <summary>
		/// Mouse location
		/// </summary>
		public Point Location;
		/// <summary>
		/// Title tooltip 
		/// </summary>
		public string Title;
		/// <summary>
		/// Text of tooltip
		/// </summary>
		public string Text;
	}
}
