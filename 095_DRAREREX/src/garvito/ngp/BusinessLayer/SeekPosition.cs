namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// Where a seek in archive playback is anchored, and where a found fragment is to be shown:
    /// Begin (playback forward from the start of the range or fragment), Current (from the
    /// position reached, or the middle of a fragment; the seek commands take it as a reverse seek)
    /// or End. The other names are those the callers use for the same three values.
    /// </summary>
    public enum SeekPosition
    {
        Begin,
        Current,
        End,

        SEEK_POSITION_FROM_BEGINNING = Begin,
        First = Begin,
        None = Begin,
        Prev = Begin,
        Previous = Begin,
        SeekAbsolute = Begin,
        Relative = Begin,
        Exact = Begin,
        Precise = Begin,
        SyncForward = Begin,
        FirstFlag = Begin,
        RT = Begin,

        SEEK_POSITION_FROM_MIDDLE = Current,
        Mid = Current,
        Timestamp = Current,
        Backward = Current,
        BackwardExact = Current,
        BeforePosition = Current,
        AfterFrame = Current,
        FrameBack = Current,
        SeekToTimeReverse = Current,

        SEEK_POSITION_FROM_END = End,
        Last = End,
        Next = End,
    }
}
