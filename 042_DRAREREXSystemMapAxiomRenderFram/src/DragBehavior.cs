/*
 * Turns an entity's mouse-down, move and up events into a drag lifecycle with start, per-move and
 * stop notifications. The constructor subscribes to the entity's MouseDown and MouseClick. A
 * qualifying press adds the MouseMove and MouseUp handlers and captures the mouse, and the
 * mouse-up path removes them again and releases capture. A drag starts once the pointer has moved
 * far enough from the press point, and each later move goes through DoDrag, which calls a
 * subclass's Drag. A scene resize during a drag stops it, and a click that follows a drag is
 * trapped when the entity disallows it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Axiom.Core;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.AxiomRenderFramework;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using Point = System.Drawing.Point;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	internal abstract class DragBehavior : Axiom.Core.DisposableObject, IDragBehavior
	{
		public event DataEventHandler<ISceneEntity> DragStarted;
		public event DataEventHandler<ISceneEntity> DragStopped;

		public MouseEventArgs MouseDownEvent { get; set; }

		protected SceneEntityBase Draggable { get; }

		private bool PreventClickEvent { get; set; }
		protected MapScene Scene => Draggable.Scene;

		public bool IsDragStarted { get; private set; }

		public Point MouseOffset { get; protected set; }

		protected DragBehavior(SceneEntityBase sceneEntity)
		{
			Draggable = Guard.ArgumentNotNull(sceneEntity, "sceneEntity");
			subscribeToEntity();
		}

		public virtual void Start(MouseEventArgs eventData)
		{
			Scene.DimensionsChanged += scene_DimensionsChanged;
			IsDragStarted = true;
			OnDragStarted();
		}

		/// <summary>
		/// The default reports failure, so a subclass that does not override this shows the No
		/// cursor on every move.
		/// </summary>
		protected virtual bool Drag(Point mouseLocation)
		{
			return false;
		}

		public virtual void DoDrag(Point mouseLocation)
		{
			// The short-circuit means Drag is not called at all for a point outside the scene.
			if (IsPointOutsideVisibleArea(mouseLocation) || !Drag(mouseLocation))
			{
				Scene.SetCursor(Cursors.No);
			}
			else
			{
				Scene.SetCursor(Draggable.Cursor);
			}
		}

		public virtual void Stop()
		{
			Scene.DimensionsChanged -= scene_DimensionsChanged;
			IsDragStarted = false;
			OnDragStopped();
		}

		public virtual void Cancel()
		{
			// Replays the stored press as a mouse-up: this unhooks the move and up handlers, stops
			// a running drag and releases capture when the press was a left click.
			OnSceneEntityMouseUp(new ChainedMouseEventArgs(MouseDownEvent));
		}

		private bool MouseDistanceMet(Point currentMouseLocation, Point mouseDownLocation)
		{
			// Only half the system drag size is needed on either axis; with a 4x4 drag size,
			// moving 2 pixels horizontally is enough.
			return Math.Abs(currentMouseLocation.X - mouseDownLocation.X) * 2 >= SystemInformation.DragSize.Width
			       || Math.Abs(currentMouseLocation.Y - mouseDownLocation.Y) * 2 >= SystemInformation.DragSize.Height;
		}

		public virtual bool CanBeDragged(ChainedMouseEventArgs mouseDownEvent)
		{
			return mouseDownEvent.Button == MouseButtons.Left;
		}

		private void OnSceneEntityMouseDown(ChainedMouseEventArgs e)
		{
			if (!CanBeDragged(e))
			{
				return;
			}

			Draggable.MouseMove += sceneEntity_MouseMove;
			Draggable.MouseUp += sceneEntity_MouseUp;
			MouseDownEvent = e;
			// Capture is released again in OnSceneEntityMouseUp, but only for left-button events.
			Draggable?.SetCapture(true);

			// A press that arrives while a drag is still running first ends that drag through the
			// mouse-up path.
			if (IsDragStarted)
			{
				OnSceneEntityMouseUp(e);
			}

			if (MouseDistanceMet(e.Location, MouseDownEvent.Location))
			{
				Start(e);
			}

			// Each new press clears any pending click suppression from an earlier drag.
			PreventClickEvent = false;
			e.Trapped = true;
		}

		private void OnSceneEntityMouseMove(ChainedMouseEventArgs e)
		{
			// A drag starts on the first move past the threshold, using the stored press arguments
			// so the mouse offset is measured from the press point.
			if (!IsDragStarted
			    && MouseDownEvent != null
			    && e.Button == MouseButtons.Left
			    && MouseDistanceMet(e.Location, MouseDownEvent.Location))
			{
				Start(MouseDownEvent);
				// A subclass's Start may refuse to start; the gesture is then ended through the
				// mouse-up path.
				if (!IsDragStarted)
				{
					OnSceneEntityMouseUp(e);
				}
			}

			if (IsDragStarted)
			{
				DoDrag(e.Location);
			}
		}

		protected void OnSceneEntityMouseUp(ChainedMouseEventArgs e)
		{
			Draggable.MouseMove -= sceneEntity_MouseMove;
			Draggable.MouseUp -= sceneEntity_MouseUp;

			// Click suppression is decided before Stop raises DragStopped, and only when a drag
			// actually ran.
			if (IsDragStarted)
			{
				PreventClickEventIfProhibited();
				Stop();
			}

			if (e.Button == MouseButtons.Left)
			{
				Draggable?.SetCapture(false);
			}
		}

		private void OnDragStarted()
		{
			DragStarted.Call(this, Draggable);
		}

		private void OnDragStopped()
		{
			DragStopped.Call(this, Draggable);
		}

		private void PreventClickEventIfProhibited()
		{
			if (!Draggable.IsClickEventAllowedAfterDragging)
			{
				PreventClickEvent = true;
			}
		}

		/// <summary>
		/// Only the MouseDown and MouseClick handlers added by the constructor are removed here.
		/// </summary>
		protected override void dispose(bool disposeManagedResources)
		{
			if (!IsDisposed && disposeManagedResources)
			{
				unsubscribeFromEntity();
			}

			base.dispose(disposeManagedResources);
		}

		private bool IsPointOutsideVisibleArea(Point point)
		{
			// The bottom edge is tested with the vertical mouse offset applied: for a height of
			// 600 and MouseOffset.Y of -10, a pointer at Y 605 checks 595 and counts as inside.
			return point.X < 0
			       || point.Y < 0
			       || point.X >= Scene.SizeInPixels.Width
			       || point.Y + MouseOffset.Y >=Scene.SizeInPixels.Height;
		}

		/// <summary>
		/// The offset is the entity's projected pixel position minus the press point. With the
		/// entity at (100,50) and a press at (110,60) it is (-10,-10), and adding it to later
		/// pointer positions gives where the node should go.
		/// </summary>
		protected void SetMouseOffset(MouseEventArgs eventData)
		{
			var pixelEntityPosition = (Point) Scene.ProjectPointToViewportPixels(Draggable.Node.DerivedPosition);
			pixelEntityPosition.Offset(-eventData.X, -eventData.Y);
			MouseOffset = pixelEntityPosition;
		}

		private void subscribeToEntity()
		{
			Draggable.MouseDown += sceneEntity_MouseDown;
			Draggable.MouseClick += sceneEntity_MouseClick;
		}

		private void unsubscribeFromEntity()
		{
			Draggable.MouseDown -= sceneEntity_MouseDown;
			Draggable.MouseClick -= sceneEntity_MouseClick;
		}

		#region EventHandlers

		private void sceneEntity_MouseDown(object sender, ChainedMouseEventArgs e)
		{
			OnSceneEntityMouseDown(e);
		}

		private void sceneEntity_MouseMove(object sender, ChainedMouseEventArgs e)
		{
			OnSceneEntityMouseMove(e);
		}

		private void sceneEntity_MouseUp(object sender, ChainedMouseEventArgs e)
		{
			OnSceneEntityMouseUp(e);
		}

		private void sceneEntity_MouseClick(object sender, ChainedMouseEventArgs e)
		{
			// Only the first click after a prohibited drag is trapped, because the flag is cleared
			// here.
			if (!PreventClickEvent)
			{
				return;
			}

			PreventClickEvent = false;
			e.Trapped = true;
		}

		/// <summary>
		/// Stop also removes this handler, so each resize stops the drag at most once.
		/// </summary>
		private void scene_DimensionsChanged(object sender, EventArgs e)
		{
			Stop();
		}

		#endregion
	}
}
