/*
 * Abstract spin editor that lays out a minus button, a value edit box and a plus button in one row
 * or one column, and lets each subclass choose the value format by supplying a
 * ComponentsValidator. The constructor builds the edit through CreateEdit, which by default wraps
 * the shared SpinControl and the subclass validator. It re-raises the edit's value changes as this
 * widget's ValueChanged and registers the SpinControl to receive the input events routed through
 * this widget.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    /// <summary>
    /// Редактор значения с расположением по-умолчанию: кнопка "-" + поле ввода + кнопка "+"
    /// </summary>
    public abstract class BaseSpinEdit : UniversalWidget
    {
        /// <summary>
        /// Контрол управления значением BaseSpinEdit
        /// Позволяет контролировать значения с помощью кнопок "+" и "-"
        /// </summary>
        protected readonly SpinControl SpinControl = new SpinControl();

        protected readonly bool DeferValidation;

        public event EventHandler ValueChanged;

        /// <summary>
        /// CreateEdit and CreateValidator are called inside this constructor, so their overrides
        /// run before any derived constructor body and must not rely on state that body sets.
        /// </summary>
        protected BaseSpinEdit( bool vertical = false, bool deferValidation = false )
        {
            DeferValidation = deferValidation;
            Edit = CreateEdit();
            Edit.ValueChanged += onValueChanged;

            var layout = new TableLayout();
            // Items always go minus, edit, plus; horizontal mode steps the first index and
            // vertical mode the second.
            if ( vertical )
            {
                layout.Add( SpinControl.ButtonMinus, 0, 0, Alignment.CENTER );
                layout.Add( Edit, 0, 1, Alignment.CENTER );
                layout.Add( SpinControl.ButtonPlus, 0, 2, Alignment.CENTER );
            }
            else
            {
                layout.Add( SpinControl.ButtonMinus, 0, 0, Alignment.CENTER );
                layout.Add( Edit, 1, 0, Alignment.CENTER );
                layout.Add( SpinControl.ButtonPlus, 2, 0, Alignment.CENTER );
            }

            Layout = layout;
            FocusEventReceivers.Add( SpinControl );
            IsFocusable = true;
        }

        /// <summary>
        /// Редактируемый элемент для графического отображения, ввода и первичной обработки значения
        /// </summary>
        protected ISpinEditTextBox Edit { get; }


        protected virtual ISpinEditTextBox CreateEdit()
        {
            return new ValueEdit( SpinControl, CreateValidator() );
        }

        protected abstract ComponentsValidator CreateValidator();

        protected override void OnGotFocus()
        {
            Edit.RequestFocus();
        }

        private void onValueChanged( object sender, EventArgs e )
        {
            CallHelper.Call( this, ValueChanged );
        }
    }
}
