/*
 * Lets the user enter a comment for an alarm in a dialog with a caption label above a multi-line
 * text box, and relabels the apply button as save. Each call to Show empties the text and rechecks
 * whether save is enabled. Each text change repeats that check, so save is enabled only while the
 * trimmed text is non-empty. UpdateConstraint places the label and the box at the top of the
 * content panel and positions the dialog buttons relative to the box.
 */
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark
{
    using Label = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Label;
    public class AlarmCommentDialog : Dialog.BaseContextDialog, IAlarmCommentDialog
    {
        public const string SKIN_ID = "{66147BB1-4DCC-4F2E-874D-3570041BC6F8}";

        private readonly Label _labelNotes = new Label(null);
        /// <summary>
        /// Holds the comment itself: Notes reads and writes this box's Text directly, so there is
        /// no separate copy to keep in step.
        /// </summary>
        private readonly TextBox _notes = new TextBox(true, true);

        public AlarmCommentDialog(IUIControlsFactory factory, IGraphicControlRenderer renderer)
            : base(SKIN_ID, factory, renderer)
        {
            Caption = StringResources.AlarmCommentDialog_AddComment;
        }

        /// <summary>
        /// Public read with a private setter, so callers can only read the entered comment and only
        /// Show resets it.
        /// </summary>
        public string Notes
        {
            get
            {
                return _notes.Text;
            }

            private set
            {
                _notes.Text = value;
            }
        }

        public override void Show(IBaseRootPane rootPane, ContentAlignment alignment, Point location)
        {
            // Clears any comment left from an earlier opening. The enabled check right after makes
            // save start disabled without relying on the change event.
            Notes = string.Empty;
            updateApplyButtonEnabled();
            base.Show(rootPane, alignment, location);
        }

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();
            // Focus is requested only after the base has applied the skin, so the box is already
            // styled when it takes focus.
            _notes.RequestFocus();
        }

        protected override void UpdateControlsVisibility()
        {
        }

        public void SetFocusOnText()
        {
            // A disabled box is skipped, so focus never moves to a control that cannot take input.
            if (_notes.IsEnabled is false)
            {
                return;
            }

            _notes.RequestFocus();
        }

        protected override void InitControls()
        {
            base.InitControls();
            ApplyButton.Text = StringResources.Global_Save;

            _labelNotes.Text = StringResources.Global_Comment;
            ContentPanel.Controls.Add(_labelNotes);

            // The fixed height is 76. The width is given by the left and right constraints set in
            // UpdateConstraint.
            _notes.FixedSize = new Size(0, 76);
            _notes.MultiLine = true;
            _notes.TextChanged += notes_TextChanged;
            ContentPanel.Controls.Add(_notes);
        }

        protected override void UpdateConstraint()
        {
            // Old constraints are dropped first, so repeated layout passes do not stack duplicate
            // rules.
            ContentPanelLayout.DiscardConstraints();

            ContentPanelLayout.SetConstraint(Edge.Top, _labelNotes, 5, Edge.Top, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Left, _labelNotes, 0, Edge.Left, ContentPanel);

            ContentPanelLayout.SetConstraint(Edge.Top, _notes, 5, Edge.Bottom, _labelNotes);
            ContentPanelLayout.SetConstraint(Edge.Left, _notes, 0, Edge.Left, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Right, _notes, 0, Edge.Right, ContentPanel);

            SetButtonsConstraint(_notes);
        }

        private void notes_TextChanged(object sender, EventArgs e)
        {
            updateApplyButtonEnabled();
        }

        private void updateApplyButtonEnabled()
        {
            // Whitespace counts as empty: "   " trims to "" and disables save, while " ok " trims
            // to "ok" and enables it.
            ApplyButton.IsEnabled = !_notes.Text.Trim().IsNullOrEmpty();
        }
    }
}
