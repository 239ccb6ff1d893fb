using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Portability;
using Svg;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using BitmapWrapper = DRAREREX.Framework.UI.Component.BitmapWrapper;

namespace DRAREREX.Framework.UI.ThemeManagement
{
    /// <summary>Resource Manager</summary>
    public class ResourceManager : IResourceManager, IDisposable
    {
        /// <summary>
        /// Empty component prefix: base resources are stored under their bare name, and only
        /// non-empty prefixes are tracked in _componentResources.
        /// </summary>
        private const string BASE_COMPONENT_NAME = "";
        private const string SVG_ATTRIBUTE_OEM_UI_TUNING_FILL = "oem-ui-tuning-fill";
        private const string SVG_ATTRIBUTE_OEM_UI_TUNING_STROKE = "oem-ui-tuning-stroke";
        private const string COLORED_ATTRIBUTE_SUFFIX = "-colored";

        /// <summary>
        /// Used only by the Unix bounds workaround: rendering happens at twice the size and is then
        /// scaled down, so a 16x16 icon is drawn at 32x32.
        /// </summary>
        private const int UPSCALE_FACTOR = 2;

        private IDictionary<string, Resource> _resources = new Dictionary<string, Resource>();

        // Keep added gui stream resources with component group key
        private IDictionary<string, IList<string>> _componentResources = new Dictionary<string, IList<string>>();

        /// <summary>
        /// the decompressed resources
        /// </summary>
        private readonly IDictionary<string, object> _decompressedResources = new Dictionary<string, object>();

        /// <summary>
        /// Cached hit-test outlines keyed by resource name; each path is owned here and disposed on
        /// removal or Dispose.
        /// </summary>
        private readonly IDictionary<string, GraphicsPath> _decompressedResourceRegions = new Dictionary<string, GraphicsPath>();


        #region Constructor

        /// <summary>Initializes a new instance of the ResourceManager class.</summary>
        /// <param name="themeManager">The theme manager.</param>
        public ResourceManager(IThemeManager themeManager)
        {
            // Allow resource manager to register in theme manager as an observer
            themeManager.Apply(this);
        }

        #endregion
        /// <summary>Gets or sets the component data.</summary>
        /// <value>The component data.</value>
        public IDictionary<string, IList<string>> ComponentData
        {
            get { return _componentResources; }
            set { _componentResources = value; }
        }

        /// <summary>Gets or sets the data.</summary>
        /// <value>The data.</value>
        public IDictionary<string, Resource> Data
        {
            get { return _resources; }
            set { _resources = value; }
        }
        #region IDisposable Members
        /// <summary>Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources. Clears all cached resources</summary>
        public void Dispose()
        {
            foreach (Resource r in _resources.Values)
            {
                // Every stored stream is disposed, including streams passed in through AddStream,
                // so callers must not keep using them afterwards.
                r.Stream.Dispose();
            }

            // Holds bitmaps, SVG documents and any custom loader results; only the IDisposable
            // ones are released.
            _decompressedResources.Values
                                  .OfType<IDisposable>()
                                  .ForEach(d => d.Dispose());

            _decompressedResources.Clear();

            foreach (GraphicsPath gp in _decompressedResourceRegions.Values)
            {
                gp.Dispose();
            }

            _decompressedResourceRegions.Clear();
        }
        #endregion

        /// <summary>Gets or sets the cursors.</summary>
        /// <value>The cursors.</value>
        public ICustomCursors Cursors { get; set; }

        /// <summary>
        /// Gets the resource name.
        /// </summary>
        /// <typeparam name="T"><see cref="Enum"/> where T is a derived type of <see cref="Enum"/></typeparam>
        /// <param name="value">The value of enum identifying the skin.</param>
        /// <returns>enum name</returns>
        public string GetResourceName<T>(T value) where T : Enum
        {
            // Example: MyIcons.Close becomes "MyIcons.Close", and the SVG lookup then appends
            // ".svg".
            return string.Format("{0}.{1}", value.GetType().Name, value);
        }

