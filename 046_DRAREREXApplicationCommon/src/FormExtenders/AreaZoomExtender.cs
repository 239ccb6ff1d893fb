/*
 * Fills a form's root pane with a telemetry area-zoom view and drives it with an
 * AreaZoomController. ExtendForm creates the skinned view, wraps it in the controller, adds it to
 * the pane and pins the view's four edges to the pane's edges, so the view takes the pane's full
 * size. The view's SkinApplied event is relayed through OnSkinApplied. Dispose undoes this by
 * removing the view from the layout, unsubscribing and stopping the controller.
 */
using System;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.AreaZoomView;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Controllers.Monitor;

namespace DRAREREX.Application.Common.FormExtenders
{
    public class AreaZoomExtender : BaseFormExtender
    {
        #region Constants
        public const string AREA_ZOOM_VIEW_SKIN_ID = "{D344425A-DF52-4334-990F-1A92E9BF8234}";
        #endregion

        #region Fields
        private ITelemetryAreaZoomView _view;
        private IGraphicControlsFactory _controlsFactory;
        #endregion

        #region Properties
        public IAreaZoomController AreaZoomController { get; private set; }
        #endregion

        #region Methods
        protected override void ExtendForm(TemplateForm form)
        {
            _controlsFactory = form.ControlsFactory;

            // The view must exist before the controller, because the controller is constructed
            // around _view.
            initializeView();
            initializeController();

            form.RootPane.Controls.Add(_view);

            setFormControlsConstraint();
        }

        public override void Dispose()
        {
            if (_view != null)
            {
                Form.RootLayout.RemoveLayoutControl(_view);
                _view.SkinApplied -= view_SkinApplied;
            }

            // The null-conditional call covers disposal when ExtendForm never created the
            // controller.
            AreaZoomController?.Stop();

            base.Dispose();
        }

        private void initializeView()
        {
            _view = _controlsFactory.CreateTelemetryAreaZoomView(AREA_ZOOM_VIEW_SKIN_ID);
            _view.SkinApplied += view_SkinApplied;
        }

        private void initializeController()
        {
            AreaZoomController = new AreaZoomController(_view);
        }

        private void setFormControlsConstraint()
        {
            var rootLayout = Form.RootLayout;
            var rootPane = Form.RootPane;

            // Zero offsets on all four edges make the view track the pane's bounds exactly as the
            // pane resizes.
            rootLayout.SetConstraint(Edge.Top, _view, 0, Edge.Top, rootPane);
            rootLayout.SetConstraint(Edge.Left, _view, 0, Edge.Left, rootPane);
            rootLayout.SetConstraint(Edge.Bottom, _view, 0, Edge.Bottom, rootPane);
            rootLayout.SetConstraint(Edge.Right, _view, 0, Edge.Right, rootPane);
        }

        private void view_SkinApplied(object sender, EventArgs e)
        {
            OnSkinApplied();
        }
        #endregion
    }
}
