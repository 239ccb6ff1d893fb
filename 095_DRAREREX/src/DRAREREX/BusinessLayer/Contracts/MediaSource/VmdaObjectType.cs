namespace DRAREREX.BusinessLayer.Contracts.MediaSource
{
    /// <summary>
    /// NotDefined is pinned to -1 so Unknown keeps 0 and the later members keep their numbers;
    /// inserting a member shifts every value after it.
    /// </summary>
    public enum VmdaObjectType
    {
        NotDefined = -1,
        Unknown,
        Man,
        Crowd,
        Car,
        Unattended,
        Face,
        Animal,
        /// <summary>
        /// legacy
        /// </summary>
        RobotDog,
        Smoke,
        Fire,
        ClassicCar,
        Motorcycle,
        Bus,
        Bicyclist,
        Sack,
        Box,
        GasBottle,
        Lpr,
        /// <summary>
        /// The name the skeleton (bone) objects give a man.
        /// </summary>
        Human = Man,
        // older contract's names, for their callers (083 DetectorTrackingObject, VmdaMaskObjectInfo): a detector's mask
        VmdaMask = 19,
        Mask = VmdaMask
    }
}
