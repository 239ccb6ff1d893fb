/*
 * Loads a map image file on a worker task and wraps it in a map image resource built by the
 * injected factory. The type read from the stream's header picks the path. SVG files are parsed
 * for their dimensions. Raster files are decoded for width and height and rejected when their
 * pixel count exceeds the configured limit. In both paths the whole file is copied into memory for
 * a buffer loader from the factory, and each resource gets a fresh GUID string as its identifier.
 * Argument errors are logged and rethrown with a localized load-error message.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.System.Map.Contracts;
using Axiom.Media;
using Size = System.Drawing.Size;
using ImageType = DRAREREX.Framework.UI.Utility.ImageType;
using Svg;

namespace DRAREREX.System.Map
{
    /// <summary>
    /// Load the map image file and create MapImage model in async way.
    /// </summary>
    public class AsyncMapImageLoadCommand : IAsyncMapImageLoadCommand
    {
        private readonly IMapSystemFactory _mapSystemFactory;
        private readonly string _fileName;
        private readonly int _mapImageMaxSizeInPixels;

        /// <summary>
        /// File name and factory must be present. The pixel limit is stored unchecked and is
        /// applied only to raster images.
        /// </summary>
        public AsyncMapImageLoadCommand(string fileName, IMapSystemFactory mapSystemFactory, int mapImageMaxSizeInPixels)
        {
            _fileName = Guard.ArgumentNotNullOrEmpty(fileName, nameof(fileName));
            _mapSystemFactory = Guard.ArgumentNotNull(mapSystemFactory, nameof(mapSystemFactory));
            _mapImageMaxSizeInPixels = mapImageMaxSizeInPixels;
        }

        /// <summary>
        /// Runs the load on a task. If the token is already cancelled when the task would start,
        /// the task ends cancelled without opening the file.
        /// </summary>
        public Task<IMapImageResource> LoadMapImageAsync(Guid mapId, CancellationToken token) =>
            Task.Factory.StartNew(() => loadMapImage(mapId, token), token);

        private IMapImageResource loadMapImage(Guid mapId, CancellationToken token)
        {
            try
            {
                using (var fileStream = File.OpenRead(_fileName))
                {
                    using (var reader = new BinaryReader(fileStream))
                    {
                        var type = reader.GetImageType();
                        // Unknown types stop here, before any decoding or memory copy.
                        if (type == ImageType.Unknown)
                        {
                            throw new ArgumentException(StringResources.MapImage_ImageTypeIsNotSupported);
                        }

                        token.ThrowIfCancellationRequested();

                        // Reading the header advanced the stream, and the decoders must start from
                        // byte 0.
                        fileStream.Position = 0;
                        return createMapImageResource(fileStream, mapId, token, type);
                    }
                }
            }
            catch (ArgumentException ex)
            {
                // Only ArgumentExceptions are wrapped here, including the unsupported-type and
                // size-limit ones. Cancellation and I/O exceptions propagate unchanged.
                Log.Error(ex, "Cannot load map image file.");
                throw new ArgumentException(StringResources.MapImage_LoadImageErrorFormat(ex.Message));
            }
            finally
            {
                // Runs on success and failure alike, forcing a full collection after the large
                // buffers a load allocates.
                GC.Collect(GC.MaxGeneration);
            }
        }

        private IMapImageResource createMapImageResource(Stream stream, Guid mapId, CancellationToken token, ImageType type)
        {
            if (type == ImageType.Svg)
            {
                return createMapImageResourceForSVG(stream, mapId, token);
            }

            return createMapImageResourceForRasterImage(stream, mapId, token, type);
        }

        private IMapImageResource createMapImageResourceForRasterImage(Stream stream, Guid mapId, CancellationToken token, ImageType type)
        {
            using (var image = Image.FromStream(stream, ""))
            {
                // Example: with a limit of 10,000,000, a 4000 x 3000 image has 12,000,000 pixels
                // and is rejected.
                if (isMapImageLargerThanAllowed(image))
                {
                    throw new ArgumentException(StringResources.MapImage_NewImageBigSizeWarningFormat(_fileName, _mapImageMaxSizeInPixels));
                }

                // Decoding moved the stream, so it is rewound before its full contents are copied
                // for the buffer loader.
                stream.Position = 0;
                token.ThrowIfCancellationRequested();
                var imageLoader = _mapSystemFactory.CreateMapImageBufferLoader(stream.ReadIntoMemory());

                return _mapSystemFactory.CreateMapImageResource(Guid.NewGuid().ToString(), _fileName, type, image.Width, image.Height, imageLoader, mapId);
            }
        }

        private IMapImageResource createMapImageResourceForSVG(Stream stream, Guid mapId, CancellationToken token)
        {
            //There is no exact pixel value in SVG, so we don't check its pixel's count.
            token.ThrowIfCancellationRequested();
            // The same in-memory copy feeds both the SVG parser and the buffer loader.
            var img = stream.ReadIntoMemory();

            var svgDocument = SvgDocument.Open<SvgDocument>(img);
            var imageDimension = svgDocument.GetDimensions();
            // Dimensions are rounded to whole pixels, so a width of 100.6 becomes 101.
            var size = new Size((int)Math.Round(imageDimension.Width), (int)Math.Round(imageDimension.Height));

            var imageLoader = _mapSystemFactory.CreateMapImageBufferLoader(img);

            return _mapSystemFactory.CreateMapImageResource(Guid.NewGuid().ToString(), _fileName, ImageType.Svg, size.Width, size.Height, imageLoader, mapId);
        }

        private bool isMapImageLargerThanAllowed(Image image) => image.Height * image.Width > _mapImageMaxSizeInPixels;
    }
}
