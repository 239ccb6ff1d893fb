/*
 * Base for strategies that handle the video monitor view's drag events while they are active.
 * Activate hooks QueryDropAcceptance, DragEnter and DragLeave and Deactivate removes them, so the
 * calls must come in pairs or handlers run twice. Subclasses decide whether a drop is accepted in
 * OnQueryDropAcceptance and may react to enter and leave. The strategy holds the marker entities
 * being dropped, and MarkerEntity gives quick access to the first of them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Video.Controls.Monitor;
using Point = System.Drawing.Point;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	internal abstract class MarkerEntityDragDropStrategy<T> : IMarkerEntityDragDropStrategy
		where T : MarkerEntity
	{
		/// <summary>
		/// The MarkerEntity setter replaces this list with a one-element list, and its getter
		/// returns null when the list is empty.
		/// </summary>
		protected List<T> MarkerEntities = new List<T>();

		protected MarkerEntityDragDropStrategy(ControllableMapViewController controller)
		{
			Controller = controller;
            CameraAdapters = new List<ICameraAdapter>();
		}

		protected abstract void OnQueryDropAcceptance(QueryDropAcceptanceEventArgs eventArgs);

		protected VideoMonitorView VideoMonitorView
		{
            get { return Controller.VideoMonitorView; }
		}

		protected MapScene Scene
		{
            get { return Controller.Scene; }
		}

		protected MapManager MapManager
		{
            get { return Controller.MapManager; }
		}

		protected ControllableMapViewController Controller { get; }

		protected List<ICameraAdapter> CameraAdapters { get; set; }

		protected T MarkerEntity
		{
            get { return MarkerEntities.FirstOrDefault(); }
            set { MarkerEntities = new List<T> { value }; }
		}

		/// <summary>
		/// The default offset is zero; subclasses override it to line the drop point up with the
		/// marker's node.
		/// </summary>
		protected virtual Point MouseOffset
		{
			get { return Point.Empty; }
		}

        public virtual void Activate()
        {
            VideoMonitorView.QueryDropAcceptance += videoMonitorView_QueryDropAcceptance;
            VideoMonitorView.DragEnter += videoMonitorView_DragEnter;
            VideoMonitorView.DragLeave += videoMonitorView_DragLeave;
		}

        public virtual void Deactivate()
        {
            VideoMonitorView.QueryDropAcceptance -= videoMonitorView_QueryDropAcceptance;
            VideoMonitorView.DragEnter -= videoMonitorView_DragEnter;
            VideoMonitorView.DragLeave -= videoMonitorView_DragLeave;
		}

		protected virtual void OnDragEnter(DragEventArgs e)
		{
		}

		protected virtual void OnDragLeave(DragEventArgs e)
		{
		}

		/// <summary>
		/// A location is valid when the scene can resolve a map-relative position for the offset
		/// point; the absolute position it produces is discarded.
		/// </summary>
		protected virtual bool IsValidDropLocation(Point mouseLocation)
		{
			return Scene.TryGetMapRelativePositionForMouseLocation(OffsetToMarkerNode(mouseLocation), out Axiom.Math.Vector3 _) != null;
		}

		/// <summary>
		/// Point is a struct, so Offset changes only this copy and the caller's value is left
		/// alone.
		/// </summary>
		protected Point OffsetToMarkerNode(Point mouseLocation)
		{
			mouseLocation.Offset(MouseOffset);
			return mouseLocation;
		}

		private void videoMonitorView_QueryDropAcceptance(object sender, QueryDropAcceptanceEventArgs e)
		{
			OnQueryDropAcceptance(e);
		}

		private void videoMonitorView_DragEnter(object sender, DragEventArgs e)
		{
			OnDragEnter(e);
		}

		private void videoMonitorView_DragLeave(object sender, DragEventArgs e)
		{
			OnDragLeave(e);
		}
	}
}
