/*
 * Shows a boolean rule value as a labelled checkbox. FillControls copies the value into the box,
 * and FillData copies it back.
 */
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.Macro.Properties
{
    public class BoolPropertyView : ValuePropertyView<bool>
    {
        private CheckBox _box = new CheckBox("Button.CheckBox");

        public BoolPropertyView()
        {
            var layout = new TableLayout();
            layout.Padding = LAYOUT_PADDING;
            layout.Add(Label, 0, 0);
            layout.Add(ValidationIcon, 1, 0);
            layout.Add(_box, 2, 0, 2, 1);

            // Each toggle goes through the shared value-changed handler of the base view.
            _box.CheckedChanged += Property_ValueChanged;

            // The validation icon is hidden because IsThisValid is fixed to true. The layout is
            // told to process invisible items.
            layout.ProcessInvisibleItems = true;
            ValidationIcon.IsVisible = false;

            Layout = layout;
        }

        /// <summary>
        /// Write-only; it sets the checkbox text, not the separate Label.
        /// </summary>
        public string Caption
        {
            set { _box.Text = value; }
        }

        protected override bool IsThisValid => true;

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
