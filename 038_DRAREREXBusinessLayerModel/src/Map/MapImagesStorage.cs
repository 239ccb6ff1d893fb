/*
 * Disk cache of map raster images, kept as BMP files in a MapImagesStorage folder under the system
 * temp path. Each map resource corresponds to one file named from its map id and a SHA-256 hash of
 * its source file name, and that name is used to save, to load and to decide which files to keep.
 * SaveImage writes an image, TryLoadImage reads it back through TileImageFactory, and
 * CleanObsoleteImages deletes files that match no listed resource. Each public method catches and
 * logs its exceptions instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils.Logging;
using GMap.NET;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.BusinessLayer.Model.Map
{
    public static class MapImagesStorage
    {
        private const string IMAGES_CACHE_FOLDER_NAME = "MapImagesStorage";

        /// <summary>
        /// A logger tagged with the folder name is built on each access.
        /// </summary>
        private static ILogger Log => Framework.BaseUtils.Logging.Log.WithContext(IMAGES_CACHE_FOLDER_NAME);
        /// <summary> Попытка загрузить из сохранённых растров для карты. </summary>
        /// <returns> Вернёт true, если растр был в хранилище и он был загружен успешно. </returns>
        public static bool TryLoadImage(IMapImageResource mapResource, out ITileImage image)
        {
            try
            {
                // создание пути 
                var tempFolder = getTempDirectoryPath();
                var filename = Path.Combine(tempFolder, getMapImageFilename(mapResource));

                // A missing folder or file is an ordinary miss: it is logged at debug level and
                // reported as false with a null image.
                if (!Directory.Exists(tempFolder) || !File.Exists(filename))
                {
                    Log.Debug("Image not found in storage: " + filename);
                    image = null;
                    return false;
                }

                // The stream is closed when the using block ends, right after the factory has read
                // it.
                using (global::System.IO.FileStream fileStream = new global::System.IO.FileStream(filename, global::System.IO.FileMode.Open, global::System.IO.FileAccess.Read))
                {
                    image = (ITileImage)TileImageFactory.Instance.FromStream(fileStream, ImageType.Bitmap);
                    Log.Debug("Loaded image from storage: " + filename);
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a failed cast to ITileImage, is reported as a miss rather
                // than thrown.
                image = null;
                Log.Error(ex, "Error checking for existing tile image with key: " + mapResource?.MapId);
            }

            return false;
        }

        /// <summary> Очищает данные от неактульных растров. </summary>
        public static void CleanObsoleteImages(IEnumerable<IMapImageResource> existingMapResources)
        {
            try
            {
                var tempFolder = getTempDirectoryPath();
                if (!Directory.Exists(tempFolder)) return;

                var prefixes = Directory.GetFiles(tempFolder);
                var imagesNames = existingMapResources.Select(getMapImageFilename).ToList();

                // A file is kept when its full path ends with any expected name, so an empty
                // resource list deletes every file in the folder.
                foreach (var prefix in prefixes.Where(p => !imagesNames.Any(p.EndsWith)))
                {
                    try
                    {
                        // A failed deletion is only logged as a warning, and the loop goes on with
                        // the remaining files.
                        File.Delete(prefix);
                        Log.Debug("Deleted old tile image: " + prefix);
                    }
                    catch (Exception ex)
                    {
                        Log.Warn(ex, "Failed to delete old tile image: " + prefix);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error during cleanup of old tile images");
            }
        }

        /// <summary> Сохранение растра в BMP во временную папку. </summary>
        public static void SaveImage(IMapImageResource mapResource, ITileImage tileImage)
        {
            try
            {
                var tempFolder = getTempDirectoryPath();
                var mapPath = Path.Combine(tempFolder, getMapImageFilename(mapResource));

                // Nothing is written when the image is null, and the folder is created only when
                // there is something to save.
                if (tileImage.Image != null)
                {
                    if (!Directory.Exists(tempFolder))
                    {
                        Directory.CreateDirectory(tempFolder);
                    }

                    tileImage.Image.Save(mapPath, ImageFormat.Bmp);
                    Log.Debug("Saved tile bitmap to temporary folder: " + mapPath);
                }
                else
                {
                    Log.Warn($"Cannot save tile image - both Data and Image are null for key: {mapResource.MapId}");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Failed to save tile image to temporary folder for key: {mapResource.MapId}");
            }
        }

        static string getTempDirectoryPath()
        {
            return Path.Combine(Path.GetTempPath(), IMAGES_CACHE_FOLDER_NAME);
        }

        static string getMapImageFilename(IMapImageResource mapImage)
        {
            // Only the file name part is hashed, so the same file name in two different folders
            // yields the same cache name.
            var filename = Path.GetFileName(mapImage.SourceFileName);
            // For example, map id 42 with source file maps/plan.png gives 42_ followed by the hash
            // of plan.png, then .bmp.
            return $"{mapImage.MapId}_{getTextHash(filename)}.bmp";
        }

        static string getTextHash(string text)
        {
            using (var sha256 = SHA256.Create())
            {
                var bytes = Encoding.UTF8.GetBytes(text);
                // The 32 hash bytes become 64 lowercase hex characters once the dashes from
                // BitConverter are removed.
                return BitConverter.ToString(sha256.ComputeHash(bytes))
                    .Replace("-", "").ToLower();
            }
        }
    }
}
