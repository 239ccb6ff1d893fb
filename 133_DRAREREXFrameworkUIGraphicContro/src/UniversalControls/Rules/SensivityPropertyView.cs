/*
 * Byte property view for a sensitivity value edited in a spin box limited to 0 to 100.
 * FillControls copies ValueField into the box, and FillData copies the box back. Each box change
 * is forwarded to Property_ValueChanged, and the view is always valid.
 */
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.Macro;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.Macro.Properties;
using DRAREREX.Framework.UI.Layouts;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class SensivityPropertyView : ValuePropertyView<byte>
    {
        protected override bool IsThisValid => true;

        private SpinEdit _box = new SpinEdit(66) { Min = 0, Max = 100};

        public SensivityPropertyView()
        {
            // Label, validation icon and spin box fill columns 0, 1 and 2 of one row.
            var layout = new TableLayout() { Padding = LAYOUT_PADDING};
            Label.AutoSize = false;
            layout.Add(Label, 0, 0);
            Label.MinimumSize = new Size(100, 0);
            Label.Padding = new Padding(0,3,0,0);
            layout.Add(ValidationIcon, 1, 0);
            layout.Add(_box, 2, 0);
            _box.ValueChanged += Property_ValueChanged;
            layout.ProcessInvisibleItems = true;
            Layout = layout;

            Caption = DRAREREX.Framework.UI.LocalizableResources.StringResources.AutomaticRule_VoiceFromClientNotification_Sensivity;
            UpdateValidationState();
        }

        /// <summary>
        /// There is no await inside, so the returned task completes synchronously.
        /// </summary>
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
