namespace DRAREREX.BusinessLayer.Contracts.DetectorEventDetails
{
    /// <summary>
    /// Colour of a recognized vehicle. The server sends the colour as its name; every name but
    /// ColorUnknown is also a known colour name (Color.FromName), which the colour search shows as a
    /// button.
    /// </summary>
    public enum VehicleColorType
    {
        ColorUnknown = 0,
        Beige,
        Black,
        Blue,
        Brown,
        Gray,
        Green,
        Orange,
        Pink,
        Purple,
        Red,
        White,
        Yellow,
    }
}
