/*
 * Supplies the shared frame for a search parameter row: a header label and a remove button,
 * arranged by a spring layout. The constructor creates both controls through the factory, then
 * pins the button to the view's right edge and vertical centre, so derived views can place their
 * own editors relative to RemoveParameterButton. Removal requests and header text are forwarded
 * straight to the child controls.
 */
using System;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.FocusManagement;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using System.Drawing.Text;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView
{
    public abstract class BaseParameterView : Widget.Widget, IParameterView
    {
        #region Constants
        public const string HEADER_LABEL_SKIN_ID = "{06B6760B-7451-4DF0-9B7F-EF042AFAAD4E}";
        public const string REMOVE_PARAMETER_BUTTON_SKIN_ID = "{211860FD-CC47-448E-B86D-3C8F0D50BDCE}";
        #endregion

        #region Protected fields
        protected readonly IUIControlsFactory Factory;

        protected ILabel HeaderLabel;
        protected readonly SpringLayout SpringLayout;
        protected ISimpleButton RemoveParameterButton;
        #endregion

        #region Constructors
        /// <summary>
        /// Factory must be stored and SpringLayout installed before createControls and
        /// setConstraints run, because both read them; the button must exist before setConstraints
        /// anchors it.
        /// </summary>
        protected BaseParameterView(IUIControlsFactory factory, IGraphicControlRenderer renderer)
            : base(renderer, factory.LayerFactory)
        {
            Factory = factory.ArgumentNotNull("factory");
            Layout = SpringLayout = new SpringLayout();
            createControls();
            setConstraints();
        }
        #endregion

        #region IParameterView implementation
        /// <summary>
        /// Handlers are attached directly to the button's Click event, so the view keeps no
        /// subscriber list of its own.
        /// </summary>
        public event EventHandler RemoveRequested { add { RemoveParameterButton.Click += value; } remove { RemoveParameterButton.Click -= value; } }
        public string HeaderText { get { return HeaderLabel.Text; } set { HeaderLabel.Text = value; } }
        /// <summary>
        /// Plain stored value that derived views read as the horizontal gap between their controls
        /// when they build constraints.
        /// </summary>
        public int Offset { get; set; }
        #endregion

        #region Private methods
        private void createControls()
        {
            HeaderLabel = Factory.CreateLabel(HEADER_LABEL_SKIN_ID);
            HeaderLabel.AutoSize = true;
            HeaderLabel.IsEnabled = false;
            Controls.Add(HeaderLabel);

            RemoveParameterButton = Factory.CreateSimpleButton(REMOVE_PARAMETER_BUTTON_SKIN_ID);
            // Wheel turns over the button are re-raised on the view, so scrolling still reaches
            // the view when the pointer sits on the button.
            RemoveParameterButton.MouseWheel += RemoveParameterButton_MouseWheel;
            Controls.Add(RemoveParameterButton);
        }
        private void RemoveParameterButton_MouseWheel(object sender, ChainedMouseEventArgs e)
        {
            OnMouseWheel(e);
        }

        private void setConstraints()
        {
            SpringLayout.SetConstraint(Edge.VerticalCenter, RemoveParameterButton, 0, Edge.VerticalCenter, this);
            SpringLayout.SetConstraint(Edge.Right, RemoveParameterButton, 0, Edge.Right, this);
        }
        #endregion
    }
}
