namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer
{
    /// <summary>
    /// Values are explicit because they are passed as numbers to native code; they must not be
    /// renumbered.
    /// </summary>
    public enum EStartPosition
    {
        AtKeyFrame = 0,
        Exactly = 1,
        OneFrameBack = 2,
        NearestKeyFrame = 3,
        AtKeyFrameOrAtEos = 4,
        Strict = 5,
        // Names 017's archive connection uses: exactly, the nearest key frame
        Precisely = Exactly,
        NearestAdjusted = NearestKeyFrame,
        // older contract's name, for its callers (017 ArchiveConnection, reverse playback)
        ReverseNearestAdjusted = 6
    }
}
