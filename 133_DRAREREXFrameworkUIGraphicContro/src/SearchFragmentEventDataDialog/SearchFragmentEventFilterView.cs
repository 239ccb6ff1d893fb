using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;
using DRAREREX.Framework.UI.Contracts.GraphicControls.EventFilterDialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SearchFragmentEventDataDialog;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.SearchFragmentEventDataDialog {
    /// <summary>
    /// Represents a widget for selecting event filter
    /// </summary>
    public sealed class SearchFragmentEventFilterView : Widget.Widget, ISearchFragmentEventFilterView {
        #region Fields

        /// <summary>
        /// Name of the skin resource for the label title of this event filter dialog control with the event initiator tree view
        /// </summary>
        public const string EVENT_FILTER_INITIATOR_TITLE_LABEL_SKIN = "{FB203C32-8CD5-410E-9FBF-213093CD1026}";
        /// <summary>
        /// Name of the skin resource for the event filter dialog control with selected event initiator
        /// </summary>
        public const string EVENT_FILTER_SELECTED_LABEL_SKIN = "{9693F935-5A2E-41FE-8D39-83288D756823}";
        /// <summary>
        /// Represents default resource skin for selection button
        /// </summary>
        public static string EVENT_FILTER_SELECT_INITIATOR_BUTTON_SKIN_ID = "{A21D1542-6070-46BF-84DB-F675668150F1}";
        private readonly IEventFilterView _alertTypeSelector;
        private readonly IOtherEventsFilter _otherFilterView;
        private readonly ITreeViewSelector _eventInitiatorSelector;
        private readonly SpringLayout _springLayout;
        private EventHandler _prefferedHeightChanged;

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchFragmentEventFilterView"/> class
        /// </summary>
        /// <param name="skinId">Skin identifier</param>
        /// <param name="renderer">GUI renderer</param>
        /// <param name="controlsFactory">UI controls factory</param>
        public SearchFragmentEventFilterView(string skinId, IGraphicControlRenderer renderer, IUIControlsFactory controlsFactory)
            : base(skinId, renderer, controlsFactory.LayerFactory) {
            _alertTypeSelector = controlsFactory.CreateAlertTypeSelector(string.Empty);
            Controls.Add(_alertTypeSelector);
            _otherFilterView = controlsFactory.CreateOtherEventsFilter(string.Empty);
            Controls.Add(_otherFilterView);
            _eventInitiatorSelector = controlsFactory.CreateTreeViewSelector(
                string.Empty,
                EVENT_FILTER_INITIATOR_TITLE_LABEL_SKIN,
                EVENT_FILTER_SELECTED_LABEL_SKIN,
                EVENT_FILTER_SELECT_INITIATOR_BUTTON_SKIN_ID,
                StringResources.EventsFilterDialog_Initiators);
            // A change in the initiator selector's client size recomputes its tree bounds and
            // tells listeners the preferred height changed.
            _eventInitiatorSelector.ClientSizeChanged += eventInitiatorSelector_SizeChanged;
            Controls.Add(_eventInitiatorSelector);
            // The video layer replaces whatever layer the base constructor set up from the same
            // factory.
            Layer = controlsFactory.LayerFactory.GetVideoLayer();
            // The layout has to be assigned before setConstraints, which writes to _springLayout.
            Layout = _springLayout = new SpringLayout();
            setConstraints();
        }
        #endregion

        #region Events

        /// <summary>
        /// Raised when control prefered height was changed
        /// </summary>
        public event EventHandler PrefferedHeightChanged {
            add { _prefferedHeightChanged += value; }
            remove { _prefferedHeightChanged -= value; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Determines selection of event initiator
        /// </summary>
        public ITreeViewSelector EventInitiatorSelector {
            get { return _eventInitiatorSelector; }
        }

        /// <summary>
        /// Gets other's event filter view
        /// </summary>
        public IOtherEventsFilter OtherEventsFilter {
            get { return _otherFilterView; }
        }

        /// <summary>
        /// Gets Alert Type Selector
        /// </summary>
        public IEventFilterView AlertTypeSelector {
            get { return _alertTypeSelector; }
        }

        /// <summary>
        /// Gets or sets style
        /// </summary>
        public ISearchFragmentEventFilterViewStyle Style { get; set; }

        /// <summary>
        /// Gets control preffered height
        /// </summary>
        public int PrefferedHeight {
            get { return calculateHeight(); }
        }

        #endregion

        #region MyRegion

        /// <summary>
        /// Performs processing after skin has been applied
        /// </summary>
        protected override void OnSkinApplied() {
            base.OnSkinApplied();
            // Style must be set before a skin is applied, or the lines below throw on a null
            // Style.
            _alertTypeSelector.Style = Style;
            _otherFilterView.Style = Style;
            _eventInitiatorSelector.Padding = Style.GroupPadding;
            _alertTypeSelector.CompositeBackgroundImage = Style.GroupBackgroundImage;
            _eventInitiatorSelector.CompositeBackgroundImage = Style.GroupBackgroundImage;
            // Only the heights come from the style; the widths are kept and are later stretched by
            // the left and right constraints.
            _alertTypeSelector.Size = new Size(_alertTypeSelector.Width, Style.AlertTypeSelectorHeight);
            _otherFilterView.Size = new Size(_otherFilterView.Width, Style.OtherEventsFilterHeight);
            _eventInitiatorSelector.Size = new Size(_eventInitiatorSelector.Width, Style.AlertInitiatorSelectorHeight);
            // The constraints are rebuilt because the sizes changed; setConstraints discards the
            // old ones first, so calling it again does not pile up duplicates.
            setConstraints();
        }

        /// <summary>
        /// Performs processing after control size was changed
        /// </summary>
        protected override void OnSizeChanged() {
            base.OnSizeChanged();
            setEventInitiatorBounds();
        }


        #endregion

        #region Private Methods

        /// <summary>
        /// The controls are stacked top to bottom as initiator selector, alert type selector and
        /// other-events filter, each one spanning the full width. This order must match the chain
        /// of top edges.
        /// </summary>
        private void setConstraints() {
            _springLayout.DiscardConstraints();
            setConstraintsTo(_eventInitiatorSelector, this);
            setConstraintsTo(_alertTypeSelector, _eventInitiatorSelector);
            setConstraintsTo(_otherFilterView, _alertTypeSelector);
        }

        private void setConstraintsTo(IGraphicControl control, IGraphicControl topControl) {
            _springLayout.SetConstraint(Edge.Right, control, 0, Edge.Right, this);
            _springLayout.SetConstraint(Edge.Left, control, 0, Edge.Left, this);
            // Only the first control in the chain is attached to this control's top edge; every
            // other control hangs from the bottom of the one above it.
            if (topControl == this)
                _springLayout.SetConstraint(Edge.Top, control, 0, Edge.Top, this);
            else
                _springLayout.SetConstraint(Edge.Top, control, 0, Edge.Bottom, topControl);
        }

        /// <summary>
        /// Until a style is set there is no height to subtract, so nothing is done and no event is
        /// raised.
        /// </summary>
        private void setEventInitiatorBounds() {
            if (Style == null)
                return;
            // The tree may use the height left after subtracting the selector's styled height, or
            // the whole height when the control is no taller than that. For example, a height of
            // 400 with a styled height of 120 gives 280, while a height of 100 gives 100.
            _eventInitiatorSelector.MaximumTreeViewSize = new Size(
                _eventInitiatorSelector.Width - _eventInitiatorSelector.Padding.Horizontal, Height > Style.AlertInitiatorSelectorHeight ? Height - Style.AlertInitiatorSelectorHeight : Height);
            // The minimum width matches the maximum width, so the tree's width is fixed while its
            // height can shrink to zero.
            _eventInitiatorSelector.MinimumTreeViewSize = new Size(_eventInitiatorSelector.MaximumTreeViewSize.Width, 0);
            onPrefferedHeightChanged();
        }

        /// <summary>
        /// The preferred height is the sum of the current heights of the three stacked controls and
        /// does not include any padding.
        /// </summary>
        private int calculateHeight() {
            return _alertTypeSelector.Height + _otherFilterView.Height + _eventInitiatorSelector.Height;
        }

        private void eventInitiatorSelector_SizeChanged(object sender, EventArgs e) {
            setEventInitiatorBounds();
        }

        /// <summary>
        /// Generates event when prefered height was changed
        /// </summary>
        private void onPrefferedHeightChanged() {
            if (_prefferedHeightChanged != null)
                _prefferedHeightChanged(this, EventArgs.Empty);
        }

        #endregion
    }
}
