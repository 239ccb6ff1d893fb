/*
 * Builds one row of a combobox list: a disabled label showing the text, plus a button that turns
 * its click into a RemoveRequested event. A spring layout stretches the label over the row and
 * keeps the button vertically centred 10 px inside the right edge. Mouse down and up are marked
 * trapped before base handling. A background set through SetBackgroundImage is stored and put back
 * after skinning.
 */
namespace DRAREREX.Framework.UI.GraphicControls.Combobox
{
    using global::System;

    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Combobox;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
    using DRAREREX.Framework.UI.Contracts.LayoutManager;
    using DRAREREX.Framework.UI.Layouts;
    using DRAREREX.Framework.Utility;

    public class ComboboxItem : Widget.Widget, IComboboxItem
    {
        #region Public Constants

        public const string LABEL_SKIN_ID = "{1FBE13B6-55D7-412A-A609-D593CE7035FF}";

        public const string REMOVE_BUTTON_SKIN_ID = "{3567BC91-A433-4020-94D4-8065E40011FC}";

        #endregion

        #region Constructors and Destructors

        public ComboboxItem(
            string text, 
            IGraphicControlRenderer renderer, 
            IGraphicControlsFactory controlsFactory, 
            bool isRemovable)
            : this(text, renderer, controlsFactory, isRemovable, string.Empty)
        {
        }

        /// <summary>
        /// A null or empty labelSkinId falls back to LABEL_SKIN_ID; the remove button always uses
        /// REMOVE_BUTTON_SKIN_ID.
        /// </summary>
        public ComboboxItem(string text, IGraphicControlRenderer renderer, IGraphicControlsFactory controlsFactory, bool isRemovable, string labelSkinId)
            : base(renderer, controlsFactory.LayerFactory)
        {
            _label = controlsFactory.CreateLabel(string.IsNullOrEmpty(labelSkinId) ? LABEL_SKIN_ID : labelSkinId);
            _label.Text = text;
            _label.IsEnabled = false;
            Controls.Add(_label);

            // The button is created and added even when isRemovable is false, and only its
            // visibility changes, so the constraints below always have a real target.
            _removeButton = controlsFactory.CreateSimpleButton(REMOVE_BUTTON_SKIN_ID);
            _removeButton.Click += removeButton_Click;
            _removeButton.IsVisible = isRemovable;
            Controls.Add(_removeButton);

            var layout = new SpringLayout();

            Layout = layout;

            layout.SetConstraint(Edge.VerticalCenter, _removeButton, 0, Edge.VerticalCenter, this);
            layout.SetConstraint(Edge.Right, _removeButton, -10, Edge.Right, this);
            layout.SetConstraint(Edge.Top, _label, 0, Edge.Top, this);
            layout.SetConstraint(Edge.Left, _label, 0, Edge.Left, this);

            // Top, left and bottom of the label follow the row; only its right edge depends on
            // removability.
            layout.SetConstraint(Edge.Bottom, _label, 0, Edge.Bottom, this);

            if (isRemovable)
            {
                // Ending the label at the button's left edge keeps the text out of the button's
                // area; without removal the label runs to the row's right edge.
                layout.SetConstraint(Edge.Right, _label, 0, Edge.Left, _removeButton);
            }
            else
            {
                layout.SetConstraint(Edge.Right, _label, 0, Edge.Right, this);
            }

            Layer = controlsFactory.LayerFactory.GetTopLayer();
        }

        #endregion

        #region Public Events

        public event EventHandler RemoveRequested;

        #endregion

        #region Public Properties

        public string Text => _label.Text;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Trapped is set before the base call, so base processing already sees the event as
        /// trapped; ProcessMouseUp does the same.
        /// </summary>
        public override void ProcessMouseDown(ChainedMouseEventArgs e)
        {
            e.Trapped = true;
            base.ProcessMouseDown(e);
        }

        
        public override void ProcessMouseUp(ChainedMouseEventArgs e)
        {
            e.Trapped = true;
            base.ProcessMouseUp(e);
        }

        /// <summary>
        /// Stored in the field so OnSkinApplied can assign it again; passing null clears the row's
        /// background.
        /// </summary>
        public void SetBackgroundImage(ICompositeBackgroundImage backgroundImage)
        {
            _backgroundImage = backgroundImage;
            CompositeBackgroundImage = backgroundImage;
        }

        #endregion

        #region Methods

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();
            // Re-assigned after base skin handling, so the last image given to SetBackgroundImage
            // is what the row keeps after skinning.
            CompositeBackgroundImage = _backgroundImage;
        }

        #endregion

        #region Private Fields

        private readonly ISimpleButton _removeButton;
        private readonly ILabel _label;
        private ICompositeBackgroundImage _backgroundImage;

        #endregion

        #region Methods

        /// <summary>
        /// Raised with this row as sender; ComboboxMenu casts the sender back to ComboboxItem and
        /// forwards its Tag.
        /// </summary>
        private void OnRemoveRequested()
        {
            CallHelper.Call(RemoveRequested, this);
        }

        private void removeButton_Click(object sender, EventArgs e)
        {
            OnRemoveRequested();
        }

        #endregion
    }
}
