/*
 * Binds a maximum-object-count parameter to a spin editor with bounds 1 and 99. FillControls reads
 * the count into the spinner, and each spinner change writes the value back.
 */
using System.Threading.Tasks;

using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    [Caption("ParameterView_MaxObjectCountParameter")]
    public class MaxObjectsPropertyView : ArchiveSearchPropertyView<DRAREREX.System.MomentQuest.Model.Criterion.Parameters.MaxObjectCountParameter>
    {
        private readonly SpinEdit _spin = new SpinEdit(66, false);

        protected override void Create()
        {
            base.Create();
            TableLayout layout = new TableLayout();
            layout.Add(new Label(CaptionAttribute.GetCaption(GetType())), 0, 0);
            layout.Add(new Separator(), 1, 0);
            // These bounds are what keep the int value written back through the uint cast in
            // onValueChanged between 1 and 99.
            _spin.Min = 1;
            _spin.Max = 99;
            _spin.ValueChanged += onValueChanged;
            layout.Add(_spin, 2, 0);
            Layout = layout;
        }

        protected override async Task FillControls()
        {
            // The unsigned count is cast to int because the spinner works with int values.
            _spin.Value = (int)Parameter.ObjectCount;
        }

        private void onValueChanged(object sender, global::System.EventArgs e)
        {
            Parameter.ObjectCount = (uint)_spin.Value;
        }
    }
}
