/*
 * Shows a count on a button placed over its parent's top-right corner and hides it when the count
 * is not positive. The fixed skin id goes to the base button. The factory must also be an
 * IGraphicControlsFactory, because the constructor casts it. A new indicator starts hidden through
 * SetCount(0), and SetConstraint positions it only when given a SpringLayout.
 */
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Contracts.TopPanel;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;

namespace DRAREREX.Framework.UI.GraphicControls.TabbedToolbar
{
    #region Public Class TopPanelCounterIndicator
    /// <summary>
    /// Represents ITopPanelCounterIndicator - assembly of functions dedicated 
    /// to work with topPanel's counter-indicator controls.
    /// </summary>
    public class TopPanelCounterIndicator : CompositeBackgroundButton, ITopPanelCounterIndicator
    {
        public const string TOP_PANEL_COUNTER_BUTTON_SKIN_ID = "{6CE666A6-836E-4768-B4DD-C3794928DE47}";
        private readonly ILayoutableControl _parent;
        public TopPanelCounterIndicator(IUIControlsFactory factory, IImageButtonRenderer renderer, ILayoutableControl parent)
            : base(TOP_PANEL_COUNTER_BUTTON_SKIN_ID, (IGraphicControlsFactory)factory, renderer)
        {
            _parent = parent;
            SetCount(0);
        }
        #region ITopPanelCounterIndicator members
        public void SetCount(int count)
        {
            // Only positive counts are shown. Zero or a negative count hides the indicator and
            // leaves the previous Text unchanged.
            if (count > 0)
            {
                Text = count.ToString();
                IsVisible = true;
                return;
            }
            IsVisible = false;
        }
        public void SetConstraint(IControlLayoutManager layout)
        {
            // Any other layout manager is ignored, and the indicator stays unpositioned.
            if (!(layout is SpringLayout springLayout))
            {
                return;
            }

            springLayout.SetConstraint
            (
                Edge.Right, this,
                0,
                Edge.Right, _parent
            );
            // A top offset of minus half the height makes the indicator straddle the parent's top
            // edge. With Height 20 it starts 10 above that edge; with Height 15, integer division
            // gives 7. Height is read when this call runs.
            springLayout.SetConstraint
            (
                Edge.Top, this,
                -Height / 2,
                Edge.Top, _parent
            );
        }
        #endregion
    }
    #endregion
}