        /// <summary>Adds the resource.</summary>
        /// <param name="name">The name.</param>
        /// <param name="resource">The resource.</param>
        /// <param name="isDecompressed">if set to <c>true</c> [is decompressed].</param>
        public string AddResource(string name, Bitmap resource, bool isDecompressed = true)
        {
            // This only logs and asserts; a null bitmap still goes on and would fail in Save, or
            // be cached as null.
            Guard.LogAndAssert(resource != null, "[ResourceManager]: Try to add empty resource");

            if (isDecompressed)
            {
                // Stored directly in the decompressed cache with no backing stream, so
                // GetResourceStream returns null for it and GetResourceSize reads the bitmap size.
                addDecompressedResource(BASE_COMPONENT_NAME, name, resource);
                return name;
            }

            addResourceAsStream(BASE_COMPONENT_NAME, name, resource);

            return name;
        }

        /// <summary>Adds the stream.</summary>
        /// <param name="name">The name.</param>
        /// <param name="stream">The stream.</param>
        public void AddStream(string name, Stream stream)
        {
            // A zero size is recorded because the stream is not decoded here; GetResourceSize
            // returns 0x0 for such entries.
            addStream(BASE_COMPONENT_NAME, name, stream, new Size(0, 0));
        }

        /// <summary>Adds the decompressed resources for the specific componentName.</summary>
        /// <param name="componentName">componentName.</param>
        /// <param name="name">Resourcename.</param>
        /// <param name="resource">The resource.</param>
        private void addDecompressedResource(string componentName, string name, Bitmap resource)
        {
            string resourceName = getResourceName(componentName, name);
            // Overwrites any earlier entry without disposing it.
            _decompressedResources[resourceName] = resource;
        }

        /// <summary>Adds the resource as stream.</summary>
        /// <param name="componentName">componentName.</param>
        /// <param name="name">The name.</param>
        /// <param name="resource">The resource.</param>
        private void addResourceAsStream(string componentName, string name, Bitmap resource)
        {
            // The stream is left positioned at its end; new Bitmap(stream) still decodes it, and
            // the stream stays open for the lifetime of the cache.
            var stream = new MemoryStream();
            resource.Save(stream, ImageFormat.Png);
            addStream(componentName, name, stream, resource.Size);
        }

        /// <summary>Adds the stream.</summary>
        /// <param name="componentName">componentName.</param>
        /// <param name="name">The name.</param>
        /// <param name="stream">The stream.</param>
        /// <param name="imageSize">Size of the image.</param>
        private void addStream(string componentName, string name, Stream stream, Size imageSize)
        {
            string resourceName = getResourceName(componentName, name);

            // Replacing an existing name disposes the old stream and drops anything already
            // decoded and cached under the same key.
            RemoveDecompressedResource(resourceName);

            Resource oldResource;
            if (_resources.TryGetValue(resourceName, out oldResource) && oldResource.Stream != stream)
            {
                oldResource.Stream?.Dispose();
            }

            _resources[resourceName] = new Resource(stream, imageSize);

            if (componentName != BASE_COMPONENT_NAME)
            {
                IList<string> resourcesList;

                if (!_componentResources.TryGetValue(componentName, out resourcesList))
                {
                    resourcesList = new List<string>();
                    _componentResources[componentName] = resourcesList;
                }

                // Names are appended without a duplicate check, so re-adding a name lists it
                // twice.
                resourcesList.Add(resourceName);
            }
        }

        /// <summary>Adds component gui images.</summary>
        /// <param name="componentName">componentName.</param>
        /// <param name="resources">The resources.</param>
        public void AddComponentImages(string componentName, IList<Bitmap> resources)
        {
            foreach (Bitmap bitmap in resources)
            {
                // A random GUID name makes every image unique; callers can find them only through
                // GetListOfComponentResources.
                addResourceAsStream(componentName, Guid.NewGuid().ToString(), bitmap);
            }
        }

