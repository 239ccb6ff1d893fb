namespace DRAREREX.Framework.UI.Contracts.WinFormsControls
{
    /// <summary>
    /// Each named mode is a single bit, with None = 0.
    /// </summary>
    public enum ArchiveReplicationMode : byte
    {
        None = 0x00,            // Не задано
        Always = 0x01,          // Всегда
        InsideOfTimeZone = 0x02,// В заданный временной период
        OnDemand = 0x04,        // По требованию
    }
}
