namespace DRAREREX.BusinessLayer.Contracts.DetectorEventDetails
{
    /// <summary>
    /// Side from which the person analytic saw a person.
    /// The server sends the number; the string resources name each value as EOrientation_ followed by the value name.
    /// </summary>
    public enum EOrientation
    {
        EOrientationUnknown = 0,
        EOrientationFront = 1,
        EOrientationSide = 2,
        EOrientationBack = 3,
    }
}
