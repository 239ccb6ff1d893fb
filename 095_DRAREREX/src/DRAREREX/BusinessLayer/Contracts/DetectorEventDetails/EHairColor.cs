namespace DRAREREX.BusinessLayer.Contracts.DetectorEventDetails
{
    /// <summary>
    /// Hair color of a recognized face.
    /// The server sends the number; the string resources name each value as EHairColor_ followed by the value name.
    /// </summary>
    public enum EHairColor
    {
        EHairColorUnknown = 0,
        EHairColorBlack = 1,
        EHairColorBrown = 2,
        EHairColorBlond = 3,
    }
}
