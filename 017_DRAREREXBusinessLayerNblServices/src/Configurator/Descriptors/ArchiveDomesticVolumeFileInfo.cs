namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;

using DRAREREX.BusinessLayer.Contracts.Configuration;

/// <summary>
/// Plain data carrying the location and credentials of an archive volume file.
/// </summary>
public class ArchiveDomesticVolumeFileInfo : IArchiveDomesticVolumeFileInfo
{
    /// <summary>
    /// File path
    /// </summary>
    public string Path { get; set; }

    /// <summary>
    /// User
    /// </summary>
    public string User { get; set; }

    /// <summary>
    /// Password
    /// </summary>
    public string Password { get; set; }
}
