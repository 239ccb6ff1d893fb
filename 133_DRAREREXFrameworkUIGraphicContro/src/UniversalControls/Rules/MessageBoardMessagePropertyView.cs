/*
 * Edits a message-board text message. It has checkboxes for showing the last event and the event
 * history, a multi-line text box, and buttons that open the standard font and colour dialogs.
 * Checkbox and text values live in their controls. TextFont and TextColor are plain properties:
 * each dialog starts from the current value and writes back only when the user confirms with OK.
 */
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using Color = System.Drawing.Color;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class MessageBoardMessagePropertyView : BaseRulePropertyView
    {
        #region Fields

        readonly CheckBox showLastEventCheck = new CheckBox("Button.CheckBox");
        readonly CheckBox showEventsCheck = new CheckBox("Button.CheckBox");
        readonly TextBox box = new TextBox(true, true) { MultiLine = true };
        readonly Button font = new Button("Button.Color.grayBTN", false);
        readonly Button color = new Button("Button.Color.grayBTN", false);

        #endregion

        public MessageBoardMessagePropertyView()
        {
            showLastEventCheck.Text = StringResources.MessageBoardMessagePropertyView_ShowLastEvent;
            showEventsCheck.Text = StringResources.MessageBoardMessagePropertyView_ShowEventsHistory;

            BoxLayout layout = new BoxLayout();

            box.MinimumSize = new Size(80, 80);
            // Minimum and maximum heights are both 80, so the box height is fixed.
            box.MaximumSize = new Size(0, 80);

            layout.Items.Add(showLastEventCheck);
            layout.Items.Add(showEventsCheck);
            layout.Items.Add(font);
            layout.Items.Add(color);
            layout.Items.Add(box);

            this.Layout = layout;

            font.Text = StringResources.ExportSettingsEditor_PDFTextFont;
            color.Text = StringResources.ExportSettingsEditor_PDFTextColor;

            font.Click +=
            (o, e) =>
            {
                var x = new FontDialog();
                // The dialog opens on the current font; cancelling keeps it.
                x.Font = TextFont;
                if (x.ShowDialog() == DialogResult.OK)
                    TextFont = x.Font;
            };

            color.Click +=
            (o, e) =>
            {
                var x = new ColorDialog();
                // The dialog opens on the current colour; cancelling keeps it.
                x.Color = TextColor;
                if (x.ShowDialog() == DialogResult.OK)
                    TextColor = x.Color;
            };
        }

        #region Public properties

        /// <summary>
        /// Not bound to any control; the dialogs and callers both read and write these values.
        /// </summary>
        public Color TextColor { get; set; }
        public Font TextFont { get; set; }

        public bool IsShowLastEvent
        {
            get { return showLastEventCheck.IsChecked; }
            set { showLastEventCheck.IsChecked = value; }
        }

        public bool IsShowEvents
        {
            get { return showEventsCheck.IsChecked; }
            set { showEventsCheck.IsChecked = value; }
        }

        public string Message
        {
            // Returns the box text cast to string.
            get { return (string)box.Text; }
            set { box.Text = value; }
        }

        #endregion
    }
}
