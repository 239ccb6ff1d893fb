/*
 * Extends a template form with two slide-button containers built by the controls factory from
 * fixed skin ids. The map button is pinned to the bottom-right corner of the form's video monitor
 * view, and the layout button to its top-left. Both buttons are then added to the form. Extend may
 * run only once per instance; the other extender members leave layout and minimum size as they
 * are.
 */
using System;
using System.Drawing;
using System.Windows.Forms.VisualStyles;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.SlideButtonContainer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Button.SlideButtonContainer;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using LocalizableResources = DRAREREX.Framework.UI.LocalizableResources.StringResources;

namespace DRAREREX.Application.Common
{
    public partial class SlideButtonsExtender : IFormExtender, IDisposable
    {
        #region Fields

        /// <summary>
        /// Skin ids passed to the controls factory when creating the two buttons.
        /// </summary>
        public const string MAP_VIEW_BUTTON_SKIN_ID = "{9C846843-7301-4A5B-A8F1-E1579C572A18}";
        public const string LAYOUT_VIEW_BUTTON_SKIN_ID = "{D27FACEE-CA56-45AE-B2B3-BA514BCCC954}";

        private TemplateForm _form;
        private readonly IGraphicControlsFactory _controlsFactory;
        #endregion

        #region Ctor
        public SlideButtonsExtender(IGraphicControlsFactory controlsFactory)
        {
            _controlsFactory = controlsFactory;
        }

        #endregion

        #region Public members

        /// <summary>
        /// Set by Extend; null until Extend has run.
        /// </summary>
        public ISlideButtonContainer MapButton { get; private set; }
        public ISlideButtonContainer LayoutButton { get; private set; }
        
        public event EventHandler SkinApplied;

        public TemplateForm Extend(TemplateForm form)
        {
            // A second call is logged as a failure and returns the given form untouched, keeping
            // the first form and buttons.
            if (_form != null)
            {
                Guard.LogAndFail("[SlideButtonsExtender] Attempt to call the Extend method for the second time.");
                return form;
            }

            _form = Guard.ArgumentNotNull(form, "form");

            // Bottom vertical alignment for the map button, which is anchored to the monitor
            // view's bottom edge.
            MapButton = _controlsFactory.CreateSlideButtonContainer(MAP_VIEW_BUTTON_SKIN_ID, VerticalAlignment.Bottom);
            MapButton.ButtonText = StringResources.SlideButton_Map_Text;
            MapButton.TitleText = StringResources.SlideButton_Map_Title_Text;

            IGraphicControl rootPaneContent = getVideoMonitorView();
            Guard.LogAndAssert(rootPaneContent != null, "[SlideButtonsExtender] Can not find VideoMonitorView in rootPane controls");

            // Zero offsets make the button's bottom and right edges coincide exactly with those of
            // the monitor view.
            _form.RootLayout.SetConstraint(Edge.Bottom, MapButton, 0, Edge.Bottom, rootPaneContent);
            _form.RootLayout.SetConstraint(Edge.Right, MapButton, 0, Edge.Right, rootPaneContent);

            // Constraints are registered before the control is added to the form.
            _form.AddControls(MapButton);

            LayoutButton = _controlsFactory.CreateSlideButtonContainer(LAYOUT_VIEW_BUTTON_SKIN_ID, VerticalAlignment.Top);
            LayoutButton.ButtonText = StringResources.SlideButton_Layout_Text;
            LayoutButton.TitleText = StringResources.SlideButton_Layout_Title_Text;

            Guard.LogAndAssert(rootPaneContent != null, "[LayoutViewButtonExtender] Can not find VideoMonitorView in rootPane controls");

            // Layout button sits at the top-left corner of the monitor view.
            _form.RootLayout.SetConstraint(Edge.Top, LayoutButton, 0, Edge.Top, rootPaneContent);
            _form.RootLayout.SetConstraint(Edge.Left, LayoutButton, 0, Edge.Left, rootPaneContent);

            _form.AddControls(LayoutButton);

            return _form;
        }

        /// <summary>
        /// Gets the video monitor view.
        /// </summary>
        private IGraphicControl getVideoMonitorView()
        {
            // Searches the root pane's controls for one that implements IVideoMonitorView, which
            // serves as the anchor for both buttons.
            return _form.RootPane.Controls.FindControl(ctrl => ctrl is IVideoMonitorView);
        }

        public void SetWidgetConstraints(SpringLayout layout, IWidget widget)
        {
            
        }

        /// <summary>
        /// Returns the size unchanged, so this extender adds no minimum-size demand on the video
        /// monitor.
        /// </summary>
        public Size UpdateVideoMonitorMinSize(Size minSize)
        {
            return minSize;
        }

        public void Dispose()
        {

        }
        #endregion
    }
}
