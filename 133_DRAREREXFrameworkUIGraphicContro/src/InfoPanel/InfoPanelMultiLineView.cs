/*
 * Shows a text label next to an info icon on a composite background button, and resizes itself to
 * fit wrapped text. The constructor creates both children through the factory and installs a
 * SpringLayout. Once the skin is applied, the children are pinned to this control's edges using
 * the style's text margins. Setting InfoText writes the label and then resizes the panel through
 * getPreferredSize. That method measures the text inside the available area, adds the margins
 * back, and clamps the result to the parent's size.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.InfoPanel;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.OEM;
using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.InfoPanel
{
    /// <summary>
    /// An info panel with mutiline text and info icon.
    /// </summary>
    public class InfoPanelMultiLineView : CompositeBackgroundButton, IInfoPanelView
    {
        #region Constants

        /// <summary>
        /// Skin ID the factory receives when it creates the inner text label.
        /// </summary>
        public const String TEXT_SKIN_ID = "{0507D631-DE17-4D6F-84AA-231DC252CAFD}";

        #endregion

        #region Private Fields

        private readonly Contracts.GraphicControls.Label.ILabel _infoTextLabel;
        private readonly Contracts.GraphicControls.Button.CompositeBackgroundButton.ICompositeBackgroundButton _infoIcon;
        /// <summary>
        /// This same instance is assigned to Layout, so the constraints set in updateConstraints
        /// are the ones that position the children.
        /// </summary>
        private readonly SpringLayout _layout;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets text.
        /// </summary>
        public String InfoText
        {
            get => _infoTextLabel.Text;

            set
            {
                // The label is written first so that getPreferredSize measures the new text;
                // updateBounds then keeps the current location and changes only the size.
                _infoTextLabel.Text = value;
                updateBounds();
            }
        }

        #endregion

        #region Constructor

        public InfoPanelMultiLineView(string skinId, IImageButtonRenderer renderer,  IGraphicControlsFactory factory)
            : base(skinId, factory, renderer)
        {
            _layout = new SpringLayout();
            Layout = _layout;
            _infoTextLabel = factory.CreateLabel(TEXT_SKIN_ID);
            // Seeds the label with the base control's Text; after this the two are not linked, and
            // callers change the label through InfoText.
            _infoTextLabel.Text = Text;
            // The icon skin ID is fixed in this class, whereas the single-line view takes it as a
            // constructor argument.
            _infoIcon = factory.CreateCompositeBackgroundButton("{02E05AD6-1783-434E-A3D4-544EE31EE86A}");
            Controls.Add(_infoTextLabel);
            Controls.Add(_infoIcon);
        }

        #endregion

        #region Event Handlers

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();
            // Constraints are set after the base has applied the skin, so they read the margins
            // from the skinned style.
            updateConstraints();
        }

        #endregion

        #region Layout Calculations
        private void updateConstraints()
        {
            // Pins the icon's top-left corner 4 units below and 3 units right of this control's
            // top-left corner.
            _layout.SetConstraint(Edge.Top,  _infoIcon, 4, Edge.Top,  this);
            _layout.SetConstraint(Edge.Left, _infoIcon, 3, Edge.Left, this);

            // The label is tied to all four edges, inset by the matching text margin; the right
            // inset is negated so that it points inward from the right edge.
            _layout.SetConstraint(Edge.Left,   _infoTextLabel, SimpleButtonStyle.TextMargin.Left,   Edge.Left,   this);
            _layout.SetConstraint(Edge.Right,  _infoTextLabel, -SimpleButtonStyle.TextMargin.Right, Edge.Right,  this);
            _layout.SetConstraint(Edge.Top,    _infoTextLabel, SimpleButtonStyle.TextMargin.Top,    Edge.Top,    this);
            _layout.SetConstraint(Edge.Bottom, _infoTextLabel, SimpleButtonStyle.TextMargin.Bottom, Edge.Bottom, this);
        }

        protected override Size GetPreferredSize(Size proposedSize)
        {
            // The proposed size from the layout system is ignored; the size always comes from
            // measuring the current text.
            return getPreferredSize();
        }

        private void updateBounds()
        {
            var preferredSize = getPreferredSize();
            SetBounds(Location.X, Location.Y, preferredSize.Width, preferredSize.Height);
        }


        /// <summary>
        /// Example: with own size empty, a parent of 300x100 and margins of 20 horizontal and 10
        /// vertical, the text is measured within 280x90. A measured 250x40 then becomes 270x50,
        /// which fits inside the parent and is returned as is.
        /// </summary>
        private Size getPreferredSize()
        {
            // A hidden panel takes no space.
            if (!IsVisible)
                return Size.Empty;

            // Falls back to the parent's size only while this control has no size of its own.
            var proposedSize = Size;
            if(proposedSize.IsEmpty && Parent != null)
                proposedSize = Parent.Size;

            // The margins are removed only from a non-empty area; an empty size is passed to
            // MeasureText unchanged.
            if (!proposedSize.IsEmpty)
            {
                proposedSize.Width  -= SimpleButtonStyle.TextMargin.Horizontal;
                proposedSize.Height -= SimpleButtonStyle.TextMargin.Vertical;
            }

            // Measures InfoText with the label's own font and format flags, so the panel size
            // matches what the label draws.
            var size = TextureManager.MeasureText(InfoText, _infoTextLabel.Style.FontParams.Font, _infoTextLabel.Style.TextFormat, proposedSize);
            var textureSize = new Size(size.Width + SimpleButtonStyle.TextMargin.Horizontal,
                                       size.Height + SimpleButtonStyle.TextMargin.Vertical);
            
            if(Parent == null)
                return textureSize;

            // The result never exceeds the parent in either dimension, even if the text then needs
            // more room.
            var parentSize = Parent.Size;
            textureSize = new Size(Math.Min(textureSize.Width, parentSize.Width),
                                   Math.Min(textureSize.Height, parentSize.Height));
            return textureSize;
        }

        #endregion
    }
}
