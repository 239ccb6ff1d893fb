/*
 * Hosts an HSV colour-selection control, created by the factory, inside a parameter view and
 * passes its selected-area changes straight through as the view's ValueChanged event. Mouse-wheel
 * events from the HSV control are passed on to the view's own wheel handling. Each time a skin is
 * applied, the control is resized and the header label and HSV control are placed again in the
 * spring layout.
 */
using System;
using System.Drawing;

using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.HsvControl;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.Factories;

namespace DRAREREX.Framework.UI.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView
{
    public class ColorRangeParameterView : BaseParameterView, IColorRangeParameterView
    {
        #region Constructors
        public ColorRangeParameterView(IUIControlsFactory factory, IGraphicControlRenderer renderer)
            : base(factory, renderer)
        {
            // HsvControl must be set here before anything subscribes to ValueChanged, because both
            // event accessors dereference it.
            HsvControl = factory.CreateHSVControl();
            HsvControl.MouseWheel += hsvControl_MouseWheel;
            Controls.Add(HsvControl);
        }
        #endregion

        #region Public
        public IHsvControl HsvControl
        { 
            get; 
            private set; 
        }
        
        /// <summary>
        /// The view keeps no delegate list of its own: handlers are attached directly to
        /// HsvControl.SelectedAreaChanged, so the sender they receive is whatever that control
        /// passes.
        /// </summary>
        public event EventHandler ValueChanged
        {
            add{ HsvControl.SelectedAreaChanged += value;}
            remove{ HsvControl.SelectedAreaChanged -= value;}
        }
        #endregion

        #region Protected
        protected override void OnSkinApplied()
        {
            // The size is set before the constraints are rebuilt, so the layout works with the
            // fixed 120 by 120 control.
            HsvControl.Size = new Size(120,120);
            setConstraints();
            base.OnSkinApplied();
        }
        #endregion

        #region Private
        private void setConstraints()
        {
            // Both controls are taken out of the layout first and then given new constraints.
            SpringLayout.RemoveLayoutControl(HeaderLabel);
            SpringLayout.RemoveLayoutControl(HsvControl);

            SpringLayout.SetConstraint(Edge.Left, HsvControl, 0, Edge.Left, this);
            // These constraints stack the parts from top to bottom: the header at the top, the HSV
            // control Offset below it, and RemoveParameterButton Offset below the HSV control.
            SpringLayout.SetConstraint(Edge.Bottom, HsvControl, -Offset, Edge.Top, RemoveParameterButton);
            SpringLayout.SetConstraint(Edge.Left, HeaderLabel, 0, Edge.Left, this);
            SpringLayout.SetConstraint(Edge.Right, HeaderLabel, 0, Edge.Right, this);
            SpringLayout.SetConstraint(Edge.Bottom, HeaderLabel, -Offset, Edge.Top, HsvControl);
            SpringLayout.SetConstraint(Edge.Top, HeaderLabel, 0, Edge.Top, this);

        }

        private void hsvControl_MouseWheel(object sender, DRAREREX.Framework.Utility.ChainedMouseEventArgs e)
        {
            // Wheel input over the HSV control is handled as if it came to this view.
            this.OnMouseWheel(e);
        }
        #endregion
    }
}
