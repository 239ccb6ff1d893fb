/*
 * Gives drag handlers a fixed position, payload and source control; the payload must not be null,
 * while a null source is stored as given.
 */
using DRAREREX.Framework.BaseUtils;
using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
	public class DragEventArgs : EventArgs
	{
		public readonly Point Location;
		public readonly object Data;
		public readonly IGraphicControl DragSource;

		public DragEventArgs(Point location, object data, IGraphicControl source)
		{
			// The guard checks the payload, and its result is what gets stored, so a null payload
			// never reaches the field.
			Data = Guard.ArgumentNotNull(data, nameof(data));
			Location = location;
			DragSource = source;
		}

		public override string ToString()
		{
			return $"[DragEventArgs]: X - {Location.X}, Y- {Location.Y}, Data - {Data}";
		}
	}
}
