/*
 * A sliding top panel that holds an icon, an info label and a close button, placed with spring
 * constraints. The constructor adds the three children, sets a hand cursor and starts with an
 * empty ConcurrentDictionary of previous layout data. Once a skin is applied, the constraints are
 * rebuilt and the layout invalidated before the base handler runs. A click anywhere on the panel,
 * or a call to OpenPreviousLayout, passes RequestToOpenPreviousLayout to CallHelper.Call. Close
 * requests are wired straight to the close button's Click, and Info reads and writes the label's
 * text.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.TabbedToolbar;
using IGraphicControl = DRAREREX.Framework.UI.Contracts.GraphicControls.IGraphicControl;
using IGraphicControlRenderer = DRAREREX.Framework.UI.Contracts.GraphicControls.IGraphicControlRenderer;
using ILabel = DRAREREX.Framework.UI.Contracts.GraphicControls.Label.ILabel;
using ISimpleButton = DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ISimpleButton;
using IImageBox = DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox.IImageBox;
using IAutoLayoutPanel = DRAREREX.Framework.UI.Contracts.GraphicControls.AutoLayoutPanel.IAutoLayoutPanel;
using DRAREREX.Framework.UI.Contracts.Factories;
using System.Collections.Generic;
using System.Collections.Concurrent;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.Framework.UI.GraphicControls.AutoLayoutPanel
{
    public class AutoLayoutPanel : BaseSlidingTopPanel, IAutoLayoutPanel
    {
        private readonly IGraphicControl _leftIcon;
        private readonly ILabel _saveInfoLabel;
        private readonly ISimpleButton _closePanelButton;

        public IDictionary<int, PreviousLayoutData> PreviousLayoutsData { get; set; }

        public DRAREREX.BusinessLayer.Contracts.LogicalObjects.ILayout PreviousLayout { get; set; }

        public int PreviousLayoutPagingActive { get; set; }
        public event EventHandler PreviousLayoutsCleared;
        /// <summary>
        /// Passes PreviousLayoutsCleared and this panel to CallHelper.Call; nothing in this class
        /// calls it.
        /// </summary>
        public void OnPreviousLayoutsCleared()
        {
            CallHelper.Call(PreviousLayoutsCleared, this);
        }
        public void OpenPreviousLayout()
        {
            CallHelper.Call(this, RequestToOpenPreviousLayout);
        }
        /// <summary>
        /// No backing field: handlers are attached to and detached from the close button's Click
        /// event itself, so the button, not the panel, decides when they run.
        /// </summary>
        public event EventHandler RequestToClose
        {
            add { _closePanelButton.Click += value; }
            remove { _closePanelButton.Click -= value; }
        }

        public event EventHandler RequestToOpenPreviousLayout;

        public string Info
        {
            get { return _saveInfoLabel.Text; }
            set { _saveInfoLabel.Text = value; }
        }

        /// <summary>
        /// Each child is checked with Guard before any use, then added to Controls so the spring
        /// constraints can refer to it.
        /// </summary>
        public AutoLayoutPanel(string skinId, IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory,
            IGraphicControl leftIcon, ILabel saveInfoLabel, ISimpleButton closePanel)
            : base(skinId, renderer, layerFactory)
        {
            _leftIcon = Guard.ArgumentNotNull(leftIcon, "leftIcon");
            _saveInfoLabel = Guard.ArgumentNotNull(saveInfoLabel, "saveInfoLabel");
            _closePanelButton = Guard.ArgumentNotNull(closePanel, "closePanel");

            addControls();

            this.SetCursor(Cursors.Hand);
            // A concurrent dictionary, though the setter lets callers replace it with any
            // IDictionary.
            PreviousLayoutsData = new ConcurrentDictionary<int, PreviousLayoutData>();
        }

        protected override void OnSkinApplied()
        {
            // The constraints read the panel's Padding, so they are rebuilt on each skin
            // application and then the layout is invalidated.
            setConstraints();
            InvalidateLayout();
            base.OnSkinApplied();
        }

        /// <summary>
        /// The whole panel acts as one button: any click asks to open the previous layout before
        /// normal click handling.
        /// </summary>
        protected override void OnMouseClick(ChainedMouseEventArgs e)
        {
            CallHelper.Call(this, RequestToOpenPreviousLayout);
            base.OnMouseClick(e);
        }
        #region Layout

        private void setConstraints()
        {
            // Clearing first means a repeated skin application starts from an empty constraint
            // set.
            SpringLayout.DiscardConstraints();
            _saveInfoLabel.Padding = new Padding(0, 1, 0, 1);

            //_leftIcon
            SpringLayout.SetConstraint(Edge.Left, _leftIcon, 0, Edge.Left, this);
            SpringLayout.SetConstraint(Edge.Top, _leftIcon, 0, Edge.Top, this);

            //_saveInfoLabel
            SpringLayout.SetConstraint(Edge.Left, _saveInfoLabel, 0, Edge.Right, _leftIcon);
            // The label stretches between the icon's right edge and the button's left edge, so it
            // takes whatever width the other two leave.
            SpringLayout.SetConstraint(Edge.Right, _saveInfoLabel, 0, Edge.Left, _closePanelButton);
            SpringLayout.SetConstraint(Edge.Top, _saveInfoLabel, 0, Edge.Top, this);

            //_closePanelButton
            SpringLayout.SetConstraint(Edge.Right, _closePanelButton, -Padding.Right, Edge.Right, this);
            SpringLayout.SetConstraint(Edge.Top, _closePanelButton, Padding.Top, Edge.Top, this);
        }

        private void addControls()
        {
            Controls.Add(_leftIcon);
            Controls.Add(_saveInfoLabel);
            Controls.Add(_closePanelButton);
        }

        #endregion
    }
}
