using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
	/// <summary>
	/// Drags a control over the root pane: an image of it follows the mouse, the innermost
	/// IDragReceiver under the mouse shows its drop marker, and on mouse up the control is handed to
	/// that receiver if it can take it. The widget removes itself when the button is released.
	/// </summary>
	public class DragWidget : ImageWidget
	{
		private readonly GraphicControl _source;
		private readonly Point _grabPoint;
		private readonly IBaseRootPane _rootPane;
		private readonly IGlobalEvents _globalEvents;
		private readonly ImageWidget _marker = new ImageWidget(WidgetImageResourceManager.ImageNames.DROP_MARKER);
		private IDragReceiver _receiver;
		private Point _receivePoint;

		/// <summary>
		/// grabPoint is the press point in the source's client coordinates; the image keeps that
		/// offset to the mouse.
		/// </summary>
		public DragWidget(GraphicControl source, Point grabPoint)
		{
			_source = source;
			_grabPoint = grabPoint;
			_rootPane = source.GetRootPane();
			if (_rootPane == null)
				return;

			SetImage((source as UniversalWidget)?.BackgroundImage);
			Size = source.Size;
			Location = source.ClientPointToRoot(Point.Empty);
			_marker.IsVisible = false;
			_rootPane.Controls.Add(_marker);
			_rootPane.Controls.Add(this);

			_globalEvents = ServiceLocator.GetInstance<IGlobalEvents>();
			_globalEvents.GlobalMouseMove += globalEvents_GlobalMouseMove;
			_globalEvents.GlobalMouseUp += globalEvents_GlobalMouseUp;
		}

		private void globalEvents_GlobalMouseMove(object sender, GlobalMouseEventArgs e)
		{
			Location = new Point(e.X - _grabPoint.X, e.Y - _grabPoint.Y);

			// The image and the marker are skipped, so the receiver under them is found.
			_receiver = _rootPane.GetTargetControls(e.Location, c => c != this && c != _marker)
				.OfType<IDragReceiver>().FirstOrDefault();
			var options = _receiver?.GetReceiveOptions(_receivePoint = ((IMouseSupport)_receiver).RootPointToClient(e.Location));
			if (options?.CanReceive != true)
				_receiver = null;
			else
				_marker.Bounds = options.ReceiveMarkerBounds;

			_marker.IsVisible = _receiver != null;
			_rootPane.Controls.BringToFront(_marker);
			_rootPane.Controls.BringToFront(this);
			_rootPane.Invalidate();
		}

		private void globalEvents_GlobalMouseUp(object sender, GlobalMouseEventArgs e)
		{
			_globalEvents.GlobalMouseMove -= globalEvents_GlobalMouseMove;
			_globalEvents.GlobalMouseUp -= globalEvents_GlobalMouseUp;
			_rootPane.Controls.Remove(this);
			_rootPane.Controls.Remove(_marker);
			_rootPane.Invalidate();

			_receiver?.Receive(_receivePoint, _source);
		}
	}
}
