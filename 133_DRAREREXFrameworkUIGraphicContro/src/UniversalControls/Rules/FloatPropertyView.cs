/*
 * Edits a single float through a text box placed in one table row with the label and the
 * validation icon. Each text change raises Property_ValueChanged. FillControls writes ValueField
 * into the box, FillData parses the box back into ValueField, and IsThisValid reports whether the
 * text parses.
 */
#region Usings

using System.Drawing;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;

#endregion

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class FloatPropertyView : ValuePropertyView<float>
    {
        #region Private fields

        /// <summary>
        /// Protected so that subclasses such as FpsPropertyView can validate and parse the same
        /// text.
        /// </summary>
        protected readonly TextBox _box = new TextBox(true);

        #endregion

        #region Constructor

        public FloatPropertyView()
        {
            ValueField = 0;

            var table = new TableLayout {Padding = LAYOUT_PADDING};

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
            // FillControls contains no await, so it completes synchronously and the box already
            // shows the 0 set above when the constructor returns.
            FillControls();
        }

        protected override bool IsThisValid => float.TryParse(_box.Text, out _);

        #endregion

        #region Protected methods

        protected override async Task FillControls()
        {
            _box.Text = ValueField.ToString();
            UpdateValidationState();
        }

        protected override void FillData()
        {
            // Text that does not parse leaves ValueField at its last good value. For example,
            // "abc" keeps 0, while IsThisValid reports the same text as invalid.
            if (float.TryParse(_box.Text, out var value))
            {
                ValueField = value;
            }
        }

        #endregion
    }
}
