namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer
{
    /// <summary>
    /// Explicit numbers are passed to native code as the stream type; Auto is 0 and so is the
    /// default.
    /// </summary>
    public enum EStream
    {
        Auto = 0,
        Low = 1,
        High = 2,
        // older contract's name, for its callers (083 ArchiveImagesReceiver: a texture of the size asked)
        Custom = 3
    }
}
