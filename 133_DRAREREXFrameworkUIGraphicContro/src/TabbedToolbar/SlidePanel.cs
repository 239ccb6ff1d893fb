/*
 * Hosts one content panel in a widget laid out by a spring layout. The panel's left, top and
 * bottom edges are pinned to this widget, and its width comes from an adjustable constant spring.
 * Replacing ContentPanel disposes the old panel and adds the new one with fresh constraints.
 * Applying a skin discards all constraints, disposes the other children and rebuilds the content
 * panel's constraints. SetPanelWidthConstraint only changes the constant's value, so the width
 * follows without rebuilding constraints.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TabbedToolbar;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts.Springs;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.UI.OEM;


namespace DRAREREX.Framework.UI.GraphicControls.TabbedToolbar
{
    public class SlidePanel : Widget.Widget, ISlidePanel
    {
        private IContentPanel _contentPanel;
        /// <summary>
        /// This single spring is shared by every width constraint the panel builds. It starts at 0,
        /// so it gives the content panel no width until SetPanelWidthConstraint is called.
        /// </summary>
        private readonly ConstantSpring _panelWidthConstraint = (ConstantSpring)Spring.Constant(0);

        public SlidePanel(string skinId, IGraphicControlsFactory factory, IGraphicControlRenderer renderer)
            : base(skinId, renderer, factory.LayerFactory)
        {
            initialize();
        }

        #region ISlidePanel Members

        public IContentPanel ContentPanel
        {
            get
            {
                return _contentPanel;
            }
            set
            {
                // Null is rejected through Guard, and assigning the current panel again does
                // nothing.
                Guard.ArgumentNotNull(value, "value");

                if (_contentPanel != value)
                {
                    if (_contentPanel != null)
                    {
                        Controls.Remove(_contentPanel);
                        ((SpringLayout)Layout).RemoveLayoutControl(_contentPanel);
                        // The slide panel owns its content panel: a replaced panel is disposed, so
                        // callers must not reuse it.
                        _contentPanel.Dispose();
                    }
                    _contentPanel = value;
                    addContentPanel();

                }
            }
        }

        public void SetPanelWidthConstraint(int width)
        {
            _panelWidthConstraint.SetPreferredValue(width);
        }

        #endregion

        protected override void OnSkinApplied()
        {
            ((SpringLayout)Layout).DiscardConstraints();

            // Every child other than the content panel is disposed, so controls added here from
            // outside are gone after a skin is applied. The content panel stays and is re-added
            // with new constraints.
            foreach (IGraphicControl control in Controls)
            {
                if (control != _contentPanel)
                {
                    control.Dispose();
                }
            }
            Controls.Clear();
            Controls.Remove(_contentPanel);
            addContentPanel();
            base.OnSkinApplied();
        }

        private void initialize()
        {
            Layout = new SpringLayout();
        }

        private void addContentPanel()
        {
            Controls.Add(_contentPanel);
            Controls.SendToBack(_contentPanel);

            SpringLayout layout = (SpringLayout)Layout;

            layout.SetConstraint(Edge.Left, _contentPanel, 0,
                                Edge.Left, this);
            layout.SetConstraint(Edge.Top, _contentPanel, 0,
                                Edge.Top, this);
            layout.SetConstraint(Edge.Bottom, _contentPanel, 0,
                                Edge.Bottom, this);
            setPanelWidthConstraint();
        }

        private void setPanelWidthConstraint()
        {
            SpringLayout layout = (SpringLayout)Layout;
            // The width spring is the shared constant minus the left-edge spring. When
            // SetPreferredValue later changes the constant, the width follows without a new
            // constraint being set.
            Spring width = Spring.Difference(
                _panelWidthConstraint,
                layout.GetConstraint(Edge.Left, _contentPanel));
            layout.GetConstraints(_contentPanel).Width = width;
        }
    }
}
