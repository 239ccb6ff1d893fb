namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Which alerts the alert panel shows, by the operator's verdict; the values are the bits of the
    /// layout message's event filter mask. FalseAlarm and Undetermined are the names other views use
    /// for False and Unclassified.
    /// </summary>
    [Flags]
    [Serializable]
    public enum AlertPanelEventFilter
    {
        None = 0,
        Alarm = 1,
        Warning = 2,
        False = 4,
        Unclassified = 8,
        All = Alarm | Warning | False | Unclassified,

        FalseAlarm = False,
        Undetermined = Unclassified
    }
}
