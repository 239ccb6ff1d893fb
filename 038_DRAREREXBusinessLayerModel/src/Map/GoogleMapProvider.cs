/*
 * Map provider that applies an API key to the GMap.NET core map provider.
 */
namespace DRAREREX.BusinessLayer.Model.Map
{
    using global::System;
    using GMap.NET;
    using GMap.NET.MapProviders;

    public class GoogleMapProvider : GeoMapProvider
    {
        public static Guid GoogleId = new Guid("D7287DA0-A7FF-405F-8166-B6BAF26D066C");
        private readonly string _apiKey;

        public GoogleMapProvider(Guid geoMapProviderId, ITileImageFactory imageFactory, string apiKey)
            : base(geoMapProviderId, imageFactory)
        {
            _apiKey = apiKey;
        }

        protected override void SetGMapProvider()
        {
            base.SetGMapProvider();
            // Runs after the base setup, so the key goes to the provider that the base
            // configuration leaves in place.
            Core.MapProvider.SetAPIKey(_apiKey);
        }
    }
}
