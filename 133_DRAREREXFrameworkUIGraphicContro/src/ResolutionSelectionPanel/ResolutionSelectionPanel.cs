/*
 * Widget showing four stream-quality toggle buttons (low, auto, high and other), each paired with
 * a counter indicator that the factory builds from that button. Update tallies a list of camera
 * stream resolutions per category, toggles on each button whose count is non-zero and pushes the
 * counts into the indicators, then rebuilds the spring-layout constraints. The panel's width is
 * recomputed whenever any child changes size, and the same constraint rebuild runs then and at
 * construction, so the row stays tied to the panel's right edge. Only the low, auto and high
 * buttons expose click events, and Update disables the other button each time it runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PresetListView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ResolutionSelectionPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.TopPanel;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.GraphicControls.ResolutionSelectionPanel
{
    public class ResolutionSelectionPanel : Widget.Widget, IResolutionSelectionPanel
    {
        /// <summary>
        /// All four buttons share one skin; their order on screen comes only from
        /// updateConstraints, not from field order.
        /// </summary>
        private readonly IToggleButton _resolutionLow;
        private readonly IToggleButton _resolutionAuto;
        private readonly IToggleButton _resolutionHigh;
        private readonly IToggleButton _resolutionOther;
        private readonly ITopPanelCounterIndicator _resolutionLowIndicator;
        private readonly ITopPanelCounterIndicator _resolutionAutoIndicator;
        private readonly ITopPanelCounterIndicator _resolutionHighIndicator;
        private readonly ITopPanelCounterIndicator _resolutionOtherIndicator;

        /// <summary>
        /// Handlers go straight onto the low button's Click, so removing one here removes it from
        /// the button itself; no such event is offered for the other button.
        /// </summary>
        public event EventHandler ResolutionLowClick
        {
            add { _resolutionLow.Click += value; }
            remove { _resolutionLow.Click -= value; }
        }

        public event EventHandler ResolutionAutoClick
        {
            add { _resolutionAuto.Click += value; }
            remove { _resolutionAuto.Click -= value; }
        }

        public event EventHandler ResolutionHighClick
        {
            add { _resolutionHigh.Click += value; }
            remove { _resolutionHigh.Click -= value; }
        }

        public ResolutionSelectionPanel(IGraphicControlRenderer renderer, IGraphicControlsFactory factory) :
            base(RESOLUTION_PANEL_SKIN_ID, renderer, factory.LayerFactory)
        {
            _resolutionLow = factory.CreateSimpleToggleButton(RESOLUTION_BUTTON_SKIN_ID);
            _resolutionAuto = factory.CreateSimpleToggleButton(RESOLUTION_BUTTON_SKIN_ID);
            _resolutionHigh = factory.CreateSimpleToggleButton(RESOLUTION_BUTTON_SKIN_ID);
            _resolutionOther = factory.CreateSimpleToggleButton(RESOLUTION_BUTTON_SKIN_ID);
            // The indicators must exist before initializeButtons runs, because it adds them to
            // Controls and their sizes feed updateConstraints.
            _resolutionLowIndicator = factory.CreateCounterIndicator(_resolutionLow as ILayoutableControl);
            _resolutionAutoIndicator = factory.CreateCounterIndicator(_resolutionAuto as ILayoutableControl);
            _resolutionHighIndicator = factory.CreateCounterIndicator(_resolutionHigh as ILayoutableControl);
            _resolutionOtherIndicator = factory.CreateCounterIndicator(_resolutionOther as ILayoutableControl);
            initializeButtons();
            // Subscribed after initializeButtons has added all eight children; every child must
            // implement ILayoutableControl, or this cast throws InvalidCastException.
            Controls.ForEach(c => { ((ILayoutableControl)c).SizeChanged += childControl_SizeChanged; });
        }

        public void Update(IList<CameraStreamResolution> resolutions)
        {
            // Each category is counted separately, so duplicates add up and a null list makes
            // Count throw ArgumentNullException. Example: [AUTO, AUTO, LOW] gives auto 2, low 1,
            // high 0 and other 0, so auto and low toggle on while high and other toggle off.
            var nbStreamAuto = resolutions.Count(r => r == CameraStreamResolution.AUTO);
            var nbStreamHigh = resolutions.Count(r => r == CameraStreamResolution.HIGH);
            var nbStreamLow = resolutions.Count(r => r == CameraStreamResolution.LOW);
            var nbStreamOther = resolutions.Count(r => r == CameraStreamResolution.OTHER);

            _resolutionAuto.IsToggleOn = nbStreamAuto > 0;
            _resolutionLow.IsToggleOn = nbStreamLow > 0;
            _resolutionHigh.IsToggleOn = nbStreamHigh > 0;
            _resolutionOther.IsToggleOn = nbStreamOther > 0;
            // The other button is disabled on every update regardless of its count, while its
            // toggle state and counter still follow the list.
            _resolutionOther.IsEnabled = false;

            // Remettre les comptes
            _resolutionAutoIndicator.SetCount(nbStreamAuto);
            _resolutionLowIndicator.SetCount(nbStreamLow);
            _resolutionHighIndicator.SetCount(nbStreamHigh);
            _resolutionOtherIndicator.SetCount(nbStreamOther);

            // Constraints are rebuilt from the current indicator size on every update.
            updateConstraints();
        }

        public override void Dispose()
        {
            // Unsubscribes the same child list the constructor subscribed, before the base widget
            // is disposed.
            Controls.ForEach(c => { ((ILayoutableControl)c).SizeChanged -= childControl_SizeChanged; });
            base.Dispose();
        }

        private void initializeButtons()
        {
            // Labels come from localized resources and are upper-cased using the current culture.
            _resolutionLow.Text = StringResources.VideoChannelElements_StreamQualityLow.ToUpper();
            _resolutionAuto.Text = StringResources.MenuItem_QualitySelectionAuto.ToUpper();
            _resolutionHigh.Text = StringResources.VideoChannelElements_StreamQualityHigh.ToUpper();
            _resolutionOther.Text = StringResources.MenuItem_QualitySelectionOther.ToUpper();

            Controls.Add(_resolutionLow);
            Controls.Add(_resolutionAuto);
            Controls.Add(_resolutionHigh);
            Controls.Add(_resolutionOther);
            Controls.Add(_resolutionLowIndicator);
            Controls.Add(_resolutionAutoIndicator);
            Controls.Add(_resolutionHighIndicator);
            Controls.Add(_resolutionOtherIndicator);

            // The SpringLayout has to be assigned before updateConstraints, which reads Layout
            // back as a SpringLayout.
            Layout = new SpringLayout();

            updateConstraints();
        }

        internal bool IsAutoResolutionEnabled { get { return _resolutionAuto.IsEnabled; } }

        internal bool IsHighResolutionEnabled { get { return _resolutionHigh.IsEnabled; } }
        
        internal bool IsLowResolutionEnabled { get { return _resolutionLow.IsEnabled; } }

        internal bool IsManualResolutionEnabled { get { return _resolutionOther.IsEnabled; } }

        internal bool IsAutoResolutionToggledOn { get { return _resolutionAuto.IsToggleOn; } }
        
        internal bool IsHighResolutionToggledOn { get { return _resolutionHigh.IsToggleOn; } }
        
        internal bool IsLowResolutionToggledOn { get { return _resolutionLow.IsToggleOn; } }
        
        internal bool IsManualResolutionToggledOn { get { return _resolutionOther.IsToggleOn; } }

        private void childControl_SizeChanged(object sender, EventArgs e)
        {
            // Width is the four button widths plus a single indicator width, and height is set to
            // 0. Example: buttons 40, 50, 45 and 60 wide with a 16-wide indicator give 211.
            Size = new Size(
                _resolutionLow.Width +
                _resolutionAuto.Width +
                _resolutionHigh.Width +
                _resolutionOther.Width +
                _resolutionLowIndicator.Width, 0);

            updateConstraints();
        }

        private void updateConstraints()
        {
            var layout = Layout.As<SpringLayout>();

            // Old constraints are dropped first, so each call rebuilds the full set rather than
            // adding new rules on top of old ones.
            layout.DiscardConstraints();
            // Uses integer arithmetic: an indicator 16 high gives an offset of 12, and one 5 high
            // gives 3.
            var indicatorOffsetY = 3 * _resolutionLowIndicator.Height / 4;

            // Auto is pinned to the panel's right edge, offset by a quarter of the indicator
            // width. Each later button's right edge is tied to the left edge of the one before it,
            // giving, from left to right: other, low, high, auto.
            layout.SetConstraint(Edge.Right, _resolutionAuto, _resolutionLowIndicator.Width / 4, Edge.Right, this);
            layout.SetConstraint(Edge.Bottom, _resolutionAuto, indicatorOffsetY, Edge.Bottom, this);

            layout.SetConstraint(Edge.Right, _resolutionHigh, 0, Edge.Left, _resolutionAuto);
            layout.SetConstraint(Edge.Bottom, _resolutionHigh, indicatorOffsetY, Edge.Bottom, this);

            layout.SetConstraint(Edge.Right, _resolutionLow, 0, Edge.Left, _resolutionHigh);
            layout.SetConstraint(Edge.Bottom, _resolutionLow, indicatorOffsetY, Edge.Bottom, this);

            layout.SetConstraint(Edge.Right, _resolutionOther, 0, Edge.Left, _resolutionLow);
            layout.SetConstraint(Edge.Bottom, _resolutionOther, indicatorOffsetY, Edge.Bottom, this);

            // The indicators add their own constraints to the same layout after the button
            // constraints are set.
            _resolutionLowIndicator.SetConstraint(layout);
            _resolutionAutoIndicator.SetConstraint(layout);
            _resolutionHighIndicator.SetConstraint(layout);
            _resolutionOtherIndicator.SetConstraint(layout);

            InvalidateLayout();
        }

        /// <summary>
        /// Extends the base help text with the enabled and toggle state of each button; the other
        /// button is reported under the Manual keys.
        /// </summary>
        public override HelpText HelpText
        {
            get
            {
                HelpText result = base.HelpText;
                result.AddValue("IsAutoResolutionEnabled", IsAutoResolutionEnabled);
                result.AddValue("IsHighResolutionEnabled", IsHighResolutionEnabled);
                result.AddValue("IsLowResolutionEnabled", IsLowResolutionEnabled);
                result.AddValue("IsManualResolutionEnabled", IsManualResolutionEnabled);

                result.AddValue("IsAutoResolutionToggledOn", IsAutoResolutionToggledOn);
                result.AddValue("IsHighResolutionToggledOn", IsHighResolutionToggledOn);
                result.AddValue("IsLowResolutionToggledOn", IsLowResolutionToggledOn);
                result.AddValue("IsManualResolutionToggledOn", IsManualResolutionToggledOn);
                return result;
            }
        }

        /// <summary>
        /// Skin shared by all four toggle buttons.
        /// </summary>
        public const string RESOLUTION_BUTTON_SKIN_ID = "{38C964C5-858F-4AF7-99B2-190C678C6D08}";

        /// <summary>
        /// Skin passed to the base widget for the panel itself.
        /// </summary>
        public const string RESOLUTION_PANEL_SKIN_ID = "{9C617CA0-A1B0-4C87-87A6-F49CE75FC4D0}";
    }
}
