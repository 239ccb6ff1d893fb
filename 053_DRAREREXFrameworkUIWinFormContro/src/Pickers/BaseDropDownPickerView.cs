/*
 * Base class for drop-down picker content that holds one selected value and reports completion
 * through Closed. A subclass calls SetSelectedValue when the user picks something; the value goes
 * through the control's Validating event first, and Closed is raised only if no handler cancels.
 * The explicit IDropDownUI members let a host read the value and preset it without validation or
 * closing. SetError, SaveState and RestoreState do nothing here and are hooks for subclasses.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.Pickers;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.Pickers
{
    public abstract class BaseDropDownPickerView : UserControl, IDropDownUI
    {
        #region Events

        public event EventHandler<CloseEventArgs> Closed;

        #endregion

        #region ctor

        protected BaseDropDownPickerView()
        {
            Padding = new Padding(1);
            BackColor = System.Drawing.SystemColors.Window;
            BorderStyle = BorderStyle.FixedSingle;
            AutoSize = true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The new value is stored before validating, so Validating handlers can read the candidate
        /// through GetSelectedValue. If any handler sets Cancel, the previous value is put back and
        /// Closed is not raised. Otherwise Closed fires with the default OK result.
        /// </summary>
        protected void SetSelectedValue(object value)
        {
            var oldValue = _selectedValue;
            _selectedValue = value;
            var args = new global::System.ComponentModel.CancelEventArgs();
            OnValidating(args);
            if (args.Cancel)
            {
                _selectedValue = oldValue;
                return;
            }

            OnClosed();
        }

        public virtual void SetError(string message)
        {
        }

        public virtual object SaveState()
        {
            // Null means this view has no state to keep.
            return null;
        }

        public virtual void RestoreState(object state)
        {
        }

        #endregion

        #region Event handling

        /// <summary>
        /// OK is the default result, and it is the one SetSelectedValue produces.
        /// </summary>
        protected virtual void OnClosed(DialogResult result = DialogResult.OK)
        {
            CallHelper.Call(this, Closed, new CloseEventArgs(result));
        }

        #endregion

        #region IDropDownUI

        object IDropDownUI.GetSelectedValue()
        {
            return _selectedValue;
        }

        /// <summary>
        /// The value is stored as given, whatever its type.
        /// </summary>
        void IDropDownUI.SetSelectedValue(object value)
        {
            _selectedValue = value;
        }

        /// <summary>
        /// Handlers added through the interface go onto the UserControl's own Validating event, so
        /// they receive the OnValidating call made in SetSelectedValue.
        /// </summary>
        event global::System.ComponentModel.CancelEventHandler IDropDownUI.Validating
        {
            add { Validating += value; }
            remove { Validating -= value; }
        }

        #endregion

        #region Members

        private object _selectedValue;

        #endregion

    }
}
