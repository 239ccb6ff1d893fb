/*
 * Represents one drawing layer with an integer Id, a GraphicLayerType and a settable ITexture
 * buffer. IsInvalidated is exposed along with Invalidate, InvalidateLater and Validate to change
 * it.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
	public interface IGraphicControlLayer
	{
		bool IsInvalidated { get; }

		void Invalidate();

		void InvalidateLater();

		void Validate();

		int Id { get; }

		GraphicLayerType LayerType { get; }

		bool ForceBufferedDrawing { get; set; }

		ITexture LayerBuffer { get; set; }
	}
}
