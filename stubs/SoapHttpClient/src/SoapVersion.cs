// Stand-in for SoapHttpClient's SOAP version enum.
namespace SoapHttpClient.Enums
{
    public enum SoapVersion
    {
        Soap11,
        Soap12
    }
}
