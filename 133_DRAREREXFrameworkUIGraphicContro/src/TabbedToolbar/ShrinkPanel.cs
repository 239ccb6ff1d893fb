/*
 * Shows one of two slide panels that share the same area: an expanded one and a shrunk one, each
 * built by the factory from its own skin id. The constructor stretches both over this widget with
 * a spring layout and starts in the expanded state, and SwitchTo then chooses which one is
 * visible. Content, width-constraint and tooltip calls are passed on to the matching panel. The
 * width goes to both panels, so both states share the same width.
 */
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TabbedToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.GraphicControls.TabbedToolbar
{
    public class ShrinkPanel : Widget.Widget, IShrinkPanel
    {
        private readonly ISlidePanel _shrinkedPanel;
        private readonly ISlidePanel _expandedPanel;
        private readonly IGraphicControlsFactory _factory;

        public ShrinkPanel(IGraphicControlsFactory factory,
                           IGraphicControlRenderer renderer,
                           string expandedPanelSkinId,
                           string shrinkedPanelSkinId)
            : base(renderer, factory.LayerFactory)
        {
            _factory = Guard.ArgumentNotNull(factory, "factory");

            // This must be set before addSlidePanel runs, because that method casts Layout to
            // SpringLayout.
            Layout = new SpringLayout();

            _expandedPanel = _factory.CreateSlidePanel(expandedPanelSkinId);
            _shrinkedPanel = _factory.CreateSlidePanel(shrinkedPanelSkinId);

            addSlidePanel(_expandedPanel);
            addSlidePanel(_shrinkedPanel);

            // The widget starts expanded: the shrunk panel is hidden and the expanded one is
            // shown.
            SwitchTo(false);
        }

        public string ExpandedPanelSkinId { get; set; }
        public string ShrinkedPanelSkinId { get; set; }

        /// <summary>
        /// The two flags are always set to opposite values, so exactly one panel is visible. For
        /// example, SwitchTo(true) shows the shrunk panel and hides the expanded one.
        /// </summary>
        public void SwitchTo(bool isShrinked)
        {
            _shrinkedPanel.IsVisible = isShrinked;
            _expandedPanel.IsVisible = !isShrinked;
        }

        public IWidget ShrinkedPanel
        {
            get { return _shrinkedPanel.ContentPanel; }
            // The value must implement IContentPanel, or the cast throws InvalidCastException. A
            // null value passes the cast.
            set { _shrinkedPanel.ContentPanel = (IContentPanel)value; }
        }

        public IWidget ExpandedPanel
        {
            get { return _expandedPanel.ContentPanel; }
            set { _expandedPanel.ContentPanel = (IContentPanel)value; }
        }

        public void SetPanelWidthConstraint(int width)
        {
            _shrinkedPanel.SetPanelWidthConstraint(width);
            _expandedPanel.SetPanelWidthConstraint(width);
        }

        public void SetTooltipForExpandedPanel(string title, string text)
        {
            _expandedPanel.ToolTipInfo.Title = title;
            _expandedPanel.ToolTipInfo.Text = text;
        }

        private void addSlidePanel(IGraphicControl slidePanel)
        {
            // Zero offsets on all four edges make each slide panel fill this widget, so the two
            // panels overlap exactly.
            var layout = (SpringLayout) Layout;
            layout.SetConstraint(Edge.Right, slidePanel, 0, Edge.Right, this);
            layout.SetConstraint(Edge.Top, slidePanel, 0, Edge.Top, this);
            layout.SetConstraint(Edge.Left, slidePanel, 0, Edge.Left, this);
            layout.SetConstraint(Edge.Bottom, slidePanel, 0, Edge.Bottom, this);
            Controls.Add(slidePanel);
        }
    }
}
