// Stand-in for the map providers of the GMap.NET map library the product uses (not served by any registry): no
// internet here, so every provider reads its tiles from a local folder, <tiles folder>/<map type id>/<zoom>/<x>/<y>.png
// (.jpg also read), the tiles folder being GMAP_TILES_FOLDER or MapTiles beside the program. No geocoding.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.Utility;

namespace GMap.NET.MapProviders
{
    public interface IGMapProvider
    {
        Guid Id { get; }
    }

    public abstract class GMapProvider : IGMapProvider
    {
        public abstract Guid Id { get; }

        public virtual PureProjection Projection => MercatorProjection.Instance;

        /// <summary>
        /// The providers whose tiles are drawn one over another; a plain provider is its own single layer.
        /// </summary>
        public virtual IEnumerable<GMapProvider> Overlays
        {
            get { yield return this; }
        }

        /// <summary>
        /// The tile at the tile position and zoom; null when the provider has none there.
        /// </summary>
        public abstract PureImage GetTileImage(GPoint pos, int zoom);

        public virtual void SetApiKey(string apiKey)
        {
        }

        public virtual void Customize(object customData)
        {
        }

        public virtual GeocodingProvider GetGeocodingProvider()
        {
            return null;
        }
    }

    public sealed class EmptyProvider : GMapProvider
    {
        public static readonly EmptyProvider Instance = new EmptyProvider();

        public override Guid Id => Guid.Empty;

        public override PureImage GetTileImage(GPoint pos, int zoom) => null;
    }

    /// <summary>
    /// The provider of one map type: its tiles from the local tiles folder, decoded by the image factory.
    /// </summary>
    public class ProviderProxy : GMapProvider
    {
        public const string TILES_FOLDER_VARIABLE = "GMAP_TILES_FOLDER";

        private readonly Guid _id;
        private readonly ITileImageFactory _imageFactory;

        public ProviderProxy(Guid id, ITileImageFactory imageFactory)
        {
            _id = id;
            _imageFactory = imageFactory;
        }

        public static LanguageType Language { get; private set; } = LanguageType.English;

        public static void SetProvidersLanguage(LanguageType language)
        {
            Language = language;
        }

        public static string TilesFolder =>
            Environment.GetEnvironmentVariable(TILES_FOLDER_VARIABLE) ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MapTiles");

        public override Guid Id => _id;

        public override PureImage GetTileImage(GPoint pos, int zoom)
        {
            var folder = Path.Combine(TilesFolder, _id.ToString(), zoom.ToString(), pos.X.ToString());
            foreach (var extension in new[] { ".png", ".jpg" })
            {
                var file = Path.Combine(folder, pos.Y + extension);
                if (!File.Exists(file))
                    continue;
                var data = new MemoryStream(File.ReadAllBytes(file));
                var image = _imageFactory.FromStream(data, ImageType.Bitmap) ?? throw new InvalidDataException("Not an image: " + file);
                // the tile keeps its encoded bytes, as a tile loaded from a server does
                data.Position = 0;
                image.Data = data;
                return image;
            }
            return null;
        }
    }

    public static class ProviderFactory
    {
        public static GMapProvider CreateProviderProxy(Guid id, ITileImageFactory imageFactory)
        {
            return new ProviderProxy(id, imageFactory);
        }
    }

    /// <summary>
    /// The languages of map labels, by their culture names.
    /// </summary>
    public enum LanguageType
    {
        [Description("en")] English,
        [Description("ru")] Russian,
        [Description("de")] German,
        [Description("fr")] French,
        [Description("es")] Spanish,
        [Description("it")] Italian,
        [Description("pt")] Portuguese,
        [Description("zh-CN")] ChineseSimplified,
        [Description("zh-TW")] ChineseTraditional,
    }
}

namespace GMap.NET
{
    /// <summary>
    /// Address search of a map provider.
    /// </summary>
    public interface GeocodingProvider
    {
        Task<GeocodingResponse> SuggestAddressAsync(string keywords, CancellationToken token);

        Task<GeocodingResponse> GetPlacesAsync(string keywords, CancellationToken token);

        Task<GeocodingResponse> GetPlaceAsync(string placeId, CancellationToken token);
    }
}
