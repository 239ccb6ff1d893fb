/*
 * Named render target that attaches to a graphic control and can be updated.
 */
namespace DRAREREX.System.Map.Contracts
{
	using global::System;
	using Framework.UI.Contracts.GraphicControls;

	public interface IMapRenderTarget : IDisposable
	{
		string Name { get; }

		void Attach(IGraphicControl control);

		void Update();
	}
}
