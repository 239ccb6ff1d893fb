/*
 * Anything that holds a texture and exposes it read-only.
 */
namespace DRAREREX.Framework.UI.Contracts
{
	public interface ITextureHolder
	{
		ITexture Texture { get; }
	}
}
