using System;
using System.Drawing;
using System.IO;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.ThemeManagement
{
    /// <summary>
    /// Named image, stream and SVG resources; it is disposable.
    /// </summary>
    public interface IResourceManager : IDisposable
    {
        /// <summary>
        /// Gets the resource name for an enum value, the key form used by the params Enum[]
        /// overload of GetSvgResource.
        /// </summary>
        string GetResourceName<T>(T value) where T : Enum;
        ICustomCursors Cursors { get; }

        /// <summary>
        /// Добавляет ресурс.
        /// Если ресурс с таким именем уже существует, то существующий ресурс замещается.
        /// Если ресурс с таким именем замещается либо сам по себе удаляется, то Dispose вызывается на всех
        /// классах, их использующих (Bitmap, к примеру).
        /// </summary>
        /// <param name="name">имя ресурса</param>
        /// <param name="resource">ресурс (картинка)</param>
        /// <param name="isDecompressed">если true, то gzip-архив будет разархивирован.</param>
        string AddResource(string name, Bitmap resource, bool isDecompressed = true);

        /// <summary>
        /// Добавляет stream-ресурс (поток данных).
        /// Если ресурс с таким именем уже существует, то существующий ресурс замещается.
        /// Если ресурс с таким именем замещается либо сам по себе удаляется, то Dispose вызывается на всех
        /// классах, их использующих (Bitmap, к примеру).
        /// </summary>
        void AddStream(string name, Stream stream);

        /// <summary>
        /// Removes the decompressed copy of the named resource.
        /// </summary>
        void RemoveDecompressedResource(string name);

        Bitmap GetResource(string name);
        /// <summary>
        /// Also returns a Region for the bitmap through the out parameter.
        /// </summary>
        Bitmap GetResource(string name, out Region region);
        /// <summary>
        /// Looks the name up within a component; GetListOfComponentResources lists the names a
        /// component has.
        /// </summary>
        Bitmap GetResource(string componentName, string name);

        /// <summary>
        /// Отдает картинки, сгенерированные из svg-ресурса.
        /// </summary>
        IBitmapWrapper GetSvgResource(
            int rasterWidth, 
            int rasterHeight, 
            Color? tuningColor, 
            Color? additionalColor, 
            bool fixSvgRenderByBounds, 
            params Enum[] resources);
        /// <summary>
        /// A null tuningColor or additionalColor means that color is not supplied.
        /// </summary>
        IBitmapWrapper GetSvgResource(int rasterWidth, int rasterHeight, string resource, Color? tuningColor,
            Color? additionalColor = null, bool fixSvgRenderByBounds = false);

        IBitmapWrapper GetSvgResource(Size rasterSize, string resource, Color? tuningColor,
            Color? additionalColor = null, bool fixSvgRenderByBounds = false);

        /// <summary>
        /// The loader turns the resource stream into an object of the caller's choice.
        /// </summary>
        object GetCustomResource(string name, Func<Stream, object> loader);

        IEnumerable<string> GetListOfComponentResources(string name);

        IEnumerable<string> GetListOfResourcesNames();

        Stream GetResourceStream(string name);

        Size GetResourceSize(string name);

        /// <summary>
        /// Lets callers test for a name before calling GetResource.
        /// </summary>
        bool ContainResource(string name);
    }
}
