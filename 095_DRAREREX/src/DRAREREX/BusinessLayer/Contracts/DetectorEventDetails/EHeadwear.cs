namespace DRAREREX.BusinessLayer.Contracts.DetectorEventDetails
{
    /// <summary>
    /// Headwear on a recognized face.
    /// The server sends the number; the string resources name each value as EHeadwear_ followed by the value name.
    /// </summary>
    public enum EHeadwear
    {
        EHeadwearUnknown = 0,
        EHeadwearNo = 1,
        EHeadwearCap = 2,
        EHeadwearBCap = 3,
        EHeadwearHat = 4,
        EHeadwearHood = 5,
        EHeadwearHelmet = 6,
    }
}
