/*
 * Shows one small icon per event filter flag in a row. Each icon is drawn at full or reduced
 * opacity depending on whether its flag is set in the current filter. The constructor creates an
 * image box for each entry of EventFilterResources.FilterIconsSkinCollection, gives it a tooltip
 * from a static caption table, and records which flag it stands for.
 * UpdateFilterStatusPaneFromFilter stores the filter and refreshes the alpha of every icon. A skin
 * application refreshes the height, spacing and alpha, and a size change re-spaces the icons.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.EventFilterDialog;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.ArchivePanel
{
    /// <summary>
    /// The defaults are a height of 16, 9x9 icons, alpha 255 for active icons and alpha 100 for
    /// inactive icons.
    /// </summary>
    [Serializable]
    public sealed class EventFilterStatusPaneStyle
    {
        #region Public Properties

        public int Height
        {
            get => _height;
            set => _height = value;
        }

        public byte AlphaForActiveIcon
        {
            get => _alphaForActiveIcon;
            set => _alphaForActiveIcon = value;
        }

        public byte AlphaForInactiveIcon
        {
            get => _alphaForInactiveIcon;
            set => _alphaForInactiveIcon = value;
        }

        public Size IconSize
        {
            get => _iconSize;
            set => _iconSize = value;
        }

        #endregion

        #region Private fields

        private byte _alphaForActiveIcon = 255;
        private byte _alphaForInactiveIcon = 100;
        private Size _iconSize = new Size(9, 9);
        private int _height = 16;

        #endregion
    }


    public sealed class EventFilterStatusPane : Widget.Widget, IEventFilterStatusPane
    {
        /// <summary>
        /// Maps each filter flag to its tooltip caption. It is built once for the type in the
        /// static constructor.
        /// </summary>
        private static readonly IDictionary<EventFilter, string> _filterIconsTooltipCollection;

        /// <summary>
        /// Keyed by image box, so the sender of a skin event can be mapped back to the flag its
        /// icon stands for.
        /// </summary>
        private readonly IDictionary<IImageBox, EventFilter> _icons;

        /// <summary>
        /// Holds the zero value of EventFilter until UpdateFilterStatusPaneFromFilter is first
        /// called.
        /// </summary>
        private EventFilter _currentEventFilter;


        static EventFilterStatusPane()
        {
            _filterIconsTooltipCollection = new Dictionary<EventFilter, string>
            {
                {EventFilter.Alarm, StringResources.EventsFilterStatusPane_AlarmFlag},
                {EventFilter.Warning, StringResources.EventsFilterStatusPane_WarningFlag},
                {EventFilter.False, StringResources.EventsFilterStatusPane_FalseFlag},
                {EventFilter.Unclassified, StringResources.EventsFilterStatusPane_UnclassifiedFlag},
                {EventFilter.InitiatedByOperator, StringResources.EventsFilterStatusPane_InitiatedByOperator},
                {EventFilter.InitiatedByVideoDetector, StringResources.EventsFilterStatusPane_InitiatedByVideoDetector},
                {EventFilter.InitiatedByAudioDetector, StringResources.EventsFilterStatusPane_InitiatedByAudioDetector},
                {EventFilter.InitiatedBySensor, StringResources.EventsFilterStatusPane_InitiatedBySensor},
                {EventFilter.UserBookmark, StringResources.EventsFilterStatusPane_UserBookmarkFlag}
            };
        }

        public EventFilterStatusPane(string skinId, IGraphicControlsFactory controlsFactory,
            IGraphicControlRenderer renderer) :
            base(skinId, renderer, controlsFactory.LayerFactory)
        {
            var factory = Guard.ArgumentNotNull(controlsFactory, nameof(controlsFactory));
            _style = new EventFilterStatusPaneStyle();
            Layout = new SpringLayout();

            _icons = new Dictionary<IImageBox, EventFilter>();
            foreach (var filterIconPair in EventFilterResources.FilterIconsSkinCollection)
            {
                var icon = factory.CreateImageBox(filterIconPair.Value);
                icon.ImageLayout = ImageLayoutType.Zoom;
                // The indexer throws KeyNotFoundException when a skin entry has a flag that is
                // missing from the caption table. The Verify below only catches a null caption.
                var caption = _filterIconsTooltipCollection[filterIconPair.Key];
                Guard.Verify(caption != null, "Cannot find item in the _filterIconsTooltipCollection dictionary.");
                icon.ToolTipInfo.Text = caption;
                icon.ToolTipInfo.Title = StringResources.EventsFilterStatusPane_EventsFilterState;
                Controls.Add(icon);
                // Each icon re-applies its own alpha whenever its skin is applied.
                icon.SkinApplied += icon_SkinApplied;
                _icons.Add(icon, filterIconPair.Key);
            }

            // The first arrangement uses the pane's current width. OnSkinApplied and
            // OnClientSizeChanged arrange the icons again.
            rearrangeIcons();
        }


        #region Public Methods

        public void UpdateFilterStatusPaneFromFilter(EventFilter eventFilter)
        {
            _currentEventFilter = eventFilter;
            foreach (var pair in _icons)
            {
                setIconAppearance(pair.Key);
            }
        }

        #endregion

        #region Public Properties

        public EventFilterStatusPaneStyle Style
        {
            get => _style;
            set => _style = value;
        }
        private EventFilterStatusPaneStyle _style;

        #endregion


        #region protected methods

        protected override void OnSkinApplied()
        {
            // Only the height comes from the style; the width is set to 0 here.
            Size = new Size(0, Style.Height);

            rearrangeIcons();
            UpdateFilterStatusPaneFromFilter(_currentEventFilter);

            base.OnSkinApplied();
        }

        protected override void OnClientSizeChanged()
        {
            rearrangeIcons();
            base.OnClientSizeChanged();
        }

        #endregion

        #region Private methods

        private void icon_SkinApplied(object sender, EventArgs e)
        {
            if (sender is IImageBox icon)
            {
                setIconAppearance(icon);
            }
        }

        private void setIconAppearance(IImageBox icon)
        {
            Guard.ArgumentNotNull(icon, nameof(icon));
            var iconEventFilter = _icons[icon];
            // An icon counts as active only when every bit of its flag is set in the current
            // filter. For example, with filter Alarm|Warning the Alarm icon gets
            // AlphaForActiveIcon and the False icon gets AlphaForInactiveIcon.
            icon.Alpha = iconEventFilter == (_currentEventFilter & iconEventFilter) ? _style.AlphaForActiveIcon : _style.AlphaForInactiveIcon;
        }

        private void rearrangeIcons()
        {
            // Free width is spread over count+1 gaps: one before, one between each pair, and one
            // after the icons. For example, a width of 100 with nine 9-wide icons gives
            // (100-81)/10 = 1 by integer division. If the pane is narrower than the icons, the
            // negative gap is clamped to 0.
            var gap = (Width - _icons.Count * _style.IconSize.Width) / (_icons.Count + 1);
            if (gap < 0)
            {
                gap = 0;
            }

            // The first icon is pinned to the pane's left edge, and each following icon is pinned
            // to the right edge of the one before it. The order follows the enumeration order of
            // _icons.
            ILayoutableControl edge = this;
            var basicEdge = Edge.Left;
            foreach (var pair in _icons)
            {
                pair.Key.Size = _style.IconSize;
                springLayout.SetConstraint(Edge.VerticalCenter, pair.Key, 0, Edge.VerticalCenter, this);
                springLayout.SetConstraint(Edge.Left, pair.Key, gap, basicEdge, edge);
                edge = pair.Key;
                basicEdge = Edge.Right;
            }
        }

        #endregion

        #region Private properties

        /// <summary>
        /// This cast works because the constructor assigns a SpringLayout. If Layout is replaced
        /// with another type, it throws InvalidCastException.
        /// </summary>
        private SpringLayout springLayout => (SpringLayout) Layout;

        #endregion
    }
}
