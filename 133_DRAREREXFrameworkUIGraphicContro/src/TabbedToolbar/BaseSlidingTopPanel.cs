/*
 * Supplies a base for top panels that lay out their children with a spring layout. The constructor
 * creates one SpringLayout, installs it as the widget's Layout and puts the widget on the video
 * elements layer. Derived classes set up the constraints and the sliding.
 */
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;

namespace DRAREREX.Framework.UI.GraphicControls.TabbedToolbar
{
    #region Public Class BaseSlidingTopPanel
    /// <summary>
    /// Base class for topPanels with SpringLayout layout. Sliding layout of control is executed in derived classes.
    /// </summary>
    public class BaseSlidingTopPanel : Widget.Widget, Contracts.TopPanel.IBaseTopPanel
    {
        protected SpringLayout SpringLayout { get; }
        public int PanelHeight { get; set; }
        protected BaseSlidingTopPanel(string skinId, Contracts.GraphicControls.IGraphicControlRenderer renderer, Contracts.Factories.IGraphicControlLayerFactory layerFactory)
            : base(skinId, renderer, layerFactory)
        {
            // The same instance is kept in the SpringLayout property and assigned as Layout, so
            // derived classes can set constraints through the property without casting Layout.
            SpringLayout = new SpringLayout();
            Layer = layerFactory.GetVideoElementsLayer();
            PossibleLayers = new[] { Layer };
            Layout = SpringLayout;
        }
    }
    #endregion
}
