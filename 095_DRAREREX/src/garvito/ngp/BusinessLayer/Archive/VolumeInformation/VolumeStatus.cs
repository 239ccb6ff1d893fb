namespace garvito.ngp.BusinessLayer.Archive.VolumeInformation
{
    /// <summary>
    /// State of an archive volume as the server reports it.
    /// </summary>
    public enum VolumeStatus
    {
        Unknown,
        Used,
        NeedToMount,
        Formatting,
        Unusable,
        NotExistsInDevice,
        NeedToMakeDamageControl
    }
}
