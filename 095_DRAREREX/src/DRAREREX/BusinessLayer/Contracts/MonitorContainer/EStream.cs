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
        High = 2
    }
}
