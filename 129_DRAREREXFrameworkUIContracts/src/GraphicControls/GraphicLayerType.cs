/*
 * Names the drawing layers. With no explicit values, BackgroundLayer is 0 and each next member is
 * one higher, up to DialogLayer at 4.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
	public enum GraphicLayerType
	{
		BackgroundLayer,
		VideoLayer,
		VideoElementsLayer,
		TopLayer,
		DialogLayer
	}
}
