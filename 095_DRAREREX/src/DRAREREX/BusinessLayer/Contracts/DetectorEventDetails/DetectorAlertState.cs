namespace DRAREREX.BusinessLayer.Contracts.DetectorEventDetails
{
    /// <summary>
    /// Phase of a detector event: a single happening, or the beginning or end of a lasting alarm.
    /// Start and Stop are the names the tracking code uses for Began and Ended.
    /// </summary>
    public enum DetectorAlertState
    {
        Happened,
        Began,
        Ended,
        Activated,
        Start = Began,
        Stop = Ended,
    }
}
