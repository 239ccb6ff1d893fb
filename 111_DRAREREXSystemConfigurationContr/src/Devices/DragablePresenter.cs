/*
 * Connects a drag-and-drop capable view to an ordered set of strategies: Start subscribes to the
 * view's drag, drop-hover and drop events, and Stop removes those handlers. For each event the
 * strategies are asked in sequence, the first one that accepts the items decides, and later
 * strategies are not consulted.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.System.Configuration.Contracts;
using System;
using System.Collections.Generic;

namespace DRAREREX.System.Configuration.Controllers.Devices
{
    public class DragablePresenter
    {
        readonly IDragableControl _view;
        IEnumerable<IDragableStrategy> _strategies;

        public DragablePresenter(IDragableControl view, IEnumerable<IDragableStrategy> strategies)
        {
            _view = Guard.ArgumentNotNull(view, "view");
            _strategies = Guard.ArgumentNotNullOrEmpty(strategies, "strategies");
        }

        public void Start()
        {
            _view.ItemDragRequested += view_ItemDragRequested;
            _view.ItemDropRequested += view_ItemDropRequested;
            _view.ItemDropped += new DRAREREX.Framework.Utility.KeyValueDataEventHandler<IEnumerable<IDisplayableObject>, IDisplayableObject>(view_ItemDropped);
        }

        public void Stop()
        {
            _view.ItemDragRequested -= view_ItemDragRequested;
            _view.ItemDropRequested -= view_ItemDropRequested;
            _view.ItemDropped -= view_ItemDropped;
        }

        void view_ItemDragRequested(object sender, ItemDragRequestedEventArgs e)
        {
            // If no strategy accepts, IsOperationAvailable keeps the last strategy's false; once
            // one accepts, the loop stops there with true.
            foreach (var strategy in _strategies)
            {
                e.IsOperationAvailable = strategy.IsDragAvailable(e.Items);
                if(e.IsOperationAvailable) { return; }
            }
        }

        void view_ItemDropRequested(object sender, ItemDropRequestedEventArgs e)
        {
            foreach (var strategy in _strategies)
            {
                e.IsOperationAvailable = strategy.IsDropAvailable(e.DraggingItems, e.HoveringItem, e.EventArgs);
                if (e.IsOperationAvailable) { return; }
            }
        }

        void view_ItemDropped(object sender, DRAREREX.Framework.Utility.KeyValueDataEventArgs<IEnumerable<IDisplayableObject>, IDisplayableObject> e)
        {
            foreach (var strategy in _strategies)
            {
                // Drop availability is checked again with null event args so the strategy leaves
                // drag effects alone, and only the first accepting strategy performs the drop.
                if (strategy.IsDropAvailable(e.Key, e.Value, null))
                {
                    strategy.ItemDropped(e.Key, e.Value);
                    return;
                }
            }
        }
    }
}
