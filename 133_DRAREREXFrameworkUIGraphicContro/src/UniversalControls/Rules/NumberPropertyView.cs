/*
 * Edits an integer through a spin editor limited to 1..100, placed in one table row with the label
 * and the validation icon. FillControls pushes ValueField into the editor and refreshes
 * validation, FillData copies the editor value back, and each editor change raises
 * Property_ValueChanged.
 */
#region Usings

using System.Threading.Tasks;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

#endregion

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class NumberPropertyView : ValuePropertyView<int>
    {
        #region Private fields

        private readonly SpinEdit _box = new SpinEdit();

        #endregion

        #region Constructor

        public NumberPropertyView()
        {
            var table = new Layouts.TableLayout {Padding = LAYOUT_PADDING};

            Label.AutoSize = false;
            table.Add(Label, 0, 0);
            Label.MinimumSize = new global::System.Drawing.Size(100, 0);
            Label.Padding = new global::System.Windows.Forms.Padding(0, 3, 0, 0);
            table.Add(ValidationIcon, 1, 0);
            table.Add(_box, 2, 0);
            _box.Min = 1;
            _box.Max = 100;
            _box.ValueChanged += Property_ValueChanged;


            table.ProcessInvisibleItems = true;

            Layout = table;

            // Unlike FloatPropertyView, the constructor does not call FillControls, so the editor
            // keeps its own initial value until FillControls runs.
            Caption = StringResources.ArchiveFragmentsSearch_BookmarksMode_EnterTextMessage;
        }

        #endregion

        #region Protected methods

        protected override async Task FillControls()
        {
            _box.Value = ValueField;
            UpdateValidationState();
        }

        /// <summary>
        /// The editor already holds an int, so no parsing or fallback is needed and every edit is
        /// copied straight through.
        /// </summary>
        protected override void FillData() => ValueField = _box.Value;

        #endregion
    }
}
