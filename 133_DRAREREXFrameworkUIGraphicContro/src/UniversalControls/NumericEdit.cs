/*
 * Text box that shows a value split into validator components and keeps it in step with a
 * SpinControl. Typed text is checked by the validator, parsed back into the value on insert, and
 * pushed to the spin, while spin changes flow back through SetValue and a text rewrite. The
 * component under the caret sets the spin range and the plus and minus button states.
 */
using System;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;

#nullable disable

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    public class NumericEdit : TextBox, ISpinEditTextBox
    {
        #region Fields

        /// <summary>
        /// Nulled on Dispose, which turns UpdateSpin and the button updates into no-ops.
        /// </summary>
        private SpinControl _spinControl;

        protected object ValueInternal;

        #endregion Fields

        #region Constructors

        public NumericEdit(SpinControl spin, ComponentsValidator validator) : base(true, true)
        {
            this._spinControl = spin;
            Validator = validator;
            this._spinControl.ValueChanged += spinControl_ValueChanged;
        }

        #endregion Constructors

        #region Events

        public event EventHandler ValueChanged;

        public virtual object Value
        {
            get => ValueInternal;
            set
            {
                ValueInternal = value;
                // Empty text uses caret position 1 for the component lookup instead of CaretPos.
                UpdateSpin(Text.IsNullOrEmpty() ? 1 : CaretPos);
                OnValueChanged();
            }
        }

        #endregion Events

        #region Properties

        public ComponentsValidator Validator { get; }

        /// <summary>
        /// -1 until updateText first sets it from the caret.
        /// </summary>
        protected int CurrentComponent { get; set; } = -1;

        global::System.Windows.Forms.Padding ILayoutItem.Padding
        {
            get => Padding;
            set => Padding = value;
        }

        #endregion Properties

        #region Methods

        public void UpdateSpin()
        {
            UpdateSpin(CaretPos);
        }

        public override void Dispose()
        {
            base.Dispose();
            if (_spinControl != null)
                _spinControl.ValueChanged -= spinControl_ValueChanged;
            _spinControl = null;
        }

        protected override bool Insert(NumberRange range, string text)
        {
            var inserted = base.Insert(range, text);
            if (inserted)
            {
                var value = ValueInternal;
                // Parses the edited text into the current component, then assigns through Value so
                // the text, the spin and the event all follow.
                Validator.SetValue(CurrentComponent, ref value, Text);
                Value = value;
            }
            return inserted;
        }

        protected override void OnValidateInput(ValidateInputEventArgs e)
        {
            base.OnValidateInput(e);
            // Input passes only if both the base check and the validator accept the resulting
            // text.
            e.IsValid = e.IsValid && Validator.IsValid(e.ResultText);
        }

        protected void UpdateSpin(int caretPos)
        {
            if (_spinControl == null)
                return;

            var component = Validator[Validator.GetComponentIndex(caretPos)];
            updateText(caretPos);
            // The spin takes the range of the component under the caret and that component's value
            // as a double.
            _spinControl.Setup(component.Min, component.Max, component.ValueToDouble(ValueInternal));
        }

        private void updateText(int caretPos)
        {
            CurrentComponent = Validator.GetComponentIndex(caretPos);
            SetText(Validator.ValueToString(ValueInternal), caretPos);
            Validator.Update(ValueInternal);
        }

        protected virtual void OnValueChanged()
        {
            CallHelper.Call(this, ValueChanged);

            // Plus and minus are disabled when the current component sits at its max or min.
            if (_spinControl?.ButtonPlus != null)
                _spinControl.ButtonPlus.IsEnabled = !Validator.IsMaxValue(CurrentComponent, Value);

            if (_spinControl?.ButtonMinus != null)
                _spinControl.ButtonMinus.IsEnabled = !Validator.IsMinValue(CurrentComponent, Value);
        }

        protected override void OnGotFocus()
        {
            base.OnGotFocus();
            SelectAll();
        }

        protected override void OnLostFocus()
        {
            var value = Validator[CurrentComponent].ValueToDouble(ValueInternal);
            // Re-applies the component's value as a double and rewrites the text when focus
            // leaves.
            Validator.SetValue(CurrentComponent, ref ValueInternal, value);
            updateText(CaretPos);
            base.OnLostFocus();
        }

        #endregion Methods

        #region event handlers

        private void spinControl_ValueChanged(object sender, EventArgs e)
        {
            var oldValue = Validator[CurrentComponent].ValueToDouble(ValueInternal);

            // No rewrite or event when the spin already matches, compared with DoubleEqual.
            if (_spinControl.Value.DoubleEqual(oldValue))
                return;

            Validator.SetValue(CurrentComponent, ref ValueInternal, _spinControl.Value);
            // Uses updateText rather than UpdateSpin, so Setup is not called back on the spin that
            // raised the change.
            updateText(CaretPos);

            OnValueChanged();
        }

        #endregion event handlers
    }
}
