using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.CustomUIA;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.Utility.Dependency;

namespace DRAREREX.Framework.UI.GraphicControls.ImageBox
{
    /// <summary>
    /// Control for showing <see cref="Image"/> element with defined texture.
    /// <vendor-support>
    /// The control uses texture wrapper (<see cref="ResourceManager"/>) to calculate original size of the given image texture. If the original image defined by <see cref="Image"/> is rotated, for example, to 90 degrees, but the control must have the height greater than the width,
    /// the original size of the texture cannot be calculated correctly.
    /// </vendor-support>
    /// </summary>
    public class ImageBox : Widget.Widget, IImageBox
    {
        /// <summary>
        /// Resource key, not an image; null means the control falls back to Texture.
        /// </summary>
        private string _image;
        private ImageLayoutType _imageLayout = ImageLayoutType.Center;
        private readonly IImageBoxRenderer _renderer;
        /// <summary>
        /// True only when LoadImage registered a bitmap under the current key; only then is the
        /// decompressed resource removed when the image is replaced or the control is disposed.
        /// </summary>
        private bool _isImageOwner;

        /// <summary>
        /// Creates a new instance of the <see cref="ImageBox"/> class.
        /// </summary>
        /// <param name="renderer">Control renderer</param>
        /// <param name="layerFactory">Layer factory</param>
        [GraphicControlConstructor("{BB93D329-2A21-4EC6-9941-92AA42376BA2}")]
        public ImageBox([NotNull][GraphicControlDependency] IImageBoxRenderer renderer, [NotNull] IGraphicControlLayerFactory layerFactory)
            : this(string.Empty, renderer, layerFactory)
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="ImageBox"/> class.
        /// </summary>
        /// <param name="skinId">The identifier of the control skin</param>
        /// <param name="renderer">Control renderer</param>
        /// <param name="layerFactory">Layer factory</param>
        [GraphicControlConstructor]
        public ImageBox([NotNull][GraphicControlResource] string skinId, [NotNull][GraphicControlDependency] IImageBoxRenderer renderer, [NotNull] IGraphicControlLayerFactory layerFactory)
            : base(skinId, renderer, layerFactory)
        {
            _renderer = renderer.ArgumentNotNull(nameof(renderer));
            Alpha = 255;
            _image = null;
            IsFocusable = false;
            AutoSize = false;
            Fit = true;
        }

        /// <summary>
        /// Specifies the resulting alpha of the currently visible image.
        /// </summary>
        public byte Alpha { get; set; }

        /// <summary>
        /// Specifies the method of rendering the image in the control.
        /// </summary>
        public ImageLayoutType ImageLayout
        {
            get => _imageLayout;
            set
            {
                if (_imageLayout != value)
                {
                    _imageLayout = value;
                    // Owned cache entries are dropped because the cached image was built for the
                    // previous layout.
                    removeImageCacheIfOwner();
                    _renderer.InvalidateImageCache();
                }
            }
        }

        /// <summary>
        /// If <see langword="true"/> the control rendered image should fit. If <see langword="false"/> the control rendered image should not be resized. This property is not used if <see cref="ImageLayout"/> = <see cref="ImageLayoutType.Stretch"/>
        /// </summary>
        public bool Fit { get; set; }

        /// <summary>
        /// This the key of the currently visible image. The identifier must be used to uniquely identify the image using <see cref="ResourceManager"/>.
        /// </summary>
        public string Image
        {
            get => _image;
            set
            {
                if (_image != value)
                {
                    // An owned image is released under its own key before the key changes; the
                    // flag is cleared there, so the key set here is not owned.
                    removeImageCacheIfOwner();
                    _image = value;
                    _renderer.InvalidateImageCache();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Sets the requested bitmap as the current one. If the first argument is <code>null</code>, the object will try to resolve
        /// the bitmap with the given key, otherwise, will register the passed bitmap with the same key to prevent garbage collecting the object by
        /// the <see cref="ResourceManager"/>.
        /// </summary>
        /// <param name="bmp">The requested bitmap to register in the <see cref="ResourceManager"/>, if <see langword="null"/>, we resolve the bitmap with the given key,</param>
        /// <param name="imageKey">The key to the image currently displayed by the widget. The key must be uniq for each bitmap, otherwise we will resolve the first entry of the bitmap with
        /// the matching key</param>
        public void LoadImage(Bitmap bmp, string imageKey)
        {
            // Releases the current image even if this control did not register it, before the key
            // changes.
            removeImageCache();
            // A bitmap is registered only with a non-empty key; with a null bitmap the key must
            // already resolve in the resource manager.
            if (bmp != null && !string.IsNullOrEmpty(imageKey))
            {
                ResourceManager.AddResource(imageKey, bmp, true);
            }
            Image = imageKey;
            // Ownership is claimed for any non-null key, including one whose bitmap was registered
            // elsewhere.
            _isImageOwner = Image != null;
        }

        public ITexture Texture 
        { 
            get => _renderer.Texture; 
            protected set 
            { 
                _renderer.Texture = value; 
                Invalidate(); 
            } 
        }

        public Size ImageSize
        {
            get
            {
                // A named image takes priority over the texture; with neither set the size is
                // Size.Empty.
                if (Image != null) { return ResourceManager.GetResourceSize(Image); }

                return Texture?.OriginalImageSize ?? Size.Empty;
            }
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        protected override Size GetPreferredSize(Size proposedSize)
        {
            // Auto-size applies only to named images; a texture-only control uses the base
            // preferred size.
            if (AutoSize && Image != null)
            {
                return ResourceManager.GetResourceSize(Image);
            }

            return base.GetPreferredSize(proposedSize);
        }
        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
        {
            base.OnDraw(graphics, selector);
            _renderer.Draw(this);
        }

        public override void Dispose()
        {
            // Done before the renderer is disposed because removing the cache calls into the
            // renderer.
            removeImageCacheIfOwner();
            _renderer.Dispose();
            base.Dispose();
        }

        private void removeImageCacheIfOwner()
        {
            if (_isImageOwner)
            {
                removeImageCache();
            }
        }

        private void removeImageCache()
        {
            // Empty or null keys are skipped, and ownership is left unchanged in that case.
            if (!string.IsNullOrEmpty(Image))
            {
                ResourceManager.RemoveDecompressedResource(Image);
                _renderer.RemoveImageCache(this);
                _isImageOwner = false;
            }
        }

        protected override FragmentProvider UIAProviderFabric()
        {
            return new GraphicControl_UIAProvider(this);
        }

        public override HelpText HelpText
        {
            get
            {
                HelpText _helpText = base.HelpText;
                _helpText.AddValue("Image", Image);
                _helpText.AddValue("Alpha", Alpha);
                return _helpText;
            }
        }

        public override string UIAName
        {
            get => Image;
            
        }
    }
}
