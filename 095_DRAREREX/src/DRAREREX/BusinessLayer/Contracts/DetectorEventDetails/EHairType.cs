namespace DRAREREX.BusinessLayer.Contracts.DetectorEventDetails
{
    /// <summary>
    /// Hair length of a recognized face.
    /// The server sends the number; the string resources name each value as EHairType_ followed by the value name.
    /// </summary>
    public enum EHairType
    {
        EHairTypeUnknown = 0,
        EHairTypeBald = 1,
        EHairTypeShort = 2,
        EHairTypeMedium = 3,
        EHairTypeLong = 4,
    }
}
