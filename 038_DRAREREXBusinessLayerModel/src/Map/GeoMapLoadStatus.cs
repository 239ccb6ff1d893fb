namespace DRAREREX.BusinessLayer.Model.Map
{
    /// <summary>
    /// Where a geo map's tile loading stands: loading without errors, an error occurred, the error was reported
    /// (once a cycle), or loading completed.
    /// </summary>
    public enum GeoMapLoadStatus
    {
        NoError,
        ErrorOccured,
        ErrorReportSent,
        Complete,
    }
}
