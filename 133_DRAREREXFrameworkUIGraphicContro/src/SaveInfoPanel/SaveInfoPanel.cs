/*
 * Shows a sliding top panel with an icon, a text label and a close button in one row. The
 * constructor checks that each child is non-null and adds it once. Each time a skin is applied,
 * the spring-layout constraints are rebuilt and the layout is invalidated. The panel's close event
 * and text pass straight through to the button's Click and the label's Text.
 */
using System;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SaveInfoPanel;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.GraphicControls.SaveInfoPanel
{
    /// <summary>
    /// Contains a label with the informative icon and a close button.
    /// </summary>
    public class SaveInfoPanel : TabbedToolbar.BaseSlidingTopPanel, ISaveInfoPanel
    {
        private readonly IGraphicControl _leftIcon;
        private readonly ILabel _saveInfoLabel;
        private readonly ISimpleButton _closePanelButton;

        /// <summary>
        /// Occurs when button for panel closing has been pressed.
        /// </summary>
        public event EventHandler RequestToClose
        {
            // The panel keeps no handler list of its own, so subscribing and unsubscribing act
            // directly on the button's Click.
            add => _closePanelButton.Click += value;

            remove => _closePanelButton.Click -= value;
        }

        /// <summary>
        /// Gets or sets informative text of label.
        /// </summary>
        public string Info
        {
            get => _saveInfoLabel.Text;
            set => _saveInfoLabel.Text = value;
        }

        /// <summary>
        /// <see cref="SaveInfoPanel"/> constructor.
        /// </summary>
        public SaveInfoPanel(
            string skinId,
            IGraphicControlRenderer renderer,
            IGraphicControlLayerFactory layerFactory,
            IGraphicControl leftIcon,
            ILabel saveInfoLabel,
            ISimpleButton closePanel)
            : base(skinId, renderer, layerFactory)
        {
            _leftIcon = Guard.ArgumentNotNull(leftIcon, nameof(leftIcon));
            _saveInfoLabel = Guard.ArgumentNotNull(saveInfoLabel, nameof(saveInfoLabel));
            _closePanelButton = Guard.ArgumentNotNull(closePanel, nameof(closePanel));

            addControls();
        }

        /// <summary>
        /// Occurs after the skins changes.
        /// </summary>
        protected override void OnSkinApplied()
        {
            // Constraints are rebuilt before invalidating so that the next layout pass reads the
            // current Padding values.
            setConstraints();
            InvalidateLayout();

            base.OnSkinApplied();
        }

        private void setConstraints()
        {
            // Clearing first leaves only the constraints set below in effect after each call.
            SpringLayout.DiscardConstraints();

            const int verticalPadding = 1;
            
            _saveInfoLabel.Padding = new(0, verticalPadding, 0, verticalPadding);

            SpringLayout.SetConstraint(Edge.Left, _leftIcon, 0, Edge.Left, this);
            SpringLayout.SetConstraint(Edge.Bottom, _leftIcon, 0, Edge.Bottom, this);

            // The label's width comes from sitting between the icon's right edge and the button's
            // left edge.
            SpringLayout.SetConstraint(Edge.Left, _saveInfoLabel, 0, Edge.Right, _leftIcon);
            SpringLayout.SetConstraint(Edge.Right, _saveInfoLabel, 0, Edge.Left, _closePanelButton);
            SpringLayout.SetConstraint(Edge.Bottom, _saveInfoLabel, 0, Edge.Bottom, this);

            // The button's right edge is offset by the negated right padding, and its bottom edge
            // by the top padding.
            SpringLayout.SetConstraint(Edge.Right, _closePanelButton, -Padding.Right, Edge.Right, this);
            SpringLayout.SetConstraint(Edge.Bottom, _closePanelButton, Padding.Top, Edge.Bottom, this);
        }

        private void addControls()
        {
            Controls.Add(_leftIcon);
            Controls.Add(_saveInfoLabel);
            Controls.Add(_closePanelButton);
        }
    }
}
