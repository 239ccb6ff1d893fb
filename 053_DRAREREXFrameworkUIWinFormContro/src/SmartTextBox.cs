/*
 * Extends TextBox with a password mode, a gray prompt shown while the box is empty and unfocused,
 * and an optional eye button that reveals masked letters. In password mode UseSystemPasswordChar
 * masks input, Ctrl+C is swallowed, and the context menu is replaced by one that offers only
 * paste. The eye button is created on first use of ShowLettersButtonVisible and is shown only when
 * both password mode and that flag are on. Each reveal starts a 30-second timer that masks the
 * letters again. The prompt is written into Text itself, so the focus and text-change overrides
 * swap it in and out and switch between the normal and auto fonts.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM.Properties;

namespace DRAREREX.Framework.UI.WinFormControls
{
    public class SmartTextBox : System.Windows.Forms.TextBox, ISmartTextBox, IPasswordTextBox
    {
        private const Keys COPY_KEYS = Keys.C | Keys.Control;
        /// <summary>
        /// 30000 ms is 30 seconds after a reveal before the letters are masked again.
        /// </summary>
        private const int HIDE_PASSWORD_AFTER_MILLISECONDS = 30000;
        private System.Windows.Forms.Button _showLettersButton;
        private Timer _hidePasswordTimer;
        private Font _normalFont;
        private Font _autoFont;
        private string _promptText;
        private bool _isPasswordMode;
        private bool _isShowLettersButton;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// <see cref="SmartTextBox"/> constructor
        /// </summary>
        public SmartTextBox()
            : base()
        {
        }

        /// <summary>
        /// Indicates whether the button to show password characters should be visible.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.Description("Indicates whether the button to show password characters should be visible.")]
        public bool ShowLettersButtonVisible
        {
            get
            {
                // Reports false until the button has been created, and also while password mode is
                // off, since visibility needs both flags.
                return _showLettersButton == null ? false : _showLettersButton.Visible;
            }
            set
            {
                // The button is created only once; later sets just update the flag and recompute
                // visibility. Example: setting true while IsPasswordMode is false leaves the
                // getter returning false until password mode is turned on.
                initializeShowLettersButton();
                _isShowLettersButton = value;
                updateLettersButtonImage();
            }
        }

        /// <summary>
        /// Indicates whether the control is in password mode.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.Description("Indicates whether the control is in password mode.")]
        public bool IsPasswordMode
        {
            get
            {
                return _isPasswordMode;
            }
            set
            {
                _isPasswordMode = value;

                // Re-masks immediately, so turning password mode on hides any letters the user had
                // revealed.
                MaskInputLetters();

                updateContextMenu();
            }
        }

        /// <summary>
        /// Gets or sets normal font of (e.g. input) text.
        /// </summary>
        public Font NormalFont
        {
            get
            {
                // Created and cached on first read; the assignment inside the expression stores
                // the new font, so later reads reuse it.
                return _normalFont = _normalFont ?? FontFactory.MakeShortSpaceFont(7.01F, FontStyle.Regular, GraphicsUnit.Point, 1);
            }
            set
            {
                _normalFont = value;
            }
        }

        /// <summary>
        /// Gets or sets auto font of (e.g. prompt) text.
        /// </summary>
        public Font AutoFont
        {
            get
            {
                // Same lazy creation and caching as NormalFont.
                return _autoFont = _autoFont ?? FontFactory.MakeShortSpaceFont(7.01F, FontStyle.Regular, GraphicsUnit.Point, 1);
            }
            set
            {
                _autoFont = value;
            }
        }

        /// <summary>
        /// Gets or sets the text that will be disaplayed in textbox if it is empty and not focused.
        /// </summary>
        public string PromptText
        {
            get
            {
                return _promptText;
            }
            set
            {
                // An unchanged value returns early, so updateTextBox does not run again.
                if (_promptText == value)
                    return;

                _promptText = value;

                updateTextBox();
            }
        }

        /// <summary>
        /// Masks letters with <see cref="TextBox.UseSystemPasswordChar"/>.
        /// </summary>
        public void MaskInputLetters()
        {
            UseSystemPasswordChar = IsPasswordMode;
            updateLettersButtonImage();
        }

        #region UI methods

        private void updateContextMenu()
        {
            //add
            if (_isPasswordMode && ContextMenu is PasswordContextMenu == false)
            {
                // The menu is swapped only when its type disagrees with the mode, so setting the
                // same mode twice keeps the existing menu.
                setContextMenu<PasswordContextMenu>();
            }
            //remove
            else if (_isPasswordMode == false && ContextMenu is PasswordContextMenu)
            {
                setContextMenu<ContextMenu>();
            }
        }

        /// <summary>
        /// The previous menu is disposed before a fresh T replaces it; the constraint ensures T has
        /// a parameterless constructor.
        /// </summary>
        private void setContextMenu<T>() where T : ContextMenu, new()
        {
            (ContextMenu as IDisposable)?.Dispose();
            ContextMenu = null;
            ContextMenu = new T();
        }

        private void updateLettersButtonImage()
        {
            if (_showLettersButton == null)
                return;

            // Both password mode and the caller's flag must be on for the button to show.
            _showLettersButton.Visible = _isPasswordMode && _isShowLettersButton;

            if (_showLettersButton.Visible)
            {
                // The image follows the masking state: OpenEye while letters are masked,
                // CrossedEye while they are visible.
                _showLettersButton.Image = UseSystemPasswordChar ? OemResources.OpenEye : OemResources.CrossedEye;
            }
        }

        private void initializeShowLettersButton()
        {
            // A second call keeps the existing button.
            if (_showLettersButton != null)
                return;

            // Docked right inside the text box at the client height at creation time. It starts
            // hidden and is left out of the tab order, and updateLettersButtonImage decides its
            // visibility.
            _showLettersButton = new Button
            {
                Cursor = Cursors.Default,
                Size = new System.Drawing.Size(25, this.ClientSize.Height),
                Dock = DockStyle.Right,

                ImageAlign = ContentAlignment.MiddleCenter,
                FlatStyle = FlatStyle.Flat,
                ForeColor = Color.White,
                BackColor = Color.Transparent,
                Name = "_showLettersButton",
                TabStop = false,
                Visible = false
            };
            // A zero border and transparent hover and press colors leave only the image visible.
            _showLettersButton.FlatAppearance.BorderSize = 0;
            _showLettersButton.FlatAppearance.MouseOverBackColor = Color.Transparent;
            _showLettersButton.FlatAppearance.MouseDownBackColor = Color.Transparent;
            _showLettersButton.Click += (o, e) => onClickShowLetters();

            updateLettersButtonImage();

            Controls.Add(_showLettersButton);
        }

        private void startStopTimer()
        {
            // Stopping first means every reveal restarts the full 30-second countdown, and masking
            // the letters again cancels it.
            stopTimer();

            if (UseSystemPasswordChar == false)
            {
                startTimer();
            }
        }

        private void startTimer()
        {
            if (_hidePasswordTimer == null)
            {
                // Created once, and the Tick handler is attached only here, so it is never
                // subscribed twice.
                _hidePasswordTimer = new Timer { Interval = HIDE_PASSWORD_AFTER_MILLISECONDS };
                _hidePasswordTimer.Tick += (s, e) => hidePasswordTimer_Tick();
            }

            _hidePasswordTimer.Start();
        }

        private void stopTimer()
        {
            _hidePasswordTimer?.Stop();
        }

        private void hidePasswordTimer_Tick()
        {
            // Stops the timer so the tick acts once, then masks the letters and refreshes the
            // image.
            stopTimer();
            UseSystemPasswordChar = true;
            updateLettersButtonImage();
        }

        private void updateTextBox()
        {
            // Example: with empty text, prompt "Search" and no focus, Text becomes "Search". That
            // re-enters this method through OnTextChanged and applies setStyle. setDefaultStyle
            // runs after the nested call and so wins, leaving gray text in the auto font.
            if (string.IsNullOrEmpty(Text) && string.IsNullOrEmpty(PromptText) == false && Focused == false)
            {
                Text = PromptText;
                setDefaultStyle();
            }
            else
            {
                setStyle();
            }
        }

        private void setStyle()
        {
            ForeColor = Color.Black;
            Font = _normalFont;
        }

        private void setDefaultStyle()
        {
            ForeColor = Color.DimGray;
            Font = _autoFont;
        }
        #endregion

        #region Event handlers
        private void onClickShowLetters()
        {
            // Toggles between masked and visible letters; the timer runs only while they are
            // visible.
            UseSystemPasswordChar = !UseSystemPasswordChar;
            updateLettersButtonImage();
            startStopTimer();
        }

        /// <summary>
        /// Set custom dispose
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The timer and both fonts are disposed whatever the disposing flag is.
            _hidePasswordTimer?.Dispose();
            _normalFont?.Dispose();
            _autoFont?.Dispose();

            base.Dispose(disposing);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // && binds tighter than ||, so in password mode Ctrl+C returns true and is consumed
            // without copying. Every other key goes to the base handling.
            return IsPasswordMode && keyData == COPY_KEYS || base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Update <see cref="SmartTextBox"/> text
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            // Restyling happens before the TextChanged listeners run.
            updateTextBox();
            base.OnTextChanged(e);
        }

        /// <summary>
        /// Update <see cref="SmartTextBox"/> text
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            // Puts the prompt back if the box was left empty.
            updateTextBox();
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Update <see cref="SmartTextBox"/> text
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            // Text equal to the prompt is taken to mean the prompt is showing, so it is cleared
            // before the user types.
            if (Text == PromptText)
            {
                Text = string.Empty;
                setStyle();
            }
            base.OnGotFocus(e);
        }
        #endregion

        /// <summary>
        /// Creates the container that Dispose releases.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #region ISmartTextBox members

        /// <summary>
        /// <see cref="TextBoxBase.BorderStyle"/>
        /// </summary>
        BorderStyle IPasswordTextBox.BorderStyle { get => BorderStyle; set => BorderStyle = value; }

        #endregion

        /// <summary>
        /// Простое контекстное меню для полей ввода пароля.
        /// </summary>
        private class PasswordContextMenu : ContextMenu
        {
            /// <summary>
            /// Конструктор. Цепляется к обработке вставки.
            /// </summary>
            public PasswordContextMenu()
            {
                // Only a paste item is offered, so copy and cut are not available from the mouse
                // menu in password mode.
                this.MenuItems.Add(new MenuItem(
                    StringResources.Global_Insert,
                    new EventHandler(insertItem_Click)
                ));
             }
            /// <summary>
            /// Обработка вставки в поле ввода текста из буфера обмена.
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void insertItem_Click(object sender, EventArgs e)
            {
                // SourceControl is the control the menu was opened on; paste runs only when that
                // control is a TextBox.
                if (SourceControl is TextBox)
                {
                    (SourceControl as TextBox).Paste();
                }
            }
        }
    }
}
