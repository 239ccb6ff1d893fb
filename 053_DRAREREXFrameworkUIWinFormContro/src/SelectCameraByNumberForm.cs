/*
 * Modal, borderless dialog in which the user enters a camera number, either from the keyboard or
 * through IHotKeysInputManager. The constructor applies appearance and theme, builds the controls,
 * swaps in localized texts and subscribes to input. ShowForm shows the dialog over OwnerForm, and
 * the caller reads Number after it closes. OK, Cancel and the Select and Cancel hotkey commands
 * close it with a DialogResult, while Delete clears the box. Dispose removes the hotkey
 * subscriptions.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.Utility;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.WinFormControls
{
    public partial class SelectCameraByNumberForm : Form
    {
        public string Number
        {
            get
            {
                return this._inputNumberTextBox.Text;
            }

            set
            {
                // Null is stored as an empty string.
                this._inputNumberTextBox.Text = value ?? string.Empty;
            }
        }

        public IHotKeyCommand Command { get; set; }

        public Form OwnerForm { get; }

        public SelectCameraByNumberForm(string caption, Form owner)
        {
            this.OwnerForm = owner;

            IWinFormControlAppearanceSetter appearanceSetter = DependencyInjector.ServiceLocator.GetInstance<IWinFormControlAppearanceSetter>();
            appearanceSetter.SetAppearance(this);

            DependencyInjector.ServiceLocator.GetInstance<Contracts.ThemeManagement.IThemeManager>()
                .Apply(this);

            this.InitializeComponent();

            // Texts are replaced only after InitializeComponent, because the label and buttons do
            // not exist before it, and it would otherwise overwrite them with the designer
            // placeholders.
            setLocalizedTexts(caption);
            subscribeToEvents();
        }

        public void ShowForm()
        {
            this.ShowDialog(this.OwnerForm);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (this.Visible)
            {
                this._inputNumberTextBox.Focus();
                // The caret goes to the end so a preset Number can be extended rather than
                // overwritten.
                this._inputNumberTextBox.SelectionStart = this._inputNumberTextBox.Text.Length;
            }
        }

        #region Implementation

        private void subscribeToEvents()
        {
            // The hotkey manager is optional; without it, only keyboard input reaches the box.
            IHotKeysInputManager hotKeysInputManager = DependencyInjector.ServiceLocator.GetInstanceOrDefault<IHotKeysInputManager>();
            if (hotKeysInputManager != null)
            {
                hotKeysInputManager.DigitKeyPressed += this.hotKeysInputManager_DigitKeyPressed;
                hotKeysInputManager.CommandExecuteRequest += this.hotKeysInputManager_CommandExecuteRequest;
            }

            // KeyDown and KeyUp mark every key except Backspace as handled. KeyPress lets through
            // only the characters that isValidChar accepts.
            this._inputNumberTextBox.KeyDown += (o, args) => { args.Handled = args.KeyCode != Keys.Back; };
            this._inputNumberTextBox.KeyPress += (o, args) => args.Handled = !this.isValidChar(args.KeyChar);
            this._inputNumberTextBox.KeyUp += (o, args) => { args.Handled = args.KeyCode != Keys.Back; };
        }

        /// <summary>
        /// The accepted set is Backspace, underscore and the characters of DisplayId.SEPARATOR, and
        /// isValidChar adds any letter. Digits typed on the keyboard are rejected unless SEPARATOR
        /// holds them. They arrive instead through DigitKeyPressed, which writes Text directly.
        /// </summary>
        static readonly char[] _validChars = new[] { (char)Keys.Back, '_' }
            .Concat(DisplayId.SEPARATOR).ToArray();

        private bool isValidChar(char keyChar)
        {
            return _validChars.Contains(keyChar) || char.IsLetter(keyChar);
        }

        private void hotKeysInputManager_CommandExecuteRequest(object sender, HotKeyCommandEventArgs dataEventArgs)
        {
            if (dataEventArgs.Command is SelectGlobal)
            {
                this.buttonOk_Click(this, null);
            }

            if (dataEventArgs.Command is CancelGlobal)
            {
                this.buttonCancel_Click(this, null);
            }

            // Delete clears the box only while it has focus; Select and Cancel act regardless of
            // focus.
            if (dataEventArgs.Command is DeleteGlobal && this._inputNumberTextBox.Focused)
            {
                this._inputNumberTextBox.Text = string.Empty;
            }
        }

        private void hotKeysInputManager_DigitKeyPressed(object sender, DRAREREX.Framework.Utility.DataEventArgs<DigitKeyInfo> dataEventArgs)
        {
            // Digits are appended only while the box has focus, and the caret is then moved after
            // the new digit.
            if (this._inputNumberTextBox.Focused)
            {
                this._inputNumberTextBox.Text += dataEventArgs.Data.Key;
                this._inputNumberTextBox.Select(this._inputNumberTextBox.TextLength, 0);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribing runs whether or not disposing is true, so the manager no longer
            // references this form once it is disposed.
            IHotKeysInputManager hotKeysInputManager = DependencyInjector.ServiceLocator.GetInstanceOrDefault<IHotKeysInputManager>();
            if (hotKeysInputManager != null)
            {
                hotKeysInputManager.DigitKeyPressed -= this.hotKeysInputManager_DigitKeyPressed;
                hotKeysInputManager.CommandExecuteRequest -= this.hotKeysInputManager_CommandExecuteRequest;
            }

            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Setting DialogResult before Close makes the ShowDialog call in ShowForm return OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void setLocalizedTexts(string caption)
        {
            this._camNumberLabel.Text = caption;

            this._buttonOk.Text = StringResources.SelectCameraByNumberForm_ButtonOkLabel;
            this._buttonCancel.Text = StringResources.SelectCameraByNumberForm_ButtonCancelLabel;
        }
        #endregion
    }
}
