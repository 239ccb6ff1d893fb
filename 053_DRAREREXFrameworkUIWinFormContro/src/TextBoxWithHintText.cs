/*
 * Extends the WinForms TextBox to show a grey italic hint while it holds no input and lacks focus,
 * swapping back to the input font and colour when focus arrives. The _isSuspend flag marks the
 * control's own swaps of Text, Font and ForeColor. During them no TextChanged is raised, the hint
 * colour is not taken as the input colour, and the fonts are not rebuilt. Callers read EditText
 * rather than Text to get the input.
 */
using System;
using System.Drawing;
using System.Reactive.Disposables;
using System.Windows.Forms;


namespace DRAREREX.Framework.UI.WinFormControls
{
    public class TextBoxWithHintText : System.Windows.Forms.TextBox
    {
        #region Fields

        private static readonly Color HINT_COLOR = Color.Gray;

        private Font _hintFont;
        private Font _inputFont;
        private Color _inputColor;
        private String _hintText;
        private Boolean _isSuspend;
        /// <summary>
        /// Holds fonts replaced by createHintFont and createInputFont until Dispose.
        /// </summary>
        private readonly CompositeDisposable _cleanup;

        #endregion


        #region Properties

        public String HintText
        {
            get { return _hintText; }
            set
            {
                // Emptiness is judged before the hint changes, since EditText compares Text with
                // the old hint. With Text showing the old hint "Search", the check is true and the
                // new hint is shown; after the assignment, the same text would read as typed
                // input.
                Boolean isEmpty = EditText.Length == 0;
                _hintText = value;
                if (isEmpty)
                {
                    setHintView();
                }
            }
        }

        public String EditText
        {
            // Any Text equal to HintText counts as empty; other text is returned trimmed, so "  ab
            // " gives "ab".
            get { return Text == HintText ? String.Empty : Text.Trim(); }
        }

        #endregion


        #region Construct and destruct

        public TextBoxWithHintText()
        {
            _cleanup = new CompositeDisposable();

            // Captured at construction and updated when ForeColor is set. OnGotFocus restores this
            // colour when the hint is cleared.
            _inputColor = ForeColor;

            createHintFont();
            createInputFont();

            setHintView();
        }


        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                _hintFont.Dispose();
                _inputFont.Dispose();

                _cleanup.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion


        #region Public methods

        public void Reset()
        {
            Text = "";
            setHintView();
            // Moving focus to the parent means the next focus arrival clears the hint again.
            Parent?.Focus();
        }

        #endregion


        #region Overridden methods

        public override Color ForeColor
        {
            set
            {
                // Only outside internal swaps is the value kept as the input colour. While the
                // hint shows, setHintView restores grey, and the kept colour applies on the next
                // focus.
                if (!_isSuspend)
                {
                    _inputColor = value;
                }
                base.ForeColor = value;
                if (Text == HintText)
                {
                    setHintView();
                }
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            if (_isSuspend)
            {
                base.OnFontChanged(e);
                return;
            }

            // Both fonts are rebuilt from the new font, and the hint is reapplied so it uses the
            // new italic font.
            createHintFont();
            createInputFont();
            if (Text == HintText)
            {
                setHintView();
            }

            base.OnFontChanged(e);
        }


        protected override void OnTextChanged(EventArgs e)
        {
            if (_isSuspend)
            {
                return;
            }

            base.OnTextChanged(e);
        }


        protected override void OnGotFocus(EventArgs e)
        {
            if (Text == HintText)
            {
                // Suspending keeps the Font change from rebuilding fonts and the cleared text from
                // raising TextChanged.
                _isSuspend = true;
                try
                {
                    Text = String.Empty;
                    Font = _inputFont;
                    ForeColor = _inputColor;
                }
                finally
                {
                    _isSuspend = false;
                }

            }

            base.OnGotFocus(e);
        }


        protected override void OnLostFocus(EventArgs e)
        {
            // EditText trims, so whitespace-only input is also replaced by the hint.
            if (EditText.Length == 0)
            {
                setHintView();
            }

            base.OnLostFocus(e);
        }

        #endregion


        #region Auxiliary methods

        private void setHintView()
        {
            if (_isSuspend)
            {
                return;
            }

            _isSuspend = true;
            try
            {
                Text = HintText;
                Font = _hintFont;
                ForeColor = HINT_COLOR;
            }
            finally
            {
                _isSuspend = false;
            }
        }


        private void createHintFont()
        {
            // The old font may still be the control's current Font, so it is not disposed at once;
            // _cleanup disposes it with the control.
            if (_hintFont != null)
            {
                _cleanup.Add(_hintFont);
            }

            _hintFont = new Font(Font, FontStyle.Italic);
        }


        private void createInputFont()
        {
            if (_inputFont != null)
            {
                _cleanup.Add(_inputFont);
            }

            _inputFont = new Font(Font, FontStyle.Regular);
        }

        #endregion
    }
}
