namespace DRAREREX.BusinessLayer.Contracts.DetectorEventDetails
{
    /// <summary>
    /// Age group of a person found by the person analytic.
    /// The server sends the number; the string resources name each value as EAge_ followed by the value name.
    /// </summary>
    public enum EAge
    {
        EAgeUnknown = 0,
        EAgeChild = 1,
        EAgeTeen = 2,
        EAgeAdult = 3,
        EAgeOld = 4,
    }
}
