/*
 * Disposable render engine exposing its target and scene, set up by Initialize.
 */
namespace DRAREREX.System.Map.Contracts
{
	using global::System;

	public interface IMapRenderEngine : IDisposable
	{
		IMapRenderTarget RenderTarget { get; }

		IMapScene Scene { get; }

		void Initialize();
	}
}
