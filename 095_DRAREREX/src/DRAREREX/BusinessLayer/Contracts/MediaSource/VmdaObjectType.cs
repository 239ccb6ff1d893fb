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
        Mask = VmdaMask,
        // The video frame's name (003 VideoFrameDetectorTrackingDrawer) for a face
        VMDA_OBJECT_FACE_INFO = Face,
        // The detector drawers' names (003 DetectorObjectDrawer, DetectorMetadataDrawer): no type (no icon), another
        // object, a person, a car or other vehicle, and a vehicle with its plate (the plate's title under the box)
        Undefined = NotDefined,
        VmdaObjectOther = Unknown,
        Person = Man,
        VmdaObjectPedestrian = Man,
        VmdaObjectCar = Car,
        VmdaObjectVehicle = Car,
        VmdaObjectVehicleWithPlate = Lpr,
        LicensePlateCollection = Lpr
    }
}
