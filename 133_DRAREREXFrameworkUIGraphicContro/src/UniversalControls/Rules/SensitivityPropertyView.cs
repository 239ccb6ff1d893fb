/*
 * Shows a byte sensitivity in a spin box bounded to 0..100, laid out in one row as label,
 * validation icon and box. FillControls pushes the stored value into the box, and FillData reads
 * the box back into the stored value. Both refresh the validation state, which this class reports
 * as valid.
 */
namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    using global::System.Drawing;
    using global::System.Threading.Tasks;
    using global::System.Windows.Forms;

    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.UI.Layouts;

    public class SensitivityPropertyView : ValuePropertyView<byte>
    {
        protected override bool IsThisValid => true;
        /// <summary>
        /// A maximum of 100 keeps the box value within byte range for the cast in FillData.
        /// </summary>
        private readonly SpinEdit _box = new SpinEdit(66) { Min = 0, Max = 100 };

        public SensitivityPropertyView() : base()
        {
            var tableLayout = new TableLayout { Padding = LAYOUT_PADDING };

            // AutoSize is turned off so that MinimumSize and Padding decide the label's width and
            // vertical offset.
            Label.AutoSize = false;
            tableLayout.Add(Label, 0, 0);
            Label.MinimumSize = new Size(100, 0);
            Label.Padding = new Padding(0, 3, 0, 0);

            tableLayout.Add(ValidationIcon, 1, 0);
            tableLayout.Add(_box, 2, 0);

            // Routes each box edit to the base value-changed handler.
            _box.ValueChanged += Property_ValueChanged;

            tableLayout.ProcessInvisibleItems = true;
            Layout = tableLayout;

            Caption = StringResources.AutomaticRule_VoiceFromClientNotification_Sensivity;
            UpdateValidationState();
        }

        protected override async Task FillControls()
        {
            _box.Value = ValueField;
            UpdateValidationState();
        }

        protected override void FillData()
        {
            ValueField = (byte)_box.Value;
            UpdateValidationState();
        }
    }
}
