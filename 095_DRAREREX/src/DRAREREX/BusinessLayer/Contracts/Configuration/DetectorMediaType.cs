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
        VmdaMetadata,
        // The detectors tab's name (111 DetectorConfigurationController) for an audio detector, whose preview plays
        // its sound
        Music = Audio,
        // older contract's name, for its callers (111 DetectorConfigurationController): a detector on a custom
        // media stream, previewed from its parent device
        Custom = 3
    }
}
