/*
 * Holds what a primitive builder works from (a non-null business object and graphics factory, plus
 * drawing area, display name, style, read-only flag and primary colour) for derived builders to
 * read through protected members. GetDecoratedPrimitive wraps a built primitive in a read-only or
 * a deletable decorator, depending on the flag. GetLineDirection turns a stored normal direction
 * into the matching line direction.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using System.Drawing;

namespace DRAREREX.System.Common
{
	public class AbstractPrimitiveBuilder<T> where T : class
	{
		/// <summary>
		/// Only the business object and factory are null-checked; drawing area, display name and
		/// style are stored as passed and may be null.
		/// </summary>
		protected readonly T BusinessObject;
		protected readonly IGraphicControlsFactory Factory;
		protected readonly IVideoFrameDrawingArea DrawingArea;
		protected readonly string DisplayName;
		protected readonly IPrimitiveViewStyle Style;
		
		/// <summary>
		/// When no colour is passed this is default(Color), the empty colour; the private setter
		/// leaves the constructor as its only writer.
		/// </summary>
		protected Color PrimaryColor { get; private set; }
		/// <summary>
		/// Fixed at construction, so every primitive this builder decorates gets the same kind of
		/// decorator.
		/// </summary>
		private readonly bool _isReadOnly;

		public AbstractPrimitiveBuilder(T businessObject, IGraphicControlsFactory factory, IVideoFrameDrawingArea drawingArea, string displayName,
			IPrimitiveViewStyle style, bool isReadOnly, Color primaryColor = default(Color))
		{
			BusinessObject = Guard.ArgumentNotNull(businessObject, nameof(businessObject));
			Factory = Guard.ArgumentNotNull(factory, nameof(factory));
			DrawingArea = drawingArea;
			DisplayName = displayName;
			Style = style;
			_isReadOnly = isReadOnly;
			PrimaryColor = primaryColor;
		}

		/// <summary>
		/// Virtual so derived builders can choose other decorators; the same primitive goes in,
		/// wrapped, whichever branch runs.
		/// </summary>
		public virtual IGraphicPrimitive GetDecoratedPrimitive(IGraphicPrimitive primitive)
		{
			return _isReadOnly 
				? Factory.PrimitiveFactory.CreateReadOnlyPrimitiveDecorator(primitive) 
				: Factory.PrimitiveFactory.CreateDeletablePrimitiveDecorator(primitive);
		}

		/// <summary>
		/// Stored Bidirectional maps to a two-way line; any value outside Bidirectional, Left and Right throws rather
		/// than returning the default.
		/// </summary>
		protected static LineDirection GetLineDirection(Norvivio.Bl.Primitive.NormalDirection normalDirection)
		{
			// Only the default branch leaves this initial value unassigned, and that branch goes
			// to the guard's throw.
			LineDirection lineDirection = default(LineDirection);
			switch (normalDirection)
			{
				case Norvivio.Bl.Primitive.NormalDirection.Bidirectional:
					lineDirection = LineDirection.Bidirectional;
					break;
				case Norvivio.Bl.Primitive.NormalDirection.Left:
					lineDirection = LineDirection.Left;
					break;
				case Norvivio.Bl.Primitive.NormalDirection.Right:
					lineDirection = LineDirection.Right;
					break;
				default:
					Guard.ThrowValueNotSupported(normalDirection, nameof(normalDirection));
					break;
			}
			return lineDirection;
		}
	}
}
