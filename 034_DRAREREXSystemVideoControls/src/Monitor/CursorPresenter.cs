/*
 * Chooses the mouse cursor over a video monitor view from the channel under the pointer. A
 * selected, digitally zoomed channel gets a hand or drag hand, and the cursor is a cross when area
 * zoom or point moves are available through visible PTZ controls or an immersion point can be set;
 * otherwise it is the default. Global mouse moves and the channel collection's DigitalZoomChanged
 * and CanSpecifyImmersionVideoPointChanged events all lead to updateCursorState or
 * setCursorDefault. Dispose detaches these handlers once, guarded by _isDisposed.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility.DependencyInjector;

using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.System.Video.Contracts.Controls.Monitor;

namespace DRAREREX.System.Video.Controls.Monitor
{
	public class CursorPresenter : IDisposable
	{
		private readonly IVideoMonitorView _view;
		private bool _isDisposed;

		private readonly IResourceManager _resourceManager;
		private readonly IGlobalEvents _globalEvents;
		private Cursor _prevCursor;

		public CursorPresenter(IVideoMonitorView view)
		{
			_view = Guard.ArgumentNotNull(view, "view");

			_resourceManager = ServiceLocator.GetInstance<IResourceManager>();
			_globalEvents = ServiceLocator.GetInstance<IGlobalEvents>();

			_globalEvents.GlobalMouseMove += globalEvents_GlobalMouseMove;

			subscribeToViewEvents();
		}

		public void Dispose()
		{
			if (_isDisposed)
				return;
			_isDisposed = true;

			_globalEvents.GlobalMouseMove -= globalEvents_GlobalMouseMove;

			unsubscribeFromViewEvents();
		}

		private void globalEvents_GlobalMouseMove(object sender, GlobalMouseEventArgs e)
		{
			updateDigitalZoomCursorStateOnMouseChange(e);
		}

		private void updateDigitalZoomCursorStateOnMouseChange(GlobalMouseEventArgs e)
		{
			var dragDropManager = ServiceLocator.GetInstance<IDragDropManager>();
			// While a drag is running the cursor is left alone, and a missing drag manager counts
			// as no drag.
			if (dragDropManager?.IsDragActive ?? false)
				return;

			// A control that holds mouse capture takes precedence over the one under the pointer,
			// so during a capture the cursor follows the capturing control.
			var controlWithMouse = ((_view as IGraphicControl).GetRootPane().FocusManager.CurrentCapture ?? e.ControlWithMouse) as IGraphicControl;

			if (controlWithMouse != null)
			{
				if (controlWithMouse.IsAncestor(_view.ChannelContainer))
				{
					var channel = getChannel(controlWithMouse);
					
					// Only a control exactly the size of the channel's video view gets the zoom or
					// cross cursor. Smaller controls inside the channel reset to the default, but
					// only when the last cursor chosen by updateCursorState was not already the
					// default.
					if (channel != null && controlWithMouse.Size == channel.View.Elements.View.Size)
						updateCursorState(channel, true);
					else
					{
						if (_prevCursor != Cursors.Default)
							setCursorDefault();
					}
				}
				else if (controlWithMouse != _view ||
					!_view.Controls.Any(c => c is IMapView && c.IsVisible))
				{
					setCursorDefault();
				}
			}
		}

		private DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.IVideoChannel getChannel(IGraphicControl controlWithMouse)
		{
			// Returns the first channel whose view contains the control, or null when none does.
			return _view.ChannelCollection.Channels.
					FirstOrDefault(videoChannel => controlWithMouse.IsAncestor(videoChannel.View));
		}

		private void updateCursorState(DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.IVideoChannel channel, bool drag)
		{
			bool digitalZoom = isDigitalZoomCursorRequired(channel);
			// With drag set (the mouse-move path) and no digital zoom, the cursor is left
			// unchanged. With drag clear (the event paths) it is always set, falling back to the
			// default.
			if (digitalZoom || !drag)
			{
				Cursor cursor = Cursors.Default;

				// For example, a selected, zoomed channel with hidden PTZ controls and an
				// unchecked export mask gives DragHand on mouse moves and Hand from the zoom
				// event.
				if (digitalZoom)
					cursor = drag ? _resourceManager.Cursors.DragHand : _resourceManager.Cursors.Hand;
				else if(isAreaZoomCursorRequired(channel) || channel.CanSpecifyImmersionVideoPoint)
					cursor = Cursors.Cross;
				
				// The chosen cursor is remembered in _prevCursor for the mouse-move reset check.
				setCursor(_prevCursor = cursor);
			}
		}

		private bool isDigitalZoomCursorRequired(DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.IVideoChannel channel)
		{
			return channel.View.IsSelected &&
			     channel.View.ZoomController.IsZoomed() &&
			     !channel.View.Elements.View.VideoFramePtzControlsSwitcher.IsVisible &&
			     !channel.View.Elements.View.ExportMask.IsChecked;
		}

		private bool isAreaZoomCursorRequired(DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.IVideoChannel channel)
		{
			return channel.View.IsSelected && 
				channel.View.Elements.View.VideoFramePtzControlsSwitcher.IsVisible && 
				channel.IsMonitoringState() &&
				channel.IsContentReceived &&
				(channel.VideoZoomController.IsAreaZoomCommandAvailable() || channel.VideoZoomController.IsPointMoveCommandAvailable());
		}

		private void unsubscribeFromViewEvents()
		{
			_view.ChannelCollection.DigitalZoomChanged -= view_DigitalZoomChanged;
			_view.ChannelCollection.CanSpecifyImmersionVideoPointChanged -= view_CanSpecifyImmersionVideoPointChanged;
		}
		private void subscribeToViewEvents()
		{
			_view.ChannelCollection.DigitalZoomChanged += view_DigitalZoomChanged;
			_view.ChannelCollection.CanSpecifyImmersionVideoPointChanged += view_CanSpecifyImmersionVideoPointChanged;
		}

		private void view_CanSpecifyImmersionVideoPointChanged(object sender, DRAREREX.Framework.Utility.DataEventArgs<int> e)
		{
			var channel = _view.ChannelCollection.GetVideoChannel(e.Data);

			// The cursor is updated only for a channel whose view currently contains the mouse,
			// and any other case restores the default.
			if (channel != null && _view.GetRootPane().ContainsMouse(channel.View))
				updateCursorState(channel, false);
			else
				setCursorDefault();
		}

		private void setCursorDefault()
		{
			setCursor(Cursors.Default);
		}
		private void setCursor(Cursor cursor)
		{
			(_view as IMouseSupport).SetCursor(cursor);
		}

		private void view_DigitalZoomChanged(object sender, DRAREREX.Framework.Utility.DataEventArgs<int> e)
		{
			var channel = _view.ChannelCollection.GetVideoChannel(e.Data);

			// Unlike the immersion handler, nothing happens when the mouse is elsewhere or the
			// digital zoom element is hovered.
			if (channel != null && _view.GetRootPane().ContainsMouse(channel.View) && 
				!channel.View.Elements.View.DigitalZoom.IsHovered)
			{
				updateCursorState(channel, false);
			}
		}
	}
}
