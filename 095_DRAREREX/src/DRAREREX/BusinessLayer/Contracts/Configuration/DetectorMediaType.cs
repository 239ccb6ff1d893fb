namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// Whether a detector works on video or on audio.
    /// </summary>
    public enum DetectorMediaType
    {
        Video,
        Audio
    }
}
