namespace DRAREREX.BusinessLayer.Contracts.DetectorEventDetails
{
    /// <summary>
    /// Facial hair of a recognized face.
    /// The server sends the number; the string resources name each value as EFacialHair_ followed by the value name.
    /// </summary>
    public enum EFacialHair
    {
        EFacialHairUnknown = 0,
        EFacialHairShaved = 1,
        EFacialHairBristle = 2,
        EFacialHairMustache = 3,
        EFacialHairGoatee = 4,
        EFacialHairBeard = 5,
        EFacialHairGM = 6,
    }
}
