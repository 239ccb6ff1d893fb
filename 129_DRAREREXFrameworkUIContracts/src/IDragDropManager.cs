using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls;

namespace DRAREREX.Framework.UI.Contracts
{
	/// <summary>
	/// Provide control with ability to transfer some data.
	/// The way the data is transfered depends on application environment. 
	/// It may be a drap and drop or clipboards, for example.
	/// </summary>
	public interface IDragDropManager
	{
		/// <summary>
		/// Returns true if there is a drag in progress. Else returns false.
		/// </summary>
		bool IsDragActive { get; }

		/// <summary>
		/// Returns the source of drag in progress. Returns null if there is no drag.
		/// </summary>
		IGraphicControl Source { get; }

		/// <summary>
		/// Returns data of current drag in progress. Returns null if there is no drag.
		/// </summary>
		object DragData { get; }

		/// <summary>
		/// Notifies that drag is started.
		/// </summary>
		event EventHandler DragStarted;

		/// <summary>
		/// Notifies that drag is stoped.
		/// </summary>
		event EventHandler DragStopped;

		/// <summary>
		/// Registers the drag drop for the given surface.
		/// </summary>
		/// <param name="rootPane">Root pane of control.</param>
		void RegisterDragDrop(IRootPane rootPane);

		/// <summary>
		/// Revokes the drag drop for the given surface.
		/// </summary>
		/// <param name="rootPane">Root pane of control.</param>
		void RevokeDragDrop(IRootPane rootPane);

		/// <summary>
		/// Checks if source is owner of current drag.
		/// </summary>
		/// <param name="source">The source control.</param>
		/// <returns>Returns true if given source is owner of current drag. Else returns false.</returns>
		bool IsDragDrop(IGraphicControl source);

		/// <summary>
		/// Starts drag of data from source.
		/// </summary>
		/// <param name="data">The data to drag.</param>
		/// <param name="source">Source of data.</param>
		void StartDrag(Object data, IGraphicControl source);
	}
}
