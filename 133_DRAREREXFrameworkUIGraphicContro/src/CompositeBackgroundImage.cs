/*
 * Describes a background built from up to nine named image slices laid out in a three-by-three
 * grid, and works out the rectangle each slice should fill at the current size. The constructors
 * and deserialization all go through initialize, which stores the resize direction, the
 * tile-or-stretch layout and a CompositeImageContainer holding the nine names. Size limits are
 * computed lazily from the pixel sizes that the resource manager reports for the corner and edge
 * images. The first read of Size, MinimumSize or MaximumSize triggers that calculation and sets
 * Size to the minimum. GetImageRect then places each slice against its neighbours' natural sizes
 * and the stored size.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.GraphicControls
{
    /// <summary>
    /// Serialization writes only the resize direction, the layout and the image names; the size and
    /// its limits are not stored and are recomputed lazily after deserialization.
    /// </summary>
    [Serializable]
    public class CompositeBackgroundImage : ISerializable, IDeserializationCallback, ICompositeBackgroundImage
    {
        #region Serialization

        /// <summary>
        /// Entry keys shared by GetObjectData and OnDeserialization; both must use the same names
        /// for stored data to read back.
        /// </summary>
        private const string ENTRY_RESIZE_DIRECTION = "ResizeDirection";
        private const string ENTRY_IMAGE_LAYOUT = "ImageLayout";
        private const string ENTRY_IMAGES = "Images";

        /// <summary>
        /// Holds the nine slice names and is replaced as a whole by initialize; it is also the only
        /// state used by Equals and GetHashCode.
        /// </summary>
        private CompositeImageContainer _imageContainer;
        private ResizeDirection _resizeDirection;
        /// <summary>
        /// Size.Empty here means no size has been established yet, and the Size getter treats it as
        /// the cue to compute the limits.
        /// </summary>
        private Size _size = Size.Empty;
        /// <summary>
        /// Null until calculateSizeConstraints runs; the MinimumSize and MaximumSize getters use
        /// null as the not-yet-computed marker.
        /// </summary>
        private Size? _maximumSize;
        private Size? _minimumSize;
        /// <summary>
        /// Raised whenever Size takes a new value, and cleared only by initialize or through the
        /// public setter.
        /// </summary>
        private bool _isDirty;
        private ImageLayoutType _imageLayout = ImageLayoutType.Stretch;
        /// <summary>
        /// Held between the serialization constructor and OnDeserialization, which reads it and
        /// then sets it to null so that a second callback does nothing.
        /// </summary>
        private SerializationInfo _serializationInfo;

        /// <summary>
        /// Three-slice form. For Horizontal and None, the images fill the top row as left, center
        /// and right. For Vertical, they fill the left column as top, middle and bottom, which is
        /// the column calculateSizeConstraints measures for a Vertical width. Both is rejected with
        /// ArgumentException.
        /// </summary>
        public CompositeBackgroundImage(
            ResizeDirection resizeDirection,
            bool isImageTiled,
            string leftOrTopSide,
            string middle,
            string rightOrBottomSide)
        {
            switch (resizeDirection)
            {
                case ResizeDirection.Both:
                    throw new ArgumentException("Invalid value of resize direction. It should be either Horizontal or Vertical, not Both.",
                        nameof(resizeDirection));
                case ResizeDirection.Horizontal:
                    initialize(resizeDirection, isImageTiled,
                        leftOrTopSide, middle, rightOrBottomSide,
                        null, null, null,
                        null, null, null);
                    break;
                case ResizeDirection.Vertical:
                    initialize(resizeDirection, isImageTiled,
                        leftOrTopSide, null, null,
                        middle, null, null,
                        rightOrBottomSide, null, null);
                    break;
                case ResizeDirection.None:
                    initialize(resizeDirection, isImageTiled,
                        leftOrTopSide, middle, rightOrBottomSide,
                        null, null, null,
                        null, null, null);
                    break;
            }

        }

        /// <summary>
        /// Full nine-slice form. Any slot may be null, which GetImageAt reports as absent and the
        /// layout code treats as zero size.
        /// </summary>
        public CompositeBackgroundImage(
            ResizeDirection resizeDirection,
            bool isImageTiled,
            string topLeft, string topCenter, string topRight,
            string middleLeft, string middleCenter, string middleRight,
            string bottomLeft, string bottomCenter, string bottomRight)
        {
            initialize(resizeDirection, isImageTiled,
                    topLeft, topCenter, topRight,
                    middleLeft, middleCenter, middleRight,
                    bottomLeft, bottomCenter, bottomRight);
        }

        /// <summary>
        /// Only stores the serialization data. The fields are filled in OnDeserialization after the
        /// object graph has been deserialized, so the object has no image container until that
        /// callback runs.
        /// </summary>
        protected CompositeBackgroundImage(SerializationInfo info, StreamingContext context)
        {
            _serializationInfo = info;
        }

        #endregion

        #region Public Properties

        public Size Size
        {
            get
            {
                // The first read computes the limits, which assigns the minimum through the
                // setter. If the minimum is 0x0, the field stays empty and the calculation repeats
                // on every read.
                if (_size == Size.Empty)
                {
                    calculateSizeConstraints();
                }

                return _size;
            }
            set
            {
                // Each dimension is passed through MathHelper.FitToInterval with that axis's
                // limits. Reading MinimumSize or MaximumSize here may itself run
                // calculateSizeConstraints first.
                if (_size.Equals(value) == false)
                {
                    int width = MathHelper.FitToInterval(value.Width, MinimumSize.Width, MaximumSize.Width);
                    int height = MathHelper.FitToInterval(value.Height, MinimumSize.Height, MaximumSize.Height);
                    Size newSize = new Size(width, height);
                    // Compares again after fitting, so a request that lands back on the current
                    // size leaves IsDirty untouched.
                    if (newSize.Equals(_size) == false)
                    {
                        IsDirty = true;
                        _size = newSize;
                    }
                }
            }
        }

        public Size MinimumSize
        {
            get
            {
                if (_minimumSize == null)
                {
                    calculateSizeConstraints();
                }

                // calculateSizeConstraints always assigns both limits, so a value is present here.
                return _minimumSize!.Value;
            }
        }

        public Size MaximumSize
        {
            get
            {
                if (_maximumSize == null)
                {
                    calculateSizeConstraints();
                }

                return _maximumSize!.Value;
            }
        }


        public ResizeDirection ResizeDirection
        {
            get => _resizeDirection;
        }

        public bool IsDirty
        {
            get => _isDirty;
            set => _isDirty = value;
        }

        public ImageLayoutType ImageLayout
        {
            get => _imageLayout;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A null name counts as an empty slot, so the method returns false for it.
        /// </summary>
        public bool GetImageAt(ContentAlignment position, out string image)
        {
            image = _imageContainer.GetImageAt(position);

            return image != null;
        }

        /// <summary>
        /// Works out where a slice sits and how large it is drawn for the current _size, using the
        /// natural pixel sizes of the neighbouring corner and edge images; absent neighbours count
        /// as zero. It reads _size directly rather than Size, so the size should already have been
        /// set or read. Returns false with Rectangle.Empty when the requested slot has no image.
        /// </summary>
        public bool GetImageRect(ContentAlignment position, out Rectangle imageRect)
        {
            imageRect = Rectangle.Empty;

            if (GetImageAt(position, out string img) == false)
            { 
                return false;
            }

            // The corner and top-center sizes are fetched up front because most cases offset or
            // shrink against them.
            Size topLeftImageSize = Size.Empty;
            if (GetImageAt(ContentAlignment.TopLeft, out string topLeftImage))
            {
                topLeftImageSize = resourceManager.GetResourceSize(topLeftImage);
            }

            Size topCenterImageSize = Size.Empty;
            if (GetImageAt(ContentAlignment.TopCenter, out string topCenterImage))
            {
                topCenterImageSize = resourceManager.GetResourceSize(topCenterImage);
            }

            Size topRightImageSize = Size.Empty;
            if (GetImageAt(ContentAlignment.TopRight, out string topRightImage))
            {
                topRightImageSize = resourceManager.GetResourceSize(topRightImage);
            }

            Size bottomLeftImageSize = Size.Empty;
            if (GetImageAt(ContentAlignment.BottomLeft, out string bottomLeftImage))
            {
                bottomLeftImageSize = resourceManager.GetResourceSize(bottomLeftImage);
            }

            Size bottomRightImageSize = Size.Empty;
            if (GetImageAt(ContentAlignment.BottomRight, out string bottomRightImage))
            {
                bottomRightImageSize = resourceManager.GetResourceSize(bottomRightImage);
            }

            // Starts at the image's natural size; cases that stretch a slice replace one or both
            // dimensions.
            Size thisImageSize = resourceManager.GetResourceSize(img);
            Point thisImageLocation = Point.Empty;
            int centerImageWidth;

            switch (position)
            {
                case ContentAlignment.TopLeft:

                    thisImageLocation = new Point(0, 0);

                    // With no resizing, the top row is split around a centered TopCenter, and the
                    // left slice stretches from 0 to the center image's left edge. Example: width
                    // 101 and TopCenter width 20 give (int)(50.5 - 10) = 40.
                    if (_resizeDirection == ResizeDirection.None)
                    {
                        centerImageWidth = (int)(_size.Width / 2.0f - topCenterImageSize.Width / 2.0f);
                        thisImageSize = new Size(centerImageWidth, thisImageSize.Height);
                    }
                    break;
                case ContentAlignment.TopRight:
                    if (_resizeDirection == ResizeDirection.None)
                    {
                        // The right slice starts at the center image's right edge. Example: width
                        // 100 and TopCenter width 20 give x = 60 and, since 100 is even, a width
                        // of (int)(50 - 10 + 1) = 41.
                        thisImageLocation = new Point((int)(_size.Width / 2.0f + topCenterImageSize.Width / 2.0f), 0);
                        centerImageWidth =
                            (int)(_size.Width / 2.0f - topCenterImageSize.Width / 2.0f +
                            (_size.Width % 2 == 0 ? 1 : 0));
                        thisImageSize = new Size(centerImageWidth, thisImageSize.Height);
                    }
                    else
                    {
                        // Otherwise the right corner keeps its natural width and is pinned to the
                        // right edge.
                        thisImageLocation = new Point(_size.Width - thisImageSize.Width, 0);
                    }
                    break;
                case ContentAlignment.TopCenter:
                    // Without resizing, the center slice keeps its natural size and is centered.
                    // Otherwise it stretches between the left and right corners: width 200 with
                    // corners 10 and 12 gives 178 at x = 10.
                    if (_resizeDirection == ResizeDirection.None)
                    {
                        thisImageLocation = new Point((int)(_size.Width / 2.0f - topCenterImageSize.Width / 2.0f), 0);
                    }
                    else
                    {
                        centerImageWidth = _size.Width - topLeftImageSize.Width - topRightImageSize.Width;
                        thisImageSize = new Size(centerImageWidth, thisImageSize.Height);
                        thisImageLocation = new Point(topLeftImageSize.Width, 0);
                    }
                    break;
                case ContentAlignment.MiddleRight:
                    // Side slices stretch between the two corners on their side and keep their
                    // natural thickness. Example: height 100 with right corners 30 and 20 high
                    // gives 50, starting at y = 30.
                    int middleImageHeight = _size.Height - topRightImageSize.Height - bottomRightImageSize.Height;
                    thisImageSize = new Size(thisImageSize.Width, middleImageHeight);
                    thisImageLocation = new Point(_size.Width - thisImageSize.Width, topRightImageSize.Height);
                    break;
                case ContentAlignment.BottomCenter:
                    // Stretches between the bottom corners and sits on the bottom edge at its
                    // natural height.
                    centerImageWidth = _size.Width - bottomRightImageSize.Width - bottomLeftImageSize.Width;
                    thisImageSize = new Size(centerImageWidth, thisImageSize.Height);
                    thisImageLocation = new Point(bottomLeftImageSize.Width, _size.Height - thisImageSize.Height);
                    break;
                case ContentAlignment.MiddleLeft:
                    middleImageHeight = _size.Height - topLeftImageSize.Height - bottomLeftImageSize.Height;
                    thisImageSize = new Size(thisImageSize.Width, middleImageHeight);
                    thisImageLocation = new Point(0, topLeftImageSize.Height);
                    break;
                case ContentAlignment.MiddleCenter:

                    // Only this case needs BottomCenter, so it is looked up here.
                    Size bottomCenterImageSize = Size.Empty;
                    if (GetImageAt(ContentAlignment.BottomCenter, out string bottomCenterImage))
                    {
                        bottomCenterImageSize = resourceManager.GetResourceSize(bottomCenterImage);
                    }

                    // The center fills what the corners leave: its width lies between TopLeft and
                    // TopRight, its height is the height minus TopLeft and the tallest bottom
                    // slice, and it starts below the tallest top slice. Example: size 200x100,
                    // TopLeft 10x30, TopRight 12x30, tallest bottom 20 and tallest top 32 give
                    // 178x50 at (10, 32).
                    int maxBottomSideHeight = new[] 
                    {
                        bottomCenterImageSize.Height,
                        bottomLeftImageSize.Height,
                        bottomRightImageSize.Height
                    }.Max();
                    centerImageWidth = _size.Width - topLeftImageSize.Width - topRightImageSize.Width;
                    middleImageHeight = _size.Height - topLeftImageSize.Height - maxBottomSideHeight;
                    thisImageSize = new Size(centerImageWidth, middleImageHeight);

                    int maxTopSideHeight = new[] 
                    {
                        topCenterImageSize.Height,
                        topLeftImageSize.Height,
                        topRightImageSize.Height
                    }.Max();

                    thisImageLocation = new Point(topLeftImageSize.Width, maxTopSideHeight);

                    break;
                case ContentAlignment.BottomRight:
                    // Corner slices keep their natural size and are pinned to their corner.
                    thisImageLocation = new Point(_size.Width - thisImageSize.Width, _size.Height - thisImageSize.Height);
                    break;
                case ContentAlignment.BottomLeft:
                    thisImageLocation = new Point(0, _size.Height - thisImageSize.Height);
                    break;
            }

            imageRect = new Rectangle(thisImageLocation, thisImageSize);

            return true;
        }

        /// <summary>
        /// Rebuilds from the same direction, layout and nine names. The current size and IsDirty
        /// are not carried over, so the copy computes its limits afresh and starts at its own
        /// minimum.
        /// </summary>
        public ICompositeBackgroundImage Clone()
        {
            return new CompositeBackgroundImage(
                _resizeDirection,
                _imageLayout == ImageLayoutType.Tile,
                _imageContainer.TopLeftImage,
                _imageContainer.TopCenterImage,
                _imageContainer.TopRightImage,
                _imageContainer.MiddleLeftImage,
                _imageContainer.MiddleCenterImage,
                _imageContainer.MiddleRightImage,
                _imageContainer.BottomLeftImage,
                _imageContainer.BottomCenterImage,
                _imageContainer.BottomRightImage
            );
        }

        /// <summary>
        /// Equality and hashing look only at the nine image names. Resize direction, layout and
        /// size take no part, which keeps the two consistent with each other.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is not CompositeBackgroundImage compositeBackgroundImage)
            {
                return false;
            }

            return _imageContainer.Equals(compositeBackgroundImage._imageContainer);
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.Hash(23, _imageContainer);
        }

        #endregion

        #region ISerializable Implementation

        /// <summary>
        /// Stores the container object itself under ENTRY_IMAGES, so CompositeImageContainer must
        /// remain serializable.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Guard.ArgumentNotNull(info, nameof(info));

            info.AddValue(ENTRY_RESIZE_DIRECTION, _resizeDirection, typeof(ResizeDirection));
            info.AddValue(ENTRY_IMAGE_LAYOUT, _imageLayout, typeof(ImageLayoutType));
            info.AddValue(ENTRY_IMAGES, _imageContainer, typeof(CompositeImageContainer));
        }

        #endregion

        #region IDeserializationCallback Implementation

        /// <summary>
        /// Runs after the serialization constructor and rebuilds the state through initialize, as
        /// the constructors do. The enums are read back with GetInt32 and a cast.
        /// </summary>
        public virtual void OnDeserialization(object sender)
        {
            if (_serializationInfo != null)
            {
                ResizeDirection resizeDirection =
                    (ResizeDirection)_serializationInfo.GetInt32(ENTRY_RESIZE_DIRECTION);
                ImageLayoutType imageLayout = (ImageLayoutType)_serializationInfo.GetInt32(ENTRY_IMAGE_LAYOUT);

                CompositeImageContainer imageContainer = (CompositeImageContainer)_serializationInfo.GetValue(
                    ENTRY_IMAGES,
                    typeof(CompositeImageContainer));

                initialize(resizeDirection, imageLayout == ImageLayoutType.Tile,
                    imageContainer.TopLeftImage, imageContainer.TopCenterImage, imageContainer.TopRightImage,
                    imageContainer.MiddleLeftImage, imageContainer.MiddleCenterImage, imageContainer.MiddleRightImage,
                    imageContainer.BottomLeftImage, imageContainer.BottomCenterImage, imageContainer.BottomRightImage);

                // Clearing the data makes any later callback a no-op and releases the stored
                // entries.
                _serializationInfo = null;
            }
        }

        #endregion

        #region Private Members

        private IResourceManager _resourceManager;

        /// <summary>
        /// Resolved from the service locator on first use and then cached. Constructing or
        /// deserializing the object does not touch it, so a resource manager is needed only once
        /// sizes or rectangles are computed.
        /// </summary>
        private IResourceManager resourceManager => _resourceManager ??=
            ServiceLocator.GetInstance<IResourceManager>();

        private void initialize(
            ResizeDirection resizeDirection,
            bool isImageTiled,
            string topLeft, string topCenter, string topRight,
            string middleLeft, string middleCenter, string middleRight,
            string bottomLeft, string bottomCenter, string bottomRight)
        {
            _resizeDirection = resizeDirection;
            _imageLayout = isImageTiled ? ImageLayoutType.Tile : ImageLayoutType.Stretch;
            _imageContainer = new CompositeImageContainer(
                topLeft, topCenter, topRight,
                middleLeft, middleCenter, middleRight,
                bottomLeft, bottomCenter, bottomRight
            );

            // Only the configuration fields are set here; _size and the size limits keep whatever
            // values they already have.
            IsDirty = false;
        }

        /// <summary>
        /// Derives the size limits from the images' natural sizes. An axis that grows gets a
        /// minimum equal to its fixed end slices and no maximum, while a non-growing axis is fixed
        /// to the largest slice across it. None is measured like Horizontal. Example: Horizontal
        /// with TopLeft 10x30, TopCenter 1x32 and TopRight 12x30 gives a minimum of (22, 32) and a
        /// maximum of (Int32.MaxValue, 32).
        /// </summary>
        private void calculateSizeConstraints()
        {
            int maxWidth = Int32.MaxValue;
            int minWidth = 0;
            int maxHeight = Int32.MaxValue;
            int minHeight = 0;

            //min width calculation
            if (_resizeDirection == ResizeDirection.Both ||
                _resizeDirection == ResizeDirection.Horizontal ||
                _resizeDirection == ResizeDirection.None)
            {
                if (GetImageAt(ContentAlignment.TopLeft, out string img))
                {
                    minWidth += resourceManager.GetResourceSize(img).Width;
                }

                if (GetImageAt(ContentAlignment.TopRight, out img))
                {
                    minWidth += resourceManager.GetResourceSize(img).Width;
                }
            }

            // Height needs one slice from the top row and one from the bottom row. In each row,
            // the first present slice from left to right supplies the height.
            if (_resizeDirection == ResizeDirection.Both ||
                _resizeDirection == ResizeDirection.Vertical)
            {
                //vertical direction resize can proceed even if TopLeft or BottomLeft are absend
                //TopCenter and BottomCenter may replace them
                if (GetImageAt(ContentAlignment.TopLeft, out string img))
                {
                    minHeight += resourceManager.GetResourceSize(img).Height;
                }
                else if (GetImageAt(ContentAlignment.TopCenter, out img))
                {
                    minHeight += resourceManager.GetResourceSize(img).Height;
                }
                else if (GetImageAt(ContentAlignment.TopRight, out img))
                {
                    minHeight += resourceManager.GetResourceSize(img).Height;
                }

                if (GetImageAt(ContentAlignment.BottomLeft, out img))
                {
                    minHeight += resourceManager.GetResourceSize(img).Height;
                }
                else if (GetImageAt(ContentAlignment.BottomCenter, out img))
                {
                    minHeight += resourceManager.GetResourceSize(img).Height;
                }
                else if (GetImageAt(ContentAlignment.BottomRight, out img))
                {
                    minHeight += resourceManager.GetResourceSize(img).Height;
                }
            }

            // Horizontal and None fix the height to the tallest top-row slice, replacing the zero
            // left by the earlier block.
            if (_resizeDirection == ResizeDirection.Horizontal ||
                _resizeDirection == ResizeDirection.None)
            {
                if (GetImageAt(ContentAlignment.TopLeft, out string img))
                {
                    minHeight = Math.Max(resourceManager.GetResourceSize(img).Height, minHeight);
                }

                if (GetImageAt(ContentAlignment.TopCenter, out img))
                {
                    minHeight = Math.Max(resourceManager.GetResourceSize(img).Height, minHeight);
                }

                if (GetImageAt(ContentAlignment.TopRight, out img))
                {
                    minHeight = Math.Max(resourceManager.GetResourceSize(img).Height, minHeight);
                }

                maxHeight = minHeight;
            }

            // Vertical fixes the width to the widest left-column slice, which is the column the
            // three-slice constructor fills.
            if (_resizeDirection == ResizeDirection.Vertical)
            {
                if (GetImageAt(ContentAlignment.TopLeft, out string img))
                {
                    minWidth = Math.Max(resourceManager.GetResourceSize(img).Width, minWidth);
                }

                if (GetImageAt(ContentAlignment.MiddleLeft, out img))
                {
                    minWidth = Math.Max(resourceManager.GetResourceSize(img).Width, minWidth);
                }

                if (GetImageAt(ContentAlignment.BottomLeft, out img))
                {
                    minWidth = Math.Max(resourceManager.GetResourceSize(img).Width, minWidth);
                }

                maxWidth = minWidth;
            }

            // Both limits are stored before Size is assigned, because the Size setter reads
            // MinimumSize and MaximumSize. While they are still null, those getters would re-enter
            // this method without end.
            _minimumSize = new Size(minWidth, minHeight);
            _maximumSize = new Size(maxWidth, maxHeight);
            Size = _minimumSize.Value;
        }

        #endregion
    }

    /// <summary>
    /// Immutable set of nine image names, one per ContentAlignment position, where null marks an
    /// empty slot. It is serialized as part of CompositeBackgroundImage.
    /// </summary>
    [Serializable]
    internal class CompositeImageContainer
    {
        public CompositeImageContainer(
            string topLeftImage, string topCenterImage, string topRightImage,
            string middleLeftImage, string middleCenterImage, string middleRightImage,
            string bottomLeftImage, string bottomCenterImage, string bottomRightImage)
        {
            TopLeftImage = topLeftImage;
            TopCenterImage = topCenterImage;
            TopRightImage = topRightImage;

            MiddleLeftImage = middleLeftImage;
            MiddleCenterImage = middleCenterImage;
            MiddleRightImage = middleRightImage;

            BottomLeftImage = bottomLeftImage;
            BottomCenterImage = bottomCenterImage;
            BottomRightImage = bottomRightImage;
        }

        public readonly string TopLeftImage;
        public readonly string TopCenterImage;
        public readonly string TopRightImage;

        public readonly string MiddleLeftImage;
        public readonly string MiddleCenterImage;
        public readonly string MiddleRightImage;

        public readonly string BottomLeftImage;
        public readonly string BottomCenterImage;
        public readonly string BottomRightImage;

        /// <summary>
        /// Maps each of the nine ContentAlignment values to its field; any other value goes to
        /// Guard.ThrowValueNotSupported.
        /// </summary>
        public string GetImageAt(ContentAlignment position)
        {
            switch (position)
            {
                case ContentAlignment.TopLeft:
                    return TopLeftImage;
                case ContentAlignment.TopCenter:
                    return TopCenterImage;
                case ContentAlignment.TopRight:
                    return TopRightImage;
                case ContentAlignment.MiddleLeft:
                    return MiddleLeftImage;
                case ContentAlignment.MiddleCenter:
                    return MiddleCenterImage;
                case ContentAlignment.MiddleRight:
                    return MiddleRightImage;
                case ContentAlignment.BottomLeft:
                    return BottomLeftImage;
                case ContentAlignment.BottomCenter:
                    return BottomCenterImage;
                case ContentAlignment.BottomRight:
                    return BottomRightImage;
                default:
                    Guard.ThrowValueNotSupported(position, nameof(position));
                    return null;
            }
        }

        /// <summary>
        /// Compares all nine names with string ==, so the comparison is ordinal and two nulls
        /// match.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is not CompositeImageContainer compositeImageContainer)
            {
                return false;
            }

            return TopLeftImage == compositeImageContainer.TopLeftImage
                && TopCenterImage == compositeImageContainer.TopCenterImage
                && TopRightImage == compositeImageContainer.TopRightImage
                && MiddleLeftImage == compositeImageContainer.MiddleLeftImage
                && MiddleCenterImage == compositeImageContainer.MiddleCenterImage
                && MiddleRightImage == compositeImageContainer.MiddleRightImage
                && BottomLeftImage == compositeImageContainer.BottomLeftImage
                && BottomCenterImage == compositeImageContainer.BottomCenterImage
                && BottomRightImage == compositeImageContainer.BottomRightImage;
        }

        /// <summary>
        /// Folds all nine names, seeded with 23, in the same order in which Equals compares them.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = HashCodeUtility.Hash(23, TopLeftImage);
            hash = HashCodeUtility.Hash(hash, TopCenterImage);
            hash = HashCodeUtility.Hash(hash, TopRightImage);
            hash = HashCodeUtility.Hash(hash, MiddleLeftImage);
            hash = HashCodeUtility.Hash(hash, MiddleCenterImage);
            hash = HashCodeUtility.Hash(hash, MiddleRightImage);
            hash = HashCodeUtility.Hash(hash, BottomLeftImage);
            hash = HashCodeUtility.Hash(hash, BottomCenterImage);
            return HashCodeUtility.Hash(hash, BottomRightImage);
        }
    }
}
