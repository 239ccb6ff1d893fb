/*
 * Search-fragment zoom mode: a modifier created with the given ratio builds the initial layout for
 * a modifier type. The same modifier then builds the expanded, collapsed, zoomed or switched
 * layouts, and each assignment raises EndLayoutChanged. The mode reports the modifier's current
 * type.
 */
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.Zoom;

namespace DRAREREX.Framework.UI.Layouts.XKrator.Zoom
{
    public class SearchFragmentMode : AbstractMode
    {
        public SearchFragmentMode(RectangleF[] startLayout, int zoomInIndex, ILayoutModifierBuilder layoutModifierBuilder, ModifierType modifierType, float ratio) 
            : base(startLayout, zoomInIndex, layoutModifierBuilder)
        {
            _layoutModifier = layoutModifierBuilder.CreateSearchFragmentLayoutModifier(ratio);
            EndLayout = _layoutModifier.GetInitLayout(StartLayout, ZoomInIndex, modifierType);
            OnEndLayoutChanged();
        }

        public override void SetExpand()
        {
            EndLayout = _layoutModifier.GetExpand(StartLayout, ZoomInIndex);
            OnEndLayoutChanged();
        }

        public override bool IsNextZoomPossible(ZoomType type)
        {
            return _layoutModifier.IsNextZoomPossible(type);
        }

        public override void Zoom(ZoomType type)
        {
            // A zoom the modifier rejects leaves EndLayout unchanged and raises no event.
            if (_layoutModifier.IsNextZoomPossible(type))
            {
                EndLayout = _layoutModifier.GetModifiedLayout(StartLayout, ZoomInIndex, type);
                OnEndLayoutChanged();
            }
        }

        public override ModifierType ModifierType
        {
            get { return _layoutModifier.ModifierType; }
        }

        public override void SetCollapse()
        {
            EndLayout = _layoutModifier.GetCollapse(StartLayout, ZoomInIndex);
            OnEndLayoutChanged();
        }

        /// <summary>
        /// Changing ZoomInIndex recomputes nothing here; the new index takes effect at the next
        /// expand, collapse, zoom or switch.
        /// </summary>
        protected override void OnZoomIndexChanged()
        {
        }

        /// <summary>
        /// Rebuilds from the start layout for the new type, as the constructor does.
        /// </summary>
        public override void SwitchTo(ModifierType modifierType)
        {
            EndLayout = _layoutModifier.GetInitLayout(StartLayout, ZoomInIndex, modifierType);
            OnEndLayoutChanged();
        }
        private readonly ISearchFragmentLayoutModifier _layoutModifier;
    }
}
