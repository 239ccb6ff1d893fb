/*
 * Edits a boolean rule property with a checkbox laid out after the label and a hidden validation
 * icon. FillControls copies ValueField into the checkbox, FillData copies it back, and the value
 * is always reported valid.
 */
using System.Threading.Tasks;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class BoolPropertyView : ValuePropertyView<bool>
    {
        private readonly CheckBox _box = new CheckBox("Button.CheckBox", null, true); 
        
        public BoolPropertyView()
        {
            var mainLayout = new TableLayout
            {
                Padding = BaseRulePropertyView.LAYOUT_PADDING
            };
            mainLayout.Add(Label, 0, 0);
            mainLayout.Add(ValidationIcon, 1, 0);
            mainLayout.Add(_box, 2, 0, 2, 1);
            // Routes each checkbox toggle into Property_ValueChanged so the view registers the
            // edit.
            _box.CheckedChanged += Property_ValueChanged;
            mainLayout.ProcessInvisibleItems = true;
            ValidationIcon.IsVisible = false;
            Layout = mainLayout;
        }

        public string Caption
        {
            set
            {
                // The caption text goes on the checkbox itself rather than on the separate Label.
                _box.Text = value;
            }
        }

        protected override bool IsThisValid
        {
            get { return true; }
        }

        protected override async Task FillControls()
        {
            _box.IsChecked = ValueField;
            UpdateValidationState();
        }

        protected override void FillData()
        {
            ValueField = _box.IsChecked;
        }
    }
}
