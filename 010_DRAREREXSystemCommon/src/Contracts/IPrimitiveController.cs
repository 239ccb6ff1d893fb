using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;

namespace DRAREREX.System.Contracts
{
	/// <summary>
	/// Keeps one business object and the primitive drawn for it in a primitive view in step; Save
	/// writes the drawn shape back into the object.
	/// </summary>
	public interface IPrimitiveController : IDisposable
	{
		event EventHandler PrimitiveChanged;
		event EventHandler PrimitiveRemoved;

		object BusinessObject { get; }

		IGraphicPrimitive GraphicPrimitive { get; }

		IPrimitiveView View { get; set; }

		void Save();
	}
}
