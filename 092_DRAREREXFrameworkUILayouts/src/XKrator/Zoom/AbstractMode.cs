/*
 * Base for the zoom modes. It holds the original layout, the resulting EndLayout and the zoomed
 * cell index, and gives neutral defaults for zooming, collapsing, expanding, switching modifiers
 * and cell fixing. Subclasses compute EndLayout, usually through a modifier made by the builder,
 * and call OnEndLayoutChanged so listeners learn of the new layout. Setting ZoomInIndex to a
 * different value calls the subclass's OnZoomIndexChanged. The constructor sets the field
 * directly, so subclasses compute their first EndLayout in their own constructors.
 */
using System;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Layouts.XKrator.Zoom
{
    public abstract class AbstractMode : IMonitoringMode
    {
        /// <summary>
        /// Defaults to the unmodified start layout; LayoutEditingMode returns a modified layout
        /// instead.
        /// </summary>
        public virtual RectangleF[] StartModifiedLayout
        {
            get
            {
                return StartLayout;
            }
        }

        public event EventHandler EndLayoutChanged;
        protected readonly RectangleF[] StartLayout;

        public virtual SizeF LayoutModificationRatio
        {
            get
            {
                return new SizeF(1, 1);
            }
        }

        /// <summary>
        /// The builder is checked through Guard and kept for subclasses; the start layout array is
        /// stored as given.
        /// </summary>
        protected AbstractMode(RectangleF[] startLayout, int zoomInIndex, ILayoutModifierBuilder layoutModifierBuilder)
        {
            LayoutModifierBuilder = Guard.ArgumentNotNull(layoutModifierBuilder, "layoutModifierBuilder");
            StartLayout = startLayout;
            _zoomInIndex = zoomInIndex;
        }

        /// <summary>
        /// Default reports an empty layout and an empty smallest size.
        /// </summary>
        public virtual void GetInformationForLayoutTransformedEvent(out RectangleF[] relativeLayout, out SizeF smallestCellSize)
        {
            relativeLayout = new RectangleF[] {};
            smallestCellSize = SizeF.Empty;
        }
        /// <summary>
        /// Default refuses cell fixing: state is null and the result is false.
        /// </summary>
        public virtual bool ProceedToCellFixing(CellFixingDirection direction, out CellFixingMode state)
        {
            state = null;
            return false;
        }

        public virtual void SwitchTo(ModifierType modifierType)
        {
        }

        public virtual bool IsNextZoomPossible(ZoomType type)
        {
            return false;
        }

        public virtual void Zoom(ZoomType type)
        {
        }

        public virtual void SetCollapse()
        {
        }

        public virtual void SetExpand()
        {
        }

        public RectangleF[] EndLayout
        {
            get;
            protected set;
        }

        public int ZoomInIndex
        {
            get
            {
                return _zoomInIndex;
            }
            set
            {
                // Assigning the current value again triggers nothing.
                if (_zoomInIndex != value)
                {
                    _zoomInIndex = value;
                    OnZoomIndexChanged();
                }
            }
        }

        public virtual ModifierType ModifierType
        {
            get
            {
                return ModifierType.VideoMode;
            }
        }

        public virtual void Dispose()
        {
        }

        protected readonly ILayoutModifierBuilder LayoutModifierBuilder;

        protected abstract void OnZoomIndexChanged();

        /// <summary>
        /// Splits a fixing direction into side flags. isFixing is true for the plain and corner
        /// directions, which ZoomHelper uses to grow a cell. It is false for the FromBottom,
        /// FromTop, FromLeft and FromRight directions, which shrink a cell. Any unlisted value
        /// leaves all side flags false and isFixing true. For example, FixingLeftTop sets isLeft
        /// and isTop.
        /// </summary>
        public static void GetDirectionExists(CellFixingDirection direction, out bool isFixing, out bool isLeft, out bool isRight, out bool isTop, out bool isBottom)
        {
            isLeft = false;
            isRight = false;
            isTop = false;
            isBottom = false;
            isFixing = true;

            switch (direction)
            {
                case CellFixingDirection.FixingBottom:
                    isBottom = true;
                    break;
                case CellFixingDirection.FixingLeftBottom:
                    isBottom = true;
                    isLeft = true;
                    break;
                case CellFixingDirection.FixingRightBottom:
                    isBottom = true;
                    isRight = true;
                    break;
                case CellFixingDirection.FixingTop:
                    isTop = true;
                    break;
                case CellFixingDirection.FixingLeftTop:
                    isTop = true;
                    isLeft = true;
                    break;
                case CellFixingDirection.FixingRightTop:
                    isTop = true;
                    isRight = true;
                    break;
                case CellFixingDirection.FixingLeft:
                    isLeft = true;
                    break;
                case CellFixingDirection.FixingRight:
                    isRight = true;
                    break;
                case CellFixingDirection.FixingBottomFromBottom:
                    isBottom = true;
                    isFixing = false;
                    break;
                case CellFixingDirection.FixingTopFromTop:
                    isTop = true;
                    isFixing = false;
                    break;
                case CellFixingDirection.FixingLeftFromLeft:
                    isLeft = true;
                    isFixing = false;
                    break;
                case CellFixingDirection.FixingRightFromRight:
                    isRight = true;
                    isFixing = false;
                    break;
            }
        }
        private int _zoomInIndex;

        /// <summary>
        /// Raises EndLayoutChanged through CallHelper with this mode as sender.
        /// </summary>
        protected void OnEndLayoutChanged()
        {
            CallHelper.Call(EndLayoutChanged, this);
        }
    }
}
