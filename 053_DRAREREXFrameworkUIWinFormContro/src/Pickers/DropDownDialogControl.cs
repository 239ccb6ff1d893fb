/*
 * Hosts a nested control in a panel with OK and Cancel buttons and resizes itself whenever that
 * control resizes. Button clicks, Enter and Escape, Close calls and the nested control's
 * CloseWithResult requests all end in processDialogResult, which raises a single Closed event. If
 * the nested control implements IDialogResultObserver, it can change each result or veto it by
 * returning None, which keeps the dialog open. OK starts disabled, and callers enable it through
 * AllowDialogResultOk.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.Pickers;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;


namespace DRAREREX.Framework.UI.WinFormControls.Pickers
{
    [ExcludeFromCodeCoverage]
    public partial class DropDownDialogControl : UserControl, IDropDownDialogControl
    {
        /// <summary>
        /// The control must not be null, because the constructor adds it to the content panel and
        /// measures it.
        /// </summary>
        public DropDownDialogControl(Control control)
        {
            Guard.ArgumentNotNull(control, nameof(control));
            // This must run first, since it creates the buttons and the panel used below.
            InitializeComponent();
            // Lets this control take focus so it can receive Enter and Escape.
            SetStyle(ControlStyles.Selectable, true);
            _cancelButton.Text = StringResources.Global_Cancel;
            _okButton.Text = StringResources.Global_Ok;
            _control = control;
            _control.TabStop = true;
            _contentPanel.Controls.Add(_control);
            // The control must already be in the panel; the same adjustment runs again on each
            // Resize.
            adjustSizeToFitNestedControl();
            _control.Resize += control_Resize;
            var resultObserver = _control as IDialogResultObserver;
            if (resultObserver != null)
            {
                resultObserver.CloseWithResult += control_CloseWithResult;
            }
            // While OK is disabled, Enter is still consumed but closes nothing.
            AllowDialogResultOk = false;
        }

        #region IWinFormsControl
        global::System.Windows.Forms.Control IWinFormsControl.Control
        {
            get { return this; }
        }
        #endregion

        #region Events
        public event EventHandler<CloseEventArgs> Closed;
        #endregion

        #region Event handling
        private void onClosed(CloseEventArgs e)
        {
            CallHelper.Call(this, Closed, e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.Handled = true;
                if (_okButton.Enabled)
                {
                    processDialogResult(DialogResult.OK);
                }
            }
            else if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                processDialogResult(DialogResult.Cancel);
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Masking with Keys.KeyCode drops modifiers, so Shift+Enter also counts as Enter.
        /// Returning true marks the key handled even when OK is disabled, which keeps it from going
        /// on to the default handling. Catching the keys here as well as in OnKeyDown covers keys
        /// pressed while a child has focus.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if ((keyData & Keys.KeyCode) == Keys.Enter)
            {
                if (_okButton.Enabled)
                {
                    processDialogResult(DialogResult.OK);
                }
                return true;
            }
            if ((keyData & Keys.KeyCode) == Keys.Escape)
            {
                processDialogResult(DialogResult.Cancel);
                return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            processDialogResult(DialogResult.Cancel);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            processDialogResult(DialogResult.OK);
        }

        private void control_Resize(object sender, EventArgs e)
        {
            adjustSizeToFitNestedControl();
        }

        /// <summary>
        /// The difference between the nested control and the panel is added to this control's size.
        /// For example, a 200x100 control in a 180x90 panel grows this control by 20 wide and 10
        /// high.
        /// </summary>
        private void adjustSizeToFitNestedControl()
        {
            int widthOffset = _control.Size.Width - _contentPanel.Width;
            int heightOffset = _control.Size.Height - _contentPanel.Height;
            Size = new global::System.Drawing.Size(
                Size.Width + widthOffset,
                Size.Height + heightOffset);
        }

        /// <summary>
        /// The observer may return a different result, which is then the one passed to Closed.
        /// </summary>
        private void processDialogResult(DialogResult dialogResult)
        {
            var dialogObserver = _control as IDialogResultObserver;
            if (dialogObserver != null)
            {
                dialogResult = dialogObserver.ProcessDialogResult(dialogResult);
                if (dialogResult == DialogResult.None)
                {
                    return;                    
                }
            }
            onClosed(new CloseEventArgs(dialogResult));
        }
        #endregion

        #region IDropDownDialogControl

        /// <summary>
        /// The property can only be set; it directly enables or disables the OK button.
        /// </summary>
        public bool AllowDialogResultOk
        {
            set { _okButton.Enabled = value; }
        }

        /// <summary>
        /// Only OK and Cancel have an effect, and they go through the button handlers. This path
        /// does not look at whether the OK button is enabled.
        /// </summary>
        public void Close(global::System.Windows.Forms.DialogResult dialogResult)
        {
            if (dialogResult == DialogResult.OK)
            {
                okButton_Click(null, null);
            }
            else if (dialogResult == DialogResult.Cancel)
            {
                cancelButton_Click(null, null);
            }
        }
        #endregion

        /// <summary>
        /// Lets the nested control close the dialog itself by the same route as Close.
        /// </summary>
        private void control_CloseWithResult(object sender, DataEventArgs<DialogResult> e)
        {
            Close(e.Data);
        }

        private readonly Control _control;
    }
}
