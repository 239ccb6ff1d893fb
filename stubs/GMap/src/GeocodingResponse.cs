// Stand-in for the geocoding answer of the GMap.NET map library (not served by any registry): the status the
// project reads.
namespace GMap.NET
{
    public enum StatusCodes
    {
        Unknown,
        OK,
    }

    public class GeocodingResponse
    {
        /// <summary>
        /// The answer when no geocoding provider is available.
        /// </summary>
        public static readonly GeocodingResponse Unknown = new GeocodingResponse(StatusCodes.Unknown);

        public StatusCodes Code { get; }

        public GeocodingResponse(StatusCodes code)
        {
            Code = code;
        }
    }
}
