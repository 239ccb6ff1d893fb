/*
 * Loads a map image file off the UI thread and wraps it as a map image resource built through the
 * map system factory. LoadMapImageAsync runs loadMapImage on a task. That method opens the file
 * and has checkImageSize reject empty, unreadable or oversized images. It then copies the file
 * into memory, decodes it with Axiom to get its width and height, and hands the in-memory stream
 * to a loader made by the factory. The cancellation token is checked between these steps, and the
 * file stream and the decoded Axiom image are released whatever the outcome.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Axiom.Core;
using Axiom.Media;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.System.Map.Contracts;
using System.IO;
using Guard = DRAREREX.Framework.BaseUtils.Guard;
using Image = Axiom.Media.Image;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    public class AsyncMapImageLoadCommand : IAsyncMapImageLoadCommand
    {
        private readonly IMapSystemFactory _mapSystemFactory;
        private readonly string _fileName;
        /// <summary>
        /// Upper limit on width times height in pixels, so an image exactly at the limit passes.
        /// </summary>
        private readonly int _mapImageMaxSizeInPixels;

        public AsyncMapImageLoadCommand(string fileName, IMapSystemFactory mapSystemFactory, int mapImageMaxSizeInPixels)
        {
            _fileName = Guard.ArgumentNotNullOrEmpty(fileName, "fileName");
            _mapSystemFactory = Guard.ArgumentNotNull(mapSystemFactory, "mapSystemFactory");
            _mapImageMaxSizeInPixels = mapImageMaxSizeInPixels;
        }

        public Task<IMapImageResource> LoadMapImageAsync(CancellationToken token)
        {
            // Because the token is passed to StartNew, a token cancelled before the task starts
            // yields a cancelled task without running loadMapImage. The checks inside use the same
            // token, so a later cancellation also ends the task as cancelled rather than faulted.
            return Task.Factory.StartNew(() => loadMapImage(token), token);
        }

        private IMapImageResource loadMapImage(CancellationToken token)
        {
            Image image = null;
            Stream stream = null;
            try
            {
                var fileInfo = new FileInfo(_fileName);
                stream = fileInfo.OpenRead();

                checkImageSize(stream);
                token.ThrowIfCancellationRequested();

                Stream memoryStream = stream.ReadIntoMemory();
                token.ThrowIfCancellationRequested();

                image = Image.FromStream(memoryStream, "");
                if (image == null || image.Width == 0 || image.Height == 0)
                {
                    throw new Exception(string.Format("Can't create image from file '{0}'.", _fileName));
                }
                token.ThrowIfCancellationRequested();

                // Decoding moved the stream's position, so it is rewound before the loader
                // receives it; the memory stream is not disposed here and passes to the loader.
                memoryStream.Position = 0;
                var size = new global::System.Drawing.Size(image.Width, image.Height);
                IMapImageResourceLoader mapImageResourceLoader = _mapSystemFactory.CreateMapImageBufferLoader(memoryStream);
                // A fresh GUID string names each resource, so loading the same file twice gives
                // two distinct resources.
                return _mapSystemFactory.CreateMapImageResource(Guid.NewGuid().ToString(), _fileName, size.Width, size.Height, mapImageResourceLoader);
            }
            finally
            {
                if (image != null)
                {
                    image.Dispose();
                }
                if (stream != null)
                {
                    stream.Dispose();
                }
                // Runs on success, failure and cancellation alike, forcing a collection of every
                // generation after each load.
                GC.Collect(GC.MaxGeneration);
            }
        }

        private void checkImageSize(Stream fileStream)
        {     
            if (fileStream.Length == 0)
            {
                throw new ArgumentException(StringResources.MapImage_NewImageZeroSizeWarningFormatFormat(_fileName));
            }

            global::System.Drawing.Image image = loadImageFromFile(fileStream);
            if (isMapImageLargerThanAllowed(image))
            {
                throw new ArgumentException(StringResources.MapImage_NewImageBigSizeWarningFormat(_fileName, _mapImageMaxSizeInPixels));
            }
        }

        private global::System.Drawing.Image loadImageFromFile(Stream stream)
        {
            global::System.Drawing.Image image;
            try
            {
                // With validateImageData false, GDI+ reads only what it needs for the dimensions.
                // Data that is not an image raises ArgumentException, which is logged and replaced
                // below by a localized message.
                image = global::System.Drawing.Image.FromStream(stream, false, false);
                stream.Position = 0;
            }
            catch (ArgumentException argumentException)
            {
                Log.Error(argumentException, "Cannot load map image file.");
                throw new ArgumentException(StringResources.MapImage_FileIsNotImageFormat(_fileName));
            }
            return image;
        }

        private bool isMapImageLargerThanAllowed(global::System.Drawing.Image image)
        {
            // Example: with a limit of 4,000,000, a 2500 × 2000 image has 5,000,000 pixels and is
            // rejected, while 2000 × 2000 passes.
            return image.Height*image.Width > _mapImageMaxSizeInPixels;
        }
    }
}
