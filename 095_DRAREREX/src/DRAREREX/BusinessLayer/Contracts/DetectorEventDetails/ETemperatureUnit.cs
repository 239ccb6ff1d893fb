namespace DRAREREX.BusinessLayer.Contracts.DetectorEventDetails
{
    /// <summary>
    /// Unit of a measured temperature. The first three names and numbers are those of the server's
    /// temperature messages, which are parsed into this enum by name; the other names are those the
    /// parts of the client use for the same units.
    /// </summary>
    public enum ETemperatureUnit
    {
        Celsius = 0,
        Fahrenheit = 1,
        Kelvin = 2,
        Unknown = 3,
        ET_Celsius = Celsius,
        ET_Fahrenheit = Fahrenheit,
        ET_Kelvin = Kelvin,
        Unit_Celsius = Celsius,
        Unit_Fahrenheit = Fahrenheit,
        Unit_Kelvin = Kelvin,
        Celcium = Celsius,
        Farenheit = Fahrenheit,
        Celvin = Kelvin,
    }
}
