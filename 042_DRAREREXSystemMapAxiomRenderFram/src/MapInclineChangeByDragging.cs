/*
 * Drag behavior that moves the incline-change bar vertically. Start records the pointer offset and
 * subscribes to global mouse-up, Drag turns the pointer Y into a fraction of the scene height, and
 * Stop unsubscribes.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	internal class MapInclineChangeByDragging : DragBehavior
	{
		#region Fields

		private readonly IGlobalEvents _globalEvents;
		private readonly IMapView _mapView;

		#endregion

		#region Constructors

		public MapInclineChangeByDragging(SpriteBase draggable, IMapView mapView)
			: base(draggable)
		{
			_mapView = mapView.ArgumentNotNull("mapView");
			_globalEvents = ServiceLocator.GetInstance<IGlobalEvents>().ArgumentNotNull("GlobalEvents");
		}

		#endregion

		#region Overrides

		public override void Start(MouseEventArgs eventData)
		{
			SetMouseOffset(eventData);

			// The Y offset is clamped to -5..5, so an offset of 12 becomes 5.
			MouseOffset = new Point(MouseOffset.X, MathHelper.FitToInterval(MouseOffset.Y, -5, 5));

			_globalEvents.GlobalMouseUp += globalEvents_GlobalMouseUp;
			base.Start(eventData);
		}

		public override void Stop()
		{
			_globalEvents.GlobalMouseUp -= globalEvents_GlobalMouseUp;
			base.Stop();
		}

		protected override bool Drag(Point mouseLocation)
		{
			mouseLocation.Offset(MouseOffset);

			// The cast avoids integer division: Y = 300 in a 600-pixel-high scene gives 0.5.
			Scene.ChangeBarYPosition = (double)mouseLocation.Y / Scene.SizeInPixels.Height;
			return true;
		}

		#endregion

		#region Event handlers

		private void globalEvents_GlobalMouseUp(object sender, GlobalMouseEventArgs e)
		{
			// A release anywhere is mapped to map-view client coordinates and passed on as a
			// scene-entity mouse-up.
			var point = _mapView.RootPointToClient(Cursor.Position);
			OnSceneEntityMouseUp(new ChainedMouseEventArgs(e.Button, e.Clicks, point.X, point.Y, e.Delta));
		}

		#endregion
	}
}
