using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;

namespace DRAREREX.System.Contracts
{
	/// <summary>
	/// Makes the view-side primitive of one business object: the object's own shape, an empty one
	/// to start over after removal, and the decorated form the view shows.
	/// </summary>
	public interface IGraphicPrimitiveBuilder<out TP> where TP : class, IGraphicPrimitive
	{
		TP Build();

		TP BuildEmpty();

		IGraphicPrimitive GetDecoratedPrimitive(IGraphicPrimitive primitive);
	}
}
