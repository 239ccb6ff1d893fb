/*
 * Places a subclass-supplied display control inside a picker control and keeps it in step with the
 * picker. Initialize stores the picker and copies its font, text and fore color onto the display
 * control. It then makes the display control the picker's only child, docked to fill it, and
 * subscribes to the picker's size, font, fore color and text changes. The virtual On… hooks copy
 * each later change across, and size or font changes reset the picker's height to PreferredHeight.
 * Subclasses raise DropDown and DrawIcon through the protected helpers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.Pickers
{
    public abstract class PickerDisplayAdapterBase : IPickerDisplayAdapter
    {
        /// <summary>
        /// Starts hidden; subclasses add it to their own layout and decide when to show it.
        /// </summary>
        protected readonly Label ErrorControl = new Label { Visible = false };

        #region Properties

        public abstract Control DisplayControl { get; }

        protected IPickerControl Picker { get; set; }

        protected Control PickerControl
        {
            get
            {
                return Picker?.Control;
            }
        }

        public Image PropertyErrorStatusImage
        {
            get { return ErrorControl.Image; }
            set
            {
                // The label is resized to the image so layouts can use its Width; assigning null
                // keeps the previous size.
                ErrorControl.Image = value;
                if (value != null)
                {
                    ErrorControl.Size = value.Size;
                }
            }
        }

        public event EventHandler DropDown;

        public event EventHandler<DrawIconEventArgs> DrawIcon;

        public virtual PickerAppearance Appearance
        {
            get { return PickerAppearance.Custom; }
        }

        public virtual int PreferredHeight
        {
            // The font's line spacing is truncated to whole pixels and 8 pixels of padding are
            // added, e.g. 13.6 becomes 13 + 8 = 21; this reads PickerControl, so it only works
            // after Initialize.
            get { return (int) PickerControl.Font.GetHeight() + 8; }
        }

        #endregion

        #region MEthods

        protected void OnDropDown()
        {
            CallHelper.Call(DropDown, this);
        }

        protected void OnDrawIcon(DrawIconEventArgs e)
        {
            CallHelper.Call(DrawIcon, this, e);
        }

        public virtual void AdjustForCloseDropDown()
        {
        }

        public virtual void InvalidateDisplay()
        {
        }

        public virtual void Initialize(IPickerControl pickerControl)
        {
            // Must run first, because every following step reads PickerControl, which is derived
            // from Picker.
            Picker = Guard.ArgumentNotNull(pickerControl, "pickerControl");
            initializeDisplayControl();
            // Clearing leaves the display control as the picker's only child.
            PickerControl.Controls.Clear();
            PickerControl.Controls.Add(DisplayControl);
            PickerControl.SizeChanged += pickerControl_SizeChanged;
            PickerControl.ForeColorChanged += pickerControl_ForeColorChanged;
            PickerControl.FontChanged += pickerControl_FontChanged;
            PickerControl.TextChanged += pickerControl_TextChanged;
        }

        private void initializeDisplayControl()
        {
            // One-time copy at setup; later changes arrive through the handlers subscribed below.
            DisplayControl.Font = PickerControl.Font;
            DisplayControl.Dock = DockStyle.Fill;
            DisplayControl.Text = PickerControl.Text;
            DisplayControl.ForeColor = PickerControl.ForeColor;
        }

        private void pickerControl_TextChanged(object sender, EventArgs e)
        {
            OnTextChanged();
        }

        private void pickerControl_FontChanged(object sender, EventArgs e)
        {
            OnFontChanged();
        }

        private void pickerControl_ForeColorChanged(object sender, EventArgs e)
        {
            OnForeColorChanged();
        }

        private void pickerControl_SizeChanged(object sender, EventArgs e)
        {
            // Every resize snaps the height back to PreferredHeight, so only the picker's width
            // follows outside resizing.
            PickerControl.Height = PreferredHeight;
            onSizeChanged(e);
        }

        private void onSizeChanged(EventArgs e)
        {
            PickerControl.Height = PreferredHeight;
        }

        protected virtual void OnFontChanged()
        {
            DisplayControl.Font = PickerControl.Font;
            // The height is recomputed because PreferredHeight depends on the font.
            PickerControl.Height = PreferredHeight;
        }

        protected virtual void OnForeColorChanged()
        {
            DisplayControl.ForeColor = PickerControl.ForeColor;
        }

        protected virtual void OnTextChanged()
        {
            DisplayControl.Text = PickerControl.Text;
        }

        protected virtual void OnEnter()
        {
            DisplayControl.Focus();
        }

        #endregion
    }
}
