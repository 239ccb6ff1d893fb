/*
 * Adds a full-size telemetry area-zoom view to a template form and exposes an area-zoom controller
 * bound to that view. Extend runs once per instance: it creates the view from the form's controls
 * factory, subscribes to its SkinApplied event, builds the controller on the view, adds the view
 * to the root pane and pins it to all four edges. The view's SkinApplied is re-raised with this
 * extender as sender, and Dispose detaches the view and stops the controller.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Controllers.Monitor;
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.AreaZoomView;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Application.Common
{
    public partial class AreaZoomExtender : IFormExtender, IDisposable
    {
        /// <summary>
        /// Skin identifier passed to the controls factory when the zoom view is created.
        /// </summary>
        public const string AREA_ZOOM_VIEW_SKIN_ID = "{D344425A-DF52-4334-990F-1A92E9BF8234}";

        private ITelemetryAreaZoomView _view;
        private IGraphicControlsFactory _controlsFactory;
        private TemplateForm _form;

        public IAreaZoomController AreaZoomController { get; private set; }

        public event EventHandler SkinApplied;

        public TemplateForm Extend( TemplateForm form )
        {
            // A second call is rejected: the failure is logged through Guard and the form is
            // returned without being extended again.
            if ( _form != null )
            {
                Guard.LogAndFail( "[AreaZoomExtender] Attempt to call the Extend method for the second time." );
                return form;
            }

            // _form is set before the view exists, so Dispose can use _form whenever _view is
            // non-null.
            _form = Guard.ArgumentNotNull( form, "form" );
            _controlsFactory = form.ControlsFactory;


            initializeView();
            initializeController();

            _form.RootPane.Controls.Add( _view );

            setFormControlsConstraint();

            return _form;
        }

        public void SetWidgetConstraints( SpringLayout layout, IWidget widget )
        {
        }

        public Size UpdateVideoMonitorMinSize( Size minSize )
        {
            return minSize;
        }

        public void Dispose()
        {
            // Before Extend both members are null, so Dispose does nothing; after it, the view is
            // removed from the root layout and its handler detached.
            if ( _view != null )
            {
                _form.RootLayout.RemoveLayoutControl(_view);
                _view.SkinApplied -= view_SkinApplied;
            }
            if ( AreaZoomController != null )
            {
                AreaZoomController.Stop();
            }
        }

        private void initializeView()
        {
            _view = _controlsFactory.CreateTelemetryAreaZoomView( AREA_ZOOM_VIEW_SKIN_ID );
            _view.SkinApplied += view_SkinApplied;
        }

        private void initializeController()
        {
            AreaZoomController = new AreaZoomController( _view );
        }

        private void setFormControlsConstraint()
        {
            var layout = _form.RootLayout;
            IWidget container = _form.RootPane;

            // Zero offsets against the matching edges of the root pane make the view fill the
            // whole pane.
            layout.SetConstraint(Edge.Top, _view, 0, Edge.Top, container);
            layout.SetConstraint(Edge.Left, _view, 0, Edge.Left, container);
            layout.SetConstraint(Edge.Right, _view, 0, Edge.Right, container);
            layout.SetConstraint(Edge.Bottom, _view, 0, Edge.Bottom, container);         
        }

        private void view_SkinApplied( object sender, EventArgs e )
        {
            onSkinApplied();
        }

        private void onSkinApplied()
        {
            Framework.Utility.CallHelper.Call( SkinApplied, this );
        }
    }
}
