/*
 * A texture that callers capture and release, each call passing a stack string.
 */
namespace DRAREREX.Framework.UI.Contracts
{
    public interface IVideoTexture : ITexture
    {
        void CaptureTexture(string stack);
        void ReleaseTexture(string stack);
    }
}
