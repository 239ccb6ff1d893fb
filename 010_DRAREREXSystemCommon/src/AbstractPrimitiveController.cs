/*
 * Ties one business object to one graphic primitive shown in a primitive view. The constructor
 * builds the primitive through the builder, has the builder decorate it, makes the decorator the
 * view's only primitive, subscribes to its events and adds its hotspots. Hotspot events from the
 * decorator are passed on to the view, mouse capture sets View.Capture, and changes are re-raised
 * as PrimitiveChanged. A remove request disposes both primitives, puts a freshly built empty one
 * in their place and then raises PrimitiveRemoved. Subclasses supply Save and can use the
 * direction and point comparison helpers.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Contracts;
using System;
using System.Collections.Generic;

namespace DRAREREX.System.Common
{
	public abstract class AbstractPrimitiveController<T, TP> : IPrimitiveController where T : class 
		where TP : class, IGraphicPrimitive
	{
		/// <summary>
		/// Makes a second Dispose call do nothing.
		/// </summary>
		private bool _isDisposed;

		private readonly IGraphicPrimitiveBuilder<TP> _builder;
		/// <summary>
		/// The decorator around TypedGraphicPrimitive; the view shows it and the handlers listen on
		/// it, so GraphicPrimitive exposes it rather than the raw primitive.
		/// </summary>
		private IGraphicPrimitive _decoratedPrimitive;

		public event EventHandler PrimitiveChanged;
		public event EventHandler PrimitiveRemoved;

		public abstract void Save();

		/// <summary>
		/// Builds a logger for this controller's context on every access.
		/// </summary>
		protected ILogger Log => Framework.BaseUtils.Logging.Log.WithContext(this);

		protected T TypedBusinessObject { get; private set; }
		protected TP TypedGraphicPrimitive { get; private set; }

		public object BusinessObject => TypedBusinessObject;

		public IGraphicPrimitive GraphicPrimitive => _decoratedPrimitive;

		public IPrimitiveView View { get; set; }

		protected AbstractPrimitiveController(T businessObject, IGraphicPrimitiveBuilder<TP> builder, IPrimitiveView primitiveView)
		{
			_builder = Guard.ArgumentNotNull(builder, nameof(builder));
			TypedBusinessObject = Guard.ArgumentNotNull(businessObject, nameof(businessObject));
			
			// The primitive is built before the view is stored; setPrimitiveForView needs both, so
			// it runs last.
			TypedGraphicPrimitive = _builder.Build();

			View = Guard.ArgumentNotNull(primitiveView, nameof(primitiveView));
			setPrimitiveForView();
		}

		/// <summary>
		/// Works on the decorator first (hotspots out, handlers off, dispose), then disposes the
		/// wrapped primitive; both references end up null. The view itself is kept.
		/// </summary>
		public virtual void Dispose()
		{
			if(_isDisposed)
				return;

			View.RemoveHotspotsFrom(_decoratedPrimitive);
			UnsubscribeFromPrimitiveEvents(_decoratedPrimitive);

			if(_decoratedPrimitive != null)
			{
				_decoratedPrimitive.Dispose();
				_decoratedPrimitive = null;
			}

			if(TypedGraphicPrimitive != null)
			{
				TypedGraphicPrimitive.Dispose();
				TypedGraphicPrimitive = null;
			}

			_isDisposed = true;
		}

		/// <summary>
		/// Virtual so subclasses can listen to more events; an override should undo them in
		/// UnsubscribeFromPrimitiveEvents, because both are called with the same decorator.
		/// </summary>
		protected virtual void SubscribeToPrimitiveEvents(IGraphicPrimitive graphicPrimitive)
		{
			if(graphicPrimitive != null)
			{
				graphicPrimitive.HotspotAdded += primitive_HotspotAdded;
				graphicPrimitive.HotspotsRemoved += primitive_HotspotsRemoved;
				graphicPrimitive.PrimitiveChanged += primitive_PrimitiveChanged;
				graphicPrimitive.RemoveRequested += primitive_RemoveRequested;
				graphicPrimitive.MouseCapture += primitive_MouseCapture;
			}
		}

		protected virtual void UnsubscribeFromPrimitiveEvents(IGraphicPrimitive graphicPrimitive)
		{
			if(graphicPrimitive != null)
			{
				graphicPrimitive.HotspotAdded -= primitive_HotspotAdded;
				graphicPrimitive.HotspotsRemoved -= primitive_HotspotsRemoved;
				graphicPrimitive.PrimitiveChanged -= primitive_PrimitiveChanged;
				graphicPrimitive.RemoveRequested -= primitive_RemoveRequested;
				graphicPrimitive.MouseCapture -= primitive_MouseCapture;
			}
		}

		/// <summary>
		/// Any direction other than Left or Right, including Bidirectional, is stored as Bidirectional, the inverse
		/// of the builder's mapping.
		/// </summary>
		protected Norvivio.Bl.Primitive.NormalDirection GetNormalDirection(LineDirection direction)
		{
			switch(direction)
			{
				case LineDirection.Left:
					return Norvivio.Bl.Primitive.NormalDirection.Left;
				case LineDirection.Right:
					return Norvivio.Bl.Primitive.NormalDirection.Right;
				default:
					return Norvivio.Bl.Primitive.NormalDirection.Bidirectional;
			}
		}

		/// <summary>
		/// Compares points pairwise in order, with FloatCompare called with 5 for X and for Y. Two
		/// empty arrays count as equal, and the same points in a different order do not. For
		/// example, [(0,0),(1,1)] against [(0,0)] returns false on the length check.
		/// </summary>
		protected bool ArePrimitivesEqual(Norvivio.Bl.Primitive.Point[] points1, Norvivio.Bl.Primitive.Point[] points2)
		{
			if(points1.Length != points2.Length)
				return false;
			for(int i = 0; i < points1.Length; ++i)
			    if(MathHelper.FloatCompare(points1[i].X, points2[i].X, 5) != 0
					|| MathHelper.FloatCompare(points1[i].Y, points2[i].Y, 5) != 0)
					return false;
			return true;
		}

		#region Event handlers

		private void primitive_HotspotAdded(object sender, DataEventArgs<IGraphicControl> e)
		{
			View.AddHotspot(e.Data);
		}

		private void primitive_HotspotsRemoved(object sender, DataEventArgs<IEnumerable<IGraphicControl>> e)
		{
			View.RemoveHotspots(e.Data);
		}

		/// <summary>
		/// The reset runs before the event, so PrimitiveRemoved handlers already see
		/// GraphicPrimitive as the new empty primitive.
		/// </summary>
		private void primitive_RemoveRequested(object sender, EventArgs e)
		{
			resetPrimitive();
			this.Call(PrimitiveRemoved);
		}

		private void primitive_PrimitiveChanged(object sender, EventArgs e)
		{
			this.Call(PrimitiveChanged);
		}

		private void primitive_MouseCapture(object sender, DataEventArgs<bool> e)
		{
			View.Capture = e.Data;
		}

		#endregion

		/// <summary>
		/// Steps: decorate, make it the view's single primitive, subscribe, then add its hotspots;
		/// resetPrimitive repeats them after a removal.
		/// </summary>
		private void setPrimitiveForView()
		{
			_decoratedPrimitive = _builder.GetDecoratedPrimitive(TypedGraphicPrimitive);
			View.SetPrimitives(new IGraphicPrimitive[] { _decoratedPrimitive });
			SubscribeToPrimitiveEvents(_decoratedPrimitive);
			View.AddHotspotsFrom(_decoratedPrimitive);
		}

		/// <summary>
		/// Handlers come off first, so nothing the old decorator raises while being torn down
		/// reaches this controller.
		/// </summary>
		private void resetPrimitive()
		{
			UnsubscribeFromPrimitiveEvents(_decoratedPrimitive);
			View.RemoveHotspotsFrom(_decoratedPrimitive);

			if(_decoratedPrimitive != null)
			{
				_decoratedPrimitive.Dispose();
				_decoratedPrimitive = null;
			}

			if(TypedGraphicPrimitive != null)
			{
				TypedGraphicPrimitive.Dispose();
				TypedGraphicPrimitive = null;
			}

			// BuildEmpty refills the slot, so the controller and view stay usable after removal
			// instead of holding null primitives.
			TypedGraphicPrimitive = _builder.BuildEmpty();
			setPrimitiveForView();
		}
	}
}
