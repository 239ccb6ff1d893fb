/*
 * A layout item that draws nothing and only takes up space. Its bounds, padding and margin are
 * stored, and each real change to them sets IsLayoutDirty, which ValidateLayout clears. Sizes
 * assigned through BoundsF are first clamped between MinimumSize and MaximumSize, and its
 * preferred size is its minimum size.
 */
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.Layouts
{
    public class Separator : ILayoutItem
    {
        /// <summary>
        /// Default maximum given in the constructor, so the size has no practical upper limit until
        /// MaximumSize is changed.
        /// </summary>
        public static readonly Size UNLIMITED_SIZE = new Size(1000000, 1000000);

        private RectangleF _bounds;
        private Padding _padding = Padding.Empty;
        private Padding _margin = Padding.Empty;

        public Separator()
        {
            MaximumSize = UNLIMITED_SIZE;
        }

        public bool IsLayoutDirty { get; protected set; }

        public RectangleF BoundsF
        {
            get { return _bounds; }
            set
            {
                // Only the size is clamped; the location is kept as given.
                var newBounds = new RectangleF(value.Location, applyConstraints(value.Size));
                if (_bounds != newBounds)
                {
                    _bounds = newBounds;
                    InvalidateLayout();
                }
            }
        }

        private SizeF applyConstraints(SizeF size)
        {
            // The maximum is applied first and the minimum second, so a MinimumSize larger than
            // MaximumSize wins. For example, a value of (50,0) with minimum (0,2) becomes (50,2).
            return LayoutUtils.UnionSizes(LayoutUtils.IntersectSizes(size, MaximumSize), MinimumSize);
        }

        public virtual Size MinimumSize { get; set; }
        public virtual Size MaximumSize { get; set; }
        public virtual Size PreferredSize { get { return MinimumSize; } }
        /// <summary>
        /// Write-only; assigning it delegates to the SetFixedSize extension for this item.
        /// </summary>
        public Size FixedSize { set { this.SetFixedSize(value); } }

        public Padding Padding
        {
            get { return _padding; }
            set
            {
                // Assigning an equal value leaves the dirty flag unchanged.
                if (_padding != value)
                {
                    _padding = value;
                    InvalidateLayout();
                }
            }
        }

        public Padding Margin
        {
            get { return _margin; }
            set
            {
                if (_margin != value)
                {
                    _margin = value;
                    InvalidateLayout();
                }
            }
        }

        public virtual void InvalidateLayout()
        {
            IsLayoutDirty = true;
        }

        public virtual void ValidateLayout()
        {
            IsLayoutDirty = false;
        }
    }
}
