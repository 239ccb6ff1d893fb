/*
 * Adds to the drag arguments a flag that handlers set to accept a drop. The three-argument
 * constructor starts the flag at false, so the drop stays unaccepted unless a handler sets it.
 * ToString prints the base fields plus the flag.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
	public sealed class QueryDropAcceptanceEventArgs : DragEventArgs
	{
		public bool IsDropAcceptable { get; set; }

		public QueryDropAcceptanceEventArgs(System.Drawing.Point location, object data, IGraphicControl source)
			: this(location, data, source, false)
		{
		}

		public QueryDropAcceptanceEventArgs(System.Drawing.Point location, object data, IGraphicControl source, bool isDropAcceptable)
			: base(location, data, source)
		{
			IsDropAcceptable = isDropAcceptable;
		}

		public override string ToString()
		{
			return $"[QueryDropAcceptanceEventArgs]: " +
			       $"X - {Location.X}, Y- {Location.Y}, " +
			       $"Data - {Data}, IsDropAcceptable - {IsDropAcceptable}";
		}
	}
}
