// Stand-in for the geocoding answer of the GMap.NET map library (not served by any registry): the status and the
// places the project reads.
using System.Collections.Generic;
using DRAREREX.Framework.UI.Utility.Map;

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

        /// <summary>
        /// The places found, best first.
        /// </summary>
        public IReadOnlyList<MapPlace> Places { get; }

        public GeocodingResponse(StatusCodes code, IReadOnlyList<MapPlace> places = null)
        {
            Code = code;
            Places = places ?? new MapPlace[0];
        }
    }

    /// <summary>
    /// A place a geocoding answer names: its text, its provider's id and, when known, its position and bounds.
    /// </summary>
    public class MapPlace
    {
        public string DisplayName { get; set; }

        public string PlaceId { get; set; }

        public bool HasPosition { get; set; }

        public PointLatLng Position { get; set; }

        public RectLatLng BoundingBox { get; set; }
    }
}
