namespace DRAREREX.BusinessLayer.Contracts.DetectorEventDetails
{
    /// <summary>
    /// Glasses on a recognized face.
    /// The server sends the number; the string resources name each value as EGlasses_ followed by the value name.
    /// </summary>
    public enum EGlasses
    {
        EGlassesUnknown = 0,
        EGlassesNone = 1,
        EGlassesUsual = 2,
        EGlassesDark = 3,
    }
}
