/*
 * Edits a string through a text box placed in one row with the label and the validation icon. Each
 * text change raises Property_ValueChanged. FillControls copies ValueField into the box, and
 * FillData copies the text back unchanged. IsEmptyAllowed drives validation: when it is false an
 * empty box is invalid, and changing the flag refreshes the validation state at once.
 */
#region Usings

using System.Drawing;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

#endregion

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class TextPropertyView : ValuePropertyView<string>
    {
        #region Private fields

        private bool _isEmptyAllowed;
        private readonly TextBox _box = new TextBox(true);

        #endregion

        #region Constructor

        public TextPropertyView()
        {
            // Set through the property rather than the field, so UpdateValidationState also runs
            // during construction.
            IsEmptyAllowed = true;
            var table = new Layouts.TableLayout {Padding = LAYOUT_PADDING};

            Label.AutoSize = false;
            table.Add(Label, 0, 0);
            Label.MinimumSize = new Size(100, 0);
            Label.Padding = new global::System.Windows.Forms.Padding(0, 3, 0, 0);
            table.Add(ValidationIcon, 1, 0);
            table.Add(_box, 2, 0, 2, 1);
            _box.TextChanged += Property_ValueChanged;

            table.ProcessInvisibleItems = true;

            Layout = table;

            Caption = StringResources.ArchiveFragmentsSearch_BookmarksMode_EnterTextMessage;
        }

        #endregion

        #region Public properties

        public bool Multiline
        {
            get => _box.MultiLine;
            set
            {
                if (value != _box.MultiLine)
                {
                    // Any change, whether on or off, sets a fixed size of width 0 and height 80
                    // before switching the mode.
                    _box.FixedSize = new Size(0, 80);
                    _box.MultiLine = value;
                }

            }
        }

        public bool IsEmptyAllowed
        {
            get => _isEmptyAllowed;
            set
            {
                _isEmptyAllowed = value;
                UpdateValidationState();
            }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Only string.Empty is compared. For example, with IsEmptyAllowed false, empty text is
        /// invalid but a single space is valid.
        /// </summary>
        protected override bool IsThisValid => IsEmptyAllowed || _box.Text != string.Empty;

        protected override async Task FillControls()
        {
            _box.Text = ValueField;
            UpdateValidationState();
        }

        /// <summary>
        /// No check is made here, so empty text is stored even while the view reports it as
        /// invalid.
        /// </summary>
        protected override void FillData() => ValueField = _box.Text;

        #endregion
    }
}
