namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// Whether a detector works on video or on audio.
    /// </summary>
    public enum DetectorMediaType
    {
        Video,
        Audio,
        // older contract's name, for its callers (017 Configurator/Descriptors/EmbeddedDetectorUnitTypeDescriptor.cs: a
        // camera's embedded detector gives visual metadata)
        VmdaMetadata
    }
}