        /// <summary>Removes the decompressed resource.</summary>
        /// <param name="name">The name.</param>
        public void RemoveDecompressedResource(string name)
        {
            object resource;

            if (_decompressedResources.TryGetValue(name, out resource))
            {
                // Removed before disposal so the cache never hands out a disposed object.
                _decompressedResources.Remove(name);

                var disposableResource = resource as IDisposable;
                disposableResource?.Dispose();
            }

            GraphicsPath gp;

            if (_decompressedResourceRegions.TryGetValue(name, out gp))
            {
                _decompressedResourceRegions.Remove(name);
                gp.Dispose();
            }
        }

        #region Resource retrieving


        /// <summary>Gets the resource.</summary>
        /// <param name="name">The name.</param>
        /// <returns>Bitmap resource</returns>
        public Bitmap GetResource(string name)
        {
            return GetResource(BASE_COMPONENT_NAME, name);
        }

        /// <summary>
        /// Gets the Bitmap resource and calculates the Region.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="region">Region with transparent pixels</param>
        /// <returns>Bitmap resource</returns>
        public Bitmap GetResource(string name, out Region region)
        {
            if (name == null)
            {
                region = null;
                return null;
            }

            string resourceName = getResourceName(BASE_COMPONENT_NAME, name);

            Bitmap decompressedImage = getResourceImage(resourceName);

            GraphicsPath gp;

            // if not found, we calculate and store it
            if (!_decompressedResourceRegions.TryGetValue(resourceName, out gp) && decompressedImage != null)
            {
                gp = BitmapRegionHelper.CalculateControlGraphicsPath(decompressedImage);
                _decompressedResourceRegions[resourceName] = gp;
            }

            // A new Region is made on each call because Region is disposable and owned by the
            // caller, while the cached path stays here.
            region = (gp != null) ? new Region(gp) : null;
            return decompressedImage;
        }

        /// <summary>Gets the resource.</summary>
        /// <param name="componentName">ComponentName.</param>
        /// <param name="name">The name.</param>
        /// <returns>Bitmap resource</returns>
        public Bitmap GetResource(string componentName, string name)
        {
            return name == null ? null : getResourceImage(getResourceName(componentName, name));
        }

        /// <summary>Gets a vector image resource in vector format from the svg resource.</summary>
        /// <param name="rasterWidth">the raster resulted width</param>
        /// <param name="rasterHeight">the raster result height</param>
        /// <param name="tuningColor">the color with wich to tune every element declared in svg template with 'oem-ui-tuning-fill' or 'oem-ui-tuning-stroke' notation</param>
        /// <param name="additionalColor">the color with wich to colour every element declared in svg template with 'oem-ui-tuning-fill-colored' or 'oem-ui-tuning-stroke-colored' notation</param>
        /// <param name="fixSvgRenderByBounds">Creating bitmap with SVG resource can lead to resource render offset in the end-client bitmap when using <see cref="Graphics.DrawImage"/> if Bounds are specified in the SVG resource</param>
        /// <param name="resources">The list of related image names.</param>
        /// <returns>a bitmap image (DRAREREX.FrameWork.UI.Contracts.IBitmapWrapper)</returns>
        public IBitmapWrapper GetSvgResource(int rasterWidth, int rasterHeight, Color? tuningColor, Color? additionalColor, bool fixSvgRenderByBounds, params Enum[] resources)
        {
            return getSvgResource(rasterWidth, rasterHeight, tuningColor, additionalColor, fixSvgRenderByBounds, resources);
        }

        public IBitmapWrapper GetSvgResource(int rasterWidth, int rasterHeight, string resource, Color? tuningColor, Color? additionalColor = null, bool fixSvgRenderByBounds = false)
        {
            return getSvgResource(rasterWidth, rasterHeight, tuningColor, additionalColor, resource, fixSvgRenderByBounds);
        }

        public IBitmapWrapper GetSvgResource(Size rasterSize, string resource, Color? tuningColor, Color? additionalColor = null, bool fixSvgRenderByBounds = false)
        {
            return GetSvgResource(rasterSize.Width, rasterSize.Height, resource, tuningColor, additionalColor, fixSvgRenderByBounds);
        }

