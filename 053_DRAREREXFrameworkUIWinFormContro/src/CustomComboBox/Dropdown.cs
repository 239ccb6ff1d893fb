/*
 * A borderless form that holds the checked list for CheckedComboBox and keeps the combo's text in
 * step with the checked items. Activation takes a snapshot of the combo text and of every item's
 * checked state. Leaving the form commits the current checks, while the list's DeactivateRequested
 * event closes it with either a commit or a rollback to that snapshot. Once hidden, the form
 * raises DropDownClosed, which the combo turns into its own close notification.
 */
using System;
using System.Windows.Forms;

using DRAREREX.Framework.UI.Contracts.WinFormsControls.CheckedComboBox;
using DRAREREX.Framework.UI.WinFormControls.CheckedComboBox;
using DRAREREX.Framework.Utility;


namespace DRAREREX.Framework.UI.WinFormControls.CustomComboBox
{
    public class Dropdown : Form
    {
        private string _oldStrValue = "";
        private bool[] _checkedStates;
        /// <summary>
        /// This starts as true so a close request before the first activation is ignored;
        /// OnActivated clears it and CloseDropdown sets it again.
        /// </summary>
        private bool _dropdownClosed = true;
        private readonly CheckedComboBox.CheckedComboBox _checkedComboBox;
        public System.EventHandler DropDownClosed;
        private System.ComponentModel.IContainer components;
        private CustomCheckedListBox _customCheckedListBox;


        public Dropdown(CheckedComboBox.CheckedComboBox checkedComboBox)
        {
            _checkedComboBox = checkedComboBox;

            InitializeComponent();

            ShowInTaskbar = false;
            _customCheckedListBox.DeactivateRequested += customCheckedListBox_DeactivateRequested;
            _customCheckedListBox.ItemCheck += customCheckedListBox_ItemCheck;
        }

        public bool ValueChanged
        {
            get
            {
                string newValue = _checkedComboBox.Text;

                // Compares the combo text with the text seen on activation: when both are
                // non-empty it uses CompareTo, otherwise only the lengths, so empty against "A"
                // counts as changed and empty against empty does not.
                if (_oldStrValue.Length > 0 && newValue.Length > 0)
                {
                    return _oldStrValue.CompareTo(newValue) != 0;
                }

                return _oldStrValue.Length != newValue.Length;
            }
        }

        public CustomCheckedListBox List
        {
            get { return _customCheckedListBox; }
            set { _customCheckedListBox = value; }
        }

        public string GetCheckedItemsStringValue()
        {
            var stringBuilder = new System.Text.StringBuilder("");

            foreach (object obj in _customCheckedListBox.Items)
            {
                ICheckedComboBoxItem item = obj as ICheckedComboBoxItem;

                if (item != null && item.Checked)
                {
                    // Only items implementing ICheckedComboBoxItem count; with A and C checked and
                    // ", " as separator this builds "A, C, " and the trim below leaves "A, C".
                    stringBuilder.Append(item.FirstName).Append(_checkedComboBox.ValueSeparator);
                }
            }

            if (stringBuilder.Length > 0)
            {
                stringBuilder.Remove(stringBuilder.Length - _checkedComboBox.ValueSeparator.Length, _checkedComboBox.ValueSeparator.Length);
            }

            return stringBuilder.ToString();
        }

        public void CloseDropdown(bool enactChanges)
        {
            // This guard makes a second close do nothing, for example a deactivation arriving
            // after a close that has already run.
            if (_dropdownClosed)
            {
                return;
            }

            if (enactChanges)
            {
                _checkedComboBox.SelectedIndex = -1;
                _checkedComboBox.Text = GetCheckedItemsStringValue();
            }
            else
            {
                for (int index = 0; index < _customCheckedListBox.Items.Count; index++)
                {
                    // The rollback indexes the snapshot taken on activation, so items must not be
                    // added to the list while the form is open.
                    _customCheckedListBox.SetItemChecked(index, _checkedStates[index]);
                }
            }

            _dropdownClosed = true;
            Hide();
            onDropDownClosed();
        }

        void customCheckedListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            _checkedComboBox.Text = GetCheckedItemsStringValue();
        }

        protected override void OnActivated(System.EventArgs e)
        {
            base.OnActivated(e);

            _dropdownClosed = false;
            _oldStrValue = _checkedComboBox.Text;

            _checkedStates = new bool[_customCheckedListBox.Items.Count];

            for (int index = 0; index < _customCheckedListBox.Items.Count; index++)
            {
                _checkedStates[index] = _customCheckedListBox.GetItemChecked(index);
            }
        }

        protected override void OnDeactivate(System.EventArgs e)
        {
            base.OnDeactivate(e);

            CloseDropdown(true);
        }

        private void customCheckedListBox_DeactivateRequested(object sender, DataEventArgs<bool> e)
        {
            CloseDropdown(e.Data);
        }

        private void onDropDownClosed()
        {
            CallHelper.Call(DropDownClosed, this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            _customCheckedListBox = new CustomCheckedListBox();
            SuspendLayout();
            _customCheckedListBox.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            _customCheckedListBox.BackColor = System.Drawing.Color.LightGray;
            _customCheckedListBox.BorderStyle = BorderStyle.None;
            _customCheckedListBox.Location = new System.Drawing.Point(0, 0);
            _customCheckedListBox.Name = "_customCheckedListBox";
            _customCheckedListBox.Size = new System.Drawing.Size(47, 16);
            _customCheckedListBox.TabIndex = 0;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.Color.LightGray;
            ClientSize = new System.Drawing.Size(47, 16);
            ControlBox = false;
            Controls.Add(_customCheckedListBox);
            ForeColor = System.Drawing.SystemColors.ControlText;
            FormBorderStyle = FormBorderStyle.None;
            MinimizeBox = false;
            Name = "Dropdown";
            StartPosition = FormStartPosition.Manual;
            Text = "Dropdown";
            ResumeLayout(false);
        }
    }
}
