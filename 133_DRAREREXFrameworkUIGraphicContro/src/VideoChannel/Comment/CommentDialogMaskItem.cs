/*
 * Shows one DateTime position as a list row: a disabled label holds the position as text and a
 * button asks for the row to be removed. The label text is set once in the constructor, using the
 * full date-time pattern of the current thread's culture. A click on the button raises
 * RemoveRequested with the row as sender, and the row stays in place. A SpringLayout puts the
 * button 15 units in from the right edge and centres it vertically. The label runs from the row's
 * left, top and bottom edges to the button's left edge.
 */
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using System;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment
{
    public class CommentDialogMaskItem : Widget.Widget, ICommentDialogMaskItem
    {
        #region Constants
        /// <summary>
        /// Skin ids passed to the controls factory when the label and the remove button are
        /// created.
        /// </summary>
        public const string LABEL_SKIN_ID = "{84572195-0135-495A-B9C8-740CE8501F9F}";
        public const string REMOVE_BUTTON_SKIN_ID = "{4B7D2794-38DF-44D9-8046-DACF294F3660}";
        #endregion

        private readonly ILabel _label;
        private readonly ISimpleButton _removeButton;

        public event EventHandler RemoveRequested;

        public CommentDialogMaskItem(DateTime position, string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory controlsFactory) : base(skinId, renderer, controlsFactory.LayerFactory)
        {
            Position = position;

            _label = controlsFactory.CreateLabel(LABEL_SKIN_ID, true);
            // The culture is read only here, so a culture change after construction does not
            // reformat the text.
            _label.Text = position.ToString(global::System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.FullDateTimePattern);
            _label.IsEnabled = false;
            Controls.Add(_label);

            _removeButton = controlsFactory.CreateSimpleButton(REMOVE_BUTTON_SKIN_ID);
            _removeButton.Click += removeButton_Click;
            Controls.Add(_removeButton);

            SpringLayout layout = new SpringLayout();
            Layout = layout;

            layout.SetConstraint(Edge.VerticalCenter, _removeButton, 0, Edge.VerticalCenter, this);
            // The negative offset puts the button's right edge 15 units inside the row's right
            // edge.
            layout.SetConstraint(Edge.Right, _removeButton, -15, Edge.Right, this);
            layout.SetConstraint(Edge.Top, _label, 0, Edge.Top, this);
            layout.SetConstraint(Edge.Left, _label, 0, Edge.Left, this);
            layout.SetConstraint(Edge.Bottom, _label, 0, Edge.Bottom, this);
            // The label's right edge is tied to the button's left edge, so a wider button leaves
            // less room for the label.
            layout.SetConstraint(Edge.Right, _label, 0, Edge.Left, _removeButton);
        }

        /// <summary>
        /// Assigned once in the constructor and never changed afterwards.
        /// </summary>
        public DateTime Position { get; private set; }

        private void removeButton_Click(object sender, EventArgs e)
        {
            // Passes this row as the sender, so a listener can tell which row's button was
            // clicked.
            CallHelper.Call(RemoveRequested, this);
        }

        protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
        {
            base.OnDraw(graphics, selector);
        }
    }
}