        private IBitmapWrapper getSvgResource(int rasterWidth, int rasterHeight, Color? tuningColor, Color? additionalColor, string name, bool fixSvgRenderByBounds)
        {
            // The key includes size and both colours, so each combination is rendered and cached
            // separately; a null colour formats as empty, as in "x[w16,h16][tc:][ac:]".
            string key = generateKey(name, rasterWidth, rasterHeight, tuningColor, additionalColor);

            // Try to get rendered? svg resource
            object resource;
            if (_decompressedResources.TryGetValue(key, out resource))
            {
                // A non-Bitmap entry under the same key is ignored and the image is rendered
                // again.
                if (resource is Bitmap bitmap)
                {
                    // The wrapper shares the cached bitmap, so disposing it through the wrapper
                    // would break later cache hits.
                    return new BitmapWrapper(key, bitmap, true);
                }
            }

            // If failed will create and store it
            var svgDoc = createSvgDocument(name, tuningColor, additionalColor);

            return renderSvgToBitmap(svgDoc, rasterWidth, rasterHeight, key, fixSvgRenderByBounds);
        }

        private IBitmapWrapper getSvgResource(int rasterWidth, int rasterHeight, Color? tuningColor, Color? additionalColor, bool fixSvgRenderByBounds, params Enum[] resources)
        {
            // Example: Icons.A and Icons.B give "Icons.A_Icons.B", so the order of the resources
            // changes the cache key.
            string svgResourceKeys = resources.Select(r => GetResourceName(r) ?? string.Empty).JoinToString("_");
            string key = generateKey(svgResourceKeys, rasterWidth, rasterHeight, tuningColor, additionalColor);

            // Try to get rendered? svg resource
            object resource;
            if (_decompressedResources.TryGetValue(key, out resource))
            {
                if (resource is Bitmap bitmap)
                {
                    return new BitmapWrapper(key, bitmap, true);
                }
            }

            // If failed will create and store it
            SvgDocument root = null;
            // The first document that loads becomes the root and later ones are nested inside it
            // as children, so the layers are drawn using the first document's size and viewbox;
            // resources whose SVG is missing are skipped.
            resources.ForEach(
                r =>
                {
                    var tempSvg = createSvgDocument(GetResourceName(r), tuningColor, additionalColor);
                    if (tempSvg != null)
                    {
                        if (root == null)
                            root = tempSvg;
                        else
                            root.Children.Add(tempSvg);
                    }
                });

            return renderSvgToBitmap(root, rasterWidth, rasterHeight, key, fixSvgRenderByBounds);
        }

        private IBitmapWrapper renderSvgToBitmap(SvgDocument svg, int rasterWidth, int rasterHeight, string key, bool fixSvgRenderByBounds)
        {
            // Returned uncached when no SVG could be loaded, so each request retries the load.
            IBitmapWrapper resultBitmap = BitmapWrapper.Empty;

            if (svg == null)
                return resultBitmap;

            // MONO Creation issue
            // https://github.com/vvvv/svg/issues/419
            if (fixSvgRenderByBounds && PortabilityUtils.IsRunUnderUnix)
            {
                int initialWidth = rasterWidth;
                int initialHeight = rasterHeight;

                int upscaledWidth = initialWidth * UPSCALE_FACTOR;
                int upscaledHeight = initialHeight * UPSCALE_FACTOR;

                // The workaround renders at double size through a scale transform and then
                // downsamples, instead of letting the library size the output under Unix.
                using (var extendedBitmap = new Bitmap(upscaledWidth, upscaledHeight))
                {
                    using (Graphics g = Graphics.FromImage(extendedBitmap))
                    {
                        // Scale maps the document's declared size onto the enlarged canvas; for
                        // example, a 24-unit SVG drawn at 64 px gets a scale of 64/24.
                        float updateLogicalScaleFactorWidth = upscaledWidth / (float)svg.Width;
                        float updateLogicalScaleFactorHeight = upscaledHeight / (float)svg.Height;
                        g.ScaleTransform(updateLogicalScaleFactorWidth, updateLogicalScaleFactorHeight);

                        svg.Draw(g);

                        // resize extended bitmap to initial size
                        var initialSizeBitmap = new Bitmap(initialWidth, initialHeight);
                        using (Graphics g2 = Graphics.FromImage(initialSizeBitmap))
                        {
                            g2.DrawImage(extendedBitmap, 0, 0, initialWidth, initialHeight);
                            resultBitmap = new BitmapWrapper(key, initialSizeBitmap, true);
                        }
                    }
                }
            }
            else
            {
                resultBitmap = new BitmapWrapper(key, svg.Draw(rasterWidth, rasterHeight), true);
            }

            // storing it to resource cache
            _decompressedResources[key] = resultBitmap.Bitmap;

            return resultBitmap;
        }

