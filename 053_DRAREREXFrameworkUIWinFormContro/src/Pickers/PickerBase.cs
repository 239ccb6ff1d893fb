using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.Pickers;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.WinFormControls.Pickers.DropDownButtonAppearance;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.Pickers
{
    /// <summary>
    /// A control that shows a value through its display adapter and, when the adapter asks for
    /// the drop-down, opens the control made by CreateDropDownControl under itself. The drop-down
    /// starts from Value; when it closes with OK its selected value becomes Value. Validator, when
    /// set, may refuse a selection with an error message, and the drop-down stays open.
    /// </summary>
    public abstract class PickerBase<TValue, TDropDown> : UserControl, IPickerControl
        where TDropDown : Control, IDropDownUI
    {
        private TValue _value;
        private bool _isReadOnly;
        private PickerAppearance _appearance = PickerAppearance.Custom;
        private IPickerDisplayAdapter _displayAdapter;
        private TDropDown _dropDown;
        private DropDownForm _dropDownForm;

        public event EventHandler ValueChanged;

        public event EventHandler ReadOnlyChanged;

        public event EventHandler<DataEventArgs<string>> ErrorStatusChanged;

        public Control Control
        {
            get { return this; }
        }

        public TValue Value
        {
            get { return _value; }
            set
            {
                if (EqualityComparer<TValue>.Default.Equals(_value, value))
                    return;
                _value = value;
                Text = FormatValue(value);
                CallHelper.Call(ValueChanged, this);
            }
        }

        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set
            {
                _isReadOnly = value;
                CallHelper.Call(ReadOnlyChanged, this);
            }
        }

        /// <summary>
        /// Returns an error message for a value that may not be picked, null for one that may.
        /// </summary>
        public Func<TValue, string> Validator { get; set; }

        public PickerAppearance Appearance
        {
            get { return _appearance; }
            set
            {
                _appearance = value;
                if (value == PickerAppearance.DropDownButton)
                    DisplayAdapter = new DropDownButtonDisplayAdapter();
            }
        }

        public IPickerDisplayAdapter DisplayAdapter
        {
            get { return _displayAdapter; }
            set
            {
                if (_displayAdapter != null)
                    _displayAdapter.DropDown -= displayAdapter_DropDown;
                _displayAdapter = value;
                if (_displayAdapter == null)
                    return;
                _displayAdapter.Initialize(this);
                _displayAdapter.DropDown += displayAdapter_DropDown;
            }
        }

        public void SetError(string error)
        {
            CallHelper.Call(ErrorStatusChanged, this, new DataEventArgs<string>(error));
        }

        /// <summary>
        /// Makes a new drop-down control each time the drop-down opens; null opens nothing.
        /// </summary>
        protected abstract TDropDown CreateDropDownControl();

        protected virtual string FormatValue(TValue value)
        {
            return value == null ? string.Empty : value.ToString();
        }

        private void displayAdapter_DropDown(object sender, EventArgs e)
        {
            _dropDown = IsReadOnly ? null : CreateDropDownControl();
            if (_dropDown == null)
            {
                _displayAdapter.AdjustForCloseDropDown();
                return;
            }

            _dropDown.SetSelectedValue(_value);
            _dropDown.Validating += dropDown_Validating;
            _dropDown.Closed += dropDown_Closed;

            _dropDownForm = new DropDownForm();
            _dropDownForm.SetControl(_dropDown);
            _dropDownForm.Size = new Size(Math.Max(Width, _dropDown.Width), _dropDown.Height);
            _dropDownForm.Location = PointToScreen(new Point(0, Height));
            _dropDownForm.VisibleChanged += dropDownForm_VisibleChanged;
            _dropDownForm.Show(FindForm());
        }

        private void dropDown_Validating(object sender, CancelEventArgs e)
        {
            if (Validator == null)
                return;
            var error = Validator(selectedValue());
            if (error == null)
                return;
            _dropDown.SetError(error);
            e.Cancel = true;
        }

        private void dropDown_Closed(object sender, CloseEventArgs e)
        {
            if (e.DialogResult == DialogResult.OK)
                Value = selectedValue();
            _dropDownForm.CloseDropDown(e.DialogResult);
        }

        private void dropDownForm_VisibleChanged(object sender, EventArgs e)
        {
            var form = (DropDownForm)sender;
            if (form.Visible)
                return;
            form.VisibleChanged -= dropDownForm_VisibleChanged;
            _displayAdapter?.AdjustForCloseDropDown();
            // Hidden on closing, Escape or losing focus: the form and its drop-down are not reused.
            BeginInvoke(new Action(form.Dispose));
        }

        private TValue selectedValue()
        {
            var selected = _dropDown.GetSelectedValue();
            return selected is TValue ? (TValue)selected : default(TValue);
        }
    }
}
