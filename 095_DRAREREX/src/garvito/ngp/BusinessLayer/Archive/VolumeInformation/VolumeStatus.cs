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
        NeedToMakeDamageControl,
        // the older volume editors' and descriptors' names (053 UsedArchiveVolumeEditor, 111 UsedArchiveVolumeDescriptor,
        // ArchiveVolumesStateObserver, ArchiveVolumePropertyDescriptorCreator); Opening, NeedIndexRebuild and Loaded have no
        // current counterpart and nothing produces them
        Incomplete = Unknown,
        Ready = Used,
        Unloaded = NeedToMount,
        Error = Unusable,
        FileError = NotExistsInDevice,
        Maintenance = NeedToMakeDamageControl,
        Opening = 7,
        NeedIndexRebuild = 8,
        Loaded = 9
    }
}