        /// <summary>
        /// This method generate a specific key for resource caching
        /// </summary>
        /// <param name="name">base name from API</param>
        /// <param name="rasterWidth">tuning parameter for resource generation</param>
        /// <param name="rasterHeight">tuning parameter for resource generation</param>
        /// <param name="tuningColor">color for resource tuning</param>
        /// <param name="additionalColor">color</param>
        /// <returns></returns>
        private string generateKey(string name, int rasterWidth, int rasterHeight, Color? tuningColor, Color? additionalColor)
        {
            return $"{name}[w{rasterWidth},h{rasterHeight}][tc:{tuningColor}][ac:{additionalColor}]";
        }

        /// <summary>
        /// This method create a svg document from resource files
        /// </summary>
        /// <param name="name"></param>
        /// <param name="tuningColor"></param>
        /// <param name="additionalColor"></param>
        /// <returns></returns>
        private SvgDocument createSvgDocument(string name, Color? tuningColor, Color? additionalColor)
        {
            // Cached as the raw loaded document under "name.svg"; it is never recoloured directly,
            // which keeps later colour variants from interfering.
            if (GetCustomResource(name + ".svg", SvgDocument.Open<SvgDocument>) is SvgDocument loadedSvg)
            {
                // The deep copy is recoloured, so the cached template keeps its original colours.
                var svg = (SvgDocument)loadedSvg.DeepCopy<SvgDocument>();
                var tuningColourServer = tuningColor.HasValue ? new SvgColourServer(tuningColor.Value) : null;
                var additionalColourServer = additionalColor.HasValue ? new SvgColourServer(additionalColor.Value) : null;
                setFillColor(svg, tuningColourServer, additionalColourServer);
                return svg;
            }
            return null;
        }

        private void setFillColor(SvgElement root, SvgColourServer tuningColor, SvgColourServer additionalColor)
        {
            // Every element in the tree is visited. The "-colored" markers are checked after the
            // tuning ones, so if an element carries both, the additional colour wins.
            root.Traverse(next => next.Children)
                .ForEach(
                    element =>
                    {
                        // A null colour leaves the SVG's own fill or stroke untouched.
                        if (tuningColor != null)
                        {
                            if (element.CustomAttributes.ContainsKey(SVG_ATTRIBUTE_OEM_UI_TUNING_FILL))
                            {
                                element.Fill = tuningColor;
                            }

                            if (element.CustomAttributes.ContainsKey(SVG_ATTRIBUTE_OEM_UI_TUNING_STROKE))
                            {
                                element.Stroke = tuningColor;
                            }
                        }

                        if (additionalColor != null)
                        {
                            if (element.CustomAttributes.ContainsKey(SVG_ATTRIBUTE_OEM_UI_TUNING_FILL + COLORED_ATTRIBUTE_SUFFIX))
                            {
                                element.Fill = additionalColor;
                            }

                            if (element.CustomAttributes.ContainsKey(SVG_ATTRIBUTE_OEM_UI_TUNING_STROKE + COLORED_ATTRIBUTE_SUFFIX))
                            {
                                element.Stroke = additionalColor;
                            }
                        }
                    });
        }

