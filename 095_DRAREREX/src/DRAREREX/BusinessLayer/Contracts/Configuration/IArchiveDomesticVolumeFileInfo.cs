/*
 * A read-only volume file path together with the user and password stored for it.
 */
namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface IArchiveDomesticVolumeFileInfo
    {
        string Path { get; }
        string User { get; }
        string Password { get; }
    }
}
