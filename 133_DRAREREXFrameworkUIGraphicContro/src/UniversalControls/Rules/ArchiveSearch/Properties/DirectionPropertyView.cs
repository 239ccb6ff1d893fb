/*
 * Edits a direction parameter through a direction selector and an "advanced" checkbox, converting
 * between the selector's orientation and the parameter's angle sectors in both directions. Create
 * builds the layout and wires both controls. FillControls copies the parameter into the controls,
 * and the two handlers write each control change straight back to the parameter.
 */
using System.Threading.Tasks;

using DRAREREX.Framework.UI.Contracts.GraphicControls.Direction;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    [Caption("ParameterView_DirectionParameter")]
    internal class DirectionPropertyView : ArchiveSearchPropertyView<DRAREREX.System.MomentQuest.Model.Criterion.Parameters.DirectionParameter>
    {
        private readonly DirectionSelector _selector = new DirectionSelector();
        private readonly CheckBox _advancedCheckBox = new CheckBox("Button.CheckBox");

        protected override void Create()
        {
            base.Create();

            _advancedCheckBox.Text = StringResources.ParameterView_DirectionAdvancedParameter;
            _advancedCheckBox.CheckedChanged += advancedCheckBox_CheckedChanged;

            TableLayout layout = new TableLayout();
            layout.Add(new Label(CaptionAttribute.GetCaption(GetType())), 0, 0);
            layout.Add(new Separator(), 1, 0);
            layout.Add(_selector, 2, 0);
            layout.Add(new Separator(), 0, 1);
            layout.Add(_advancedCheckBox, 0, 2, 3, 1);
            _selector.DirectionChanged += onDirectionChanged;
            Layout = layout;
        }

        private void advancedCheckBox_CheckedChanged(object sender, global::System.EventArgs e)
        {
            var cb = sender as CheckBox;
            if (cb != null)
            {
                // If the parameter raises PropertyChanged for this change, the generic base view's
                // handler refills the controls from the parameter.
                Parameter.Advanced = cb.IsChecked;
            }
        }

        protected override async Task FillControls()
        {
            // Sectors become an orientation for display; onDirectionChanged does the reverse
            // conversion when the user picks a direction.
            _selector.Direction = DirectionConverter.ConvertAnglesToOrientation(Parameter.Sectors);
            _advancedCheckBox.IsChecked = Parameter.Advanced;
        }

        private void onDirectionChanged(object sender, global::System.EventArgs e)
        {
            // Each selector change overwrites all sectors with the converted orientation.
            Parameter.Sectors = DirectionConverter.ConvertOrientationToAngle(_selector.Direction);
        }
    }
}
