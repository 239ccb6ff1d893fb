namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer.AppData
{
    /// <summary>
    /// Attributes give extra metadata bytes and channel counts per mask kind; Unknown is 100, so
    /// values added later stay below it.
    /// </summary>
    public enum VmdaMaskType
    {
        [MetadataBytes(2)]
        MotionMask,
        [Channels(3)]
        ColorMask,
        PrivateMask,
        BinaryMask,
        [MetadataBytes(3)]
        SmokeMask,
        [MetadataBytes(8)]
        QueueMask,
        [MetadataBytes(12)]
        WaterLevelMask,
        [MetadataBytes(4)]
        ObjectCountMask,
        [Channels(3)]
        [MetadataBytes(3)]
        ColorV2Mask,
        [MetadataBytes(17)]
        PeopleCounterMask,
        ProtobufMask,
        Unknown = 100
    }
}
