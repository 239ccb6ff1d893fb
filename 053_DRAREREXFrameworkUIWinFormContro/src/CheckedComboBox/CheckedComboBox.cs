/*
 * A combo box whose list is a separate Dropdown form holding a checked list box, with the combo's
 * text showing the checked items joined by ValueSeparator. Opening the drop-down or pressing Down
 * shows that form under the control. The combo's own DropDownClosed notification is held back
 * until the form reports that it has closed. Typed characters are swallowed, so the text changes
 * only through the list.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DRAREREX.Framework.UI.WinFormControls.CustomComboBox;


namespace DRAREREX.Framework.UI.WinFormControls.CheckedComboBox
{
    public class CheckedComboBox : System.Windows.Forms.ComboBox
    {
        private readonly Dropdown _dropdown;
        private System.ComponentModel.IContainer components;


        public CheckedComboBox()
        {
            DrawMode = DrawMode.OwnerDrawVariable;
            ValueSeparator = ", ";
            // A one-pixel native list keeps the built-in drop-down out of the way of the Dropdown
            // form shown in its place.
            DropDownHeight = 1;
            DropDownStyle = ComboBoxStyle.DropDown;
            _dropdown = new Dropdown(this);
            _dropdown.DropDownClosed += dropdown_DropDownClosed;
            CheckOnClick = true;
        }


        public string ValueSeparator { get; set; }

        public bool CheckOnClick
        {
            get { return _dropdown.List.CheckOnClick; }
            set { _dropdown.List.CheckOnClick = value; }
        }

        public CustomComboBox.CustomCheckedListBox ListBox
        {
            get { return _dropdown.List; }
        }


        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
            DoDropDown();
        }


        /// <summary>
        /// This is left empty so the native close raises nothing; dropdown_DropDownClosed calls the
        /// base handler once the Dropdown form has actually closed.
        /// </summary>
        protected override void OnDropDownClosed(System.EventArgs e)
        {
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            e.Handled = true;
            base.OnKeyPress(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down)
            {
                OnDropDown(null);
            }

            // Every key is marked handled except Tab, Left, Right, Home, End and Alt combinations,
            // which still get default handling for focus and caret movement.
            e.Handled = !e.Alt && (e.KeyCode != Keys.Tab) && (e.KeyCode != Keys.Left) && (e.KeyCode != Keys.Right) && (e.KeyCode != Keys.Home) && (e.KeyCode != Keys.End);
            base.OnKeyDown(e);
        }


        private void DoDropDown()
        {
            // The visibility check stops a repeated Down key from re-showing an open form; the
            // form is placed just below the control in screen coordinates, as wide as the control
            // and 100 pixels high.
            if (!_dropdown.Visible)
            {
                Rectangle r = RectangleToScreen(ClientRectangle);
                _dropdown.Location = new System.Drawing.Point(r.X, r.Y + Size.Height);

                int count = _dropdown.List.Items.Count;

                if (count > MaxDropDownItems)
                {
                    count = MaxDropDownItems;
                }
                else if (count == 0)
                {
                    count = 1;
                }

                _dropdown.Size = new System.Drawing.Size(Size.Width, 100);
                // Passing the containing form as owner keeps the drop-down above that form.
                _dropdown.Show(this.FindForm());
            }
        }


        private void dropdown_DropDownClosed(object sender, System.EventArgs e)
        {
            base.OnDropDownClosed(e);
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
            components = new System.ComponentModel.Container();
        }
    }
}
