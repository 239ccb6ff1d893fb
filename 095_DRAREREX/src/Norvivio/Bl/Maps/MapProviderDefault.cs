using DRAREREX.BusinessLayer.Contracts.Map;

namespace Norvivio.Bl.Maps
{
    public sealed partial class MapProvider
    {
        /// <summary>
        /// The raster-image provider every domain has (MapProviderDescriptor.Default): the map providers page
        /// offers it no API key and never removes it (111 MapProviderTypeDescriptor).
        /// </summary>
        public static MapProvider Default { get; } = new MapProvider
        {
            Id = MapProviderDescriptor.Default.Id.ToString().ToUpperInvariant(),
            Name = MapProviderDescriptor.Default.Name
        };
    }
}
