/*
 * Mediates drag-and-drop in a configuration tree view by relaying the view's drag events to a set
 * of draggable strategies. Start attaches the three handlers and Stop detaches them. The strategy
 * factory is called again on every event, so each event sees the current set of strategies. When a
 * drag begins or items are dropped, the first strategy that accepts decides the outcome.
 */
namespace DRAREREX.System.Configuration.Controllers.Devices
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Linq;
	using global::System.Windows.Forms;
	using DRAREREX.Framework.BaseUtils;
	using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
	using DRAREREX.Framework.UI.LocalizableResources;
	using DRAREREX.System.Configuration.Contracts;
	using DisplayableObjectType =
		DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType;
	using ItemDragEventArgs = DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ItemDragEventArgs;

	public class DragDropPresenter
	{
		private readonly IDragDropControl _view;
		/// <summary>
		/// Invoked on each event rather than once, so the returned sequence may differ from one
		/// event to the next.
		/// </summary>
		private readonly Func<IEnumerable<IDraggableStrategy>> _strategies;

		public DragDropPresenter(IDragDropControl view,
			Func<IEnumerable<IDraggableStrategy>> strategies)
		{
			_view = Guard.ArgumentNotNull(view, "view");
			_strategies = strategies;
		}

		public void Start()
		{
			_view.ItemDrag += view_ItemDrag;
			_view.ItemDragOver += view_ItemDragOver;
			_view.ItemDropped += view_ItemDropped;
		}

		public void Stop()
		{
			_view.ItemDrag -= view_ItemDrag;
			_view.ItemDragOver -= view_ItemDragOver;
			_view.ItemDropped -= view_ItemDropped;
		}

		private void view_ItemDrag(object sender, ItemDragEventArgs e)
		{
			foreach (var strategy in _strategies())
			{
				// Writes each strategy's answer to the event before testing it. The first strategy
				// that allows the drag leaves true and ends the loop. If none allows it, the last
				// strategy's false remains. With no strategies the flag is left untouched.
				if (e.IsOperationAvailable = strategy.IsDragAvailable(e.Items))
				{
					return;
				}
			}
		}

		private void view_ItemDragOver(object sender, ItemDragOverEventArgs e)
		{
			_strategies().Any(strategy => 
				strategy.IsDropAvailable(e.DraggingItems, e.HoveringItem, e.EventArgs));
		}

		private void view_ItemDropped(object sender, ItemDroppedEventArgs e)
		{
			// Refuses to drop a group onto one of its own descendants, which would place the group
			// inside itself; in that case nothing is cleared or moved.
			if (e.DraggingItems.Any(
				item => item.Type == DisplayableObjectType.Group 
				        && item.GetAllChildDisplayableObjectCollection().Contains(e.HoveringItem)))
			{
				MessageBox.Show(StringResources.DeviceConfigurationDialog_DragDropError);
				return;
			}

			_view.ClearSelectedNodes();

			foreach (var draggableStrategy in _strategies())
			{
				// Passes null drag event arguments, so strategies must decide from the items alone
				// here; only the first accepting strategy handles the drop.
				if (draggableStrategy.IsDropAvailable(e.DraggingItems, e.HoveringItem, null))
				{
					draggableStrategy.ItemsDropped(e.DraggingItems, e.HoveringItem);
					
					return;
				}
			}
		}
	}
}