        /// <summary>
        /// Loads the compressed resource (and decompresses it if neccessary).
        /// </summary>
        /// <param name="resourceName">Name of the resource.</param>
        /// <returns>Decompressed resource or <c>null</c> if resource not found</returns>
        private Bitmap getResourceImage(string resourceName)
        {
            if (String.IsNullOrEmpty(resourceName))
            {
                return null;
            }

            // Retrieves decompressed resource if requested name is present in cache
            object resource;
            // A cached non-Bitmap under the same name, such as a loaded SVG, falls through to
            // decoding the stream again, which then overwrites that entry.
            if (_decompressedResources.TryGetValue(resourceName, out resource))
            {
                var decompressedResource = resource as Bitmap;
                if (decompressedResource != null)
                {
                    return decompressedResource;
                }
            }

            Stream resourceStream = GetResourceStream(resourceName);
            if (resourceStream == null) return null;

            // The Bitmap is built from the shared stored stream, which must stay open as long as
            // the bitmap is in use.
            var resourceBitmap = new Bitmap(resourceStream);
            _decompressedResources[resourceName] = resourceBitmap;
            return resourceBitmap;
        }

        #endregion

        /// <summary>Loads the custom resource.</summary>
        /// <param name="name">The name.</param>
        /// <param name="loader">The loader.</param>
        /// <returns>object</returns>
        public object GetCustomResource(string name, Func<Stream, object> loader)
        {
            if (String.IsNullOrEmpty(name))
            {
                return null;
            }

            // Retrieves decompressed resource if requested name is present in cache...
            object decompressedResource;
            // Whatever is cached under the name is returned, whatever its type, so the caller's
            // loader type is not checked on a hit.
            if (_decompressedResources.TryGetValue(name, out decompressedResource))
            {
                return decompressedResource;
            }

            Stream resourceStream = GetResourceStream(name);
            if (resourceStream != null)
            {
                // A null loader result is not cached, so a failed load is tried again on the next
                // call.
                object resource = loader(resourceStream);

                if (resource != null)
                {
                    // Caches the newly loaded resource
                    _decompressedResources[name] = resource;
                    return resource;
                }
            }

            return null;
        }

        /// <summary>Gets the resource stream.</summary>
        /// <param name="name">The name.</param>
        /// <returns>Stream</returns>
        public Stream GetResourceStream(string name)
        {
            Resource r;

            if (String.IsNullOrEmpty(name) || !_resources.TryGetValue(name, out r))
            {
                return null;
            }

            return r.Stream;
        }

        /// <summary>Gets the name of the resource.</summary>
        /// <param name="componentName">Name of the component.</param>
        /// <param name="name">The name.</param>
        /// <returns>string</returns>
        private static string getResourceName(string componentName, string name)
        {
            // Plain concatenation with no separator, so "ab"+"c" and "a"+"bc" map to the same key.
            return componentName + name;
        }

        /// <summary>Gets the list of component resources taking component names.</summary>
        /// <param name="componentName">Name of the component.</param>
        /// <returns>List of resources</returns>
        public IEnumerable<string> GetListOfComponentResources(string componentName)
        {
            IList<string> componentResources;

            if (!_componentResources.TryGetValue(componentName, out componentResources))
            {
                return Enumerable.Empty<string>();
            }

            // Returns the live list rather than a copy, so later additions show through.
            return componentResources;
        }

        /// <summary>Gets the list of resources names.</summary>
        /// <returns>List of names</returns>
        public IEnumerable<string> GetListOfResourcesNames()
        {
            return Data.Keys;
        }

        /// <summary>Gets the size of the resource of the initializing image.</summary>
        /// <param name="name">The name.</param>
        /// <returns>Size of resorce</returns>
        public Size GetResourceSize(string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                return Size.Empty;
            }

            // Search at _resource list
            Resource resource;
            if (_resources.TryGetValue(name, out resource))
                return resource.Size;

            // Search at _decompressedResources list

            object loaderResource;
            if (_decompressedResources.TryGetValue(name, out loaderResource))
            {
                var decompressedImage = loaderResource as Bitmap;
                if (decompressedImage != null)
                {
                    return decompressedImage.Size;
                }
            }

            // if not in any, fallback to empty size.
            return Size.Empty;
        }

        /// <summary>
        /// Check existence of resource by name.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool ContainResource(string name)
        {
            return !string.IsNullOrEmpty(name) &&
                   (_resources.ContainsKey(name) || _decompressedResources.ContainsKey(name));
        }
    }
}
