/*
 * Shows a single-line text label and an info icon on a composite background button, with the icon
 * skin chosen by the caller. The constructor makes the control visible, installs a SpringLayout
 * and creates both children through the factory. Once the skin is applied, the icon is pinned to
 * the top-left and the label to the left, right and top edges, inset by the style's text margins.
 * Unlike the multi-line view, changing InfoText only updates the label and never resizes the
 * panel.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.InfoPanel;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Layouts;
using System;
using DRAREREX.Framework.UI.OEM;

namespace DRAREREX.Framework.UI.GraphicControls.InfoPanel
{
    /// <summary>
    /// An info panel with single line text and info icon.
    /// </summary>
    public class InfoPanelSingleLineView : CompositeBackgroundButton, IInfoPanelView
    {
        #region Constants

        /// <summary>
        /// Skin ID the factory receives when it creates the inner text label.
        /// </summary>
        public const String TEXT_SKIN_ID = "{8AAD02CB-1927-4FCD-8635-642CF1E4E945}";

        #endregion

        #region Private Fields

        private readonly Contracts.GraphicControls.Label.ILabel _infoTextLabel;
        private readonly Contracts.GraphicControls.Button.CompositeBackgroundButton.ICompositeBackgroundButton _infoIcon;
        private readonly SpringLayout _layout;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets text.
        /// </summary>
        public String InfoText
        {
            get => _infoTextLabel.Text;

            // The panel's size stays as it is; only the label updates.
            set => _infoTextLabel.Text = value;
        }

        #endregion

        #region Constructor

        public InfoPanelSingleLineView(string skinId, string infoIconSkinId, IImageButtonRenderer renderer,
                                       IGraphicControlsFactory factory)
            : base(skinId, factory, renderer)
        {
            // The control is made visible explicitly here; the multi-line view does not do this.
            IsVisible = true;
            _layout = new SpringLayout();
            Layout = _layout;

            _infoTextLabel = factory.CreateLabel(TEXT_SKIN_ID);
            // Copies the base control's Text once; after that the label is changed only through
            // InfoText.
            _infoTextLabel.Text = Text;
            // The icon's skin comes from the caller, so each instance can show a different icon.
            _infoIcon = factory.CreateCompositeBackgroundButton(infoIconSkinId);

            Controls.Add(_infoTextLabel);
            Controls.Add(_infoIcon);
        }

        #endregion

        #region Event Handlers

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();
            // Runs after the base skin has been applied, so the margins are read from the skinned
            // style.
            updateConstraints();
        }

        #endregion

        #region Layout Calculations
        private void updateConstraints()
        {
            // Icon offsets of 4 from the top and 3 from the left, both measured from this
            // control's corresponding edges.
            _layout.SetConstraint(Edge.Top,   _infoIcon, 4, Edge.Top,  this);
            _layout.SetConstraint(Edge.Left,  _infoIcon, 3, Edge.Left, this);
            // The label is bound horizontally on both sides and at the top only; with no bottom
            // constraint, its height is left to the label itself, which fits a single line.
            _layout.SetConstraint(Edge.Left,  _infoTextLabel, SimpleButtonStyle.TextMargin.Left,       Edge.Left,  this);
            _layout.SetConstraint(Edge.Right,  _infoTextLabel, -SimpleButtonStyle.TextMargin.Right, Edge.Right,    this);
            _layout.SetConstraint(Edge.Top,    _infoTextLabel, SimpleButtonStyle.TextMargin.Top,        Edge.Top,     this);
        }

        #endregion
    }
}
