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
        Unknown = 100,

        // Names 083's tracking objects use for these masks (the metadata each reads fits the value's bytes);
        // each carries its value's format, as a value may be named by either.
        [MetadataBytes(2)] VMDA = MotionMask,
        [MetadataBytes(2)] Motion = MotionMask,
        [Channels(3)] Penalty = ColorMask,
        [Channels(3)] Illegal = ColorMask,
        [Channels(3), MetadataBytes(3)] Color = ColorV2Mask,
        [Channels(3), MetadataBytes(3)] Gray = ColorV2Mask,
        Man = PrivateMask,
        Black = PrivateMask,
        BinaryData = BinaryMask,
        [MetadataBytes(3)] Smoke = SmokeMask,
        [MetadataBytes(3)] SmokeFire = SmokeMask,
        [MetadataBytes(8)] Queue = QueueMask,
        [MetadataBytes(12)] WaterLevel = WaterLevelMask,
        [MetadataBytes(4)] ObjectCounter = ObjectCountMask,
        [MetadataBytes(4)] CounterObject = ObjectCountMask,
        [MetadataBytes(17)] PeopleCounter = PeopleCounterMask,
        [MetadataBytes(17)] CounterPeople = PeopleCounterMask,
        // older contract's names, for their callers (083 VmdaMaskObjectInfo, VmdaTrackingData)
        Stabilization = 101,
        Head = 102,
        Plate = 103
    }
}
