using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    /// <summary>
    /// Face search by gender: one gender checked filters by it; both or neither filter nothing.
    /// </summary>
    [Caption("ParameterView_GenderParameter")]
    public class GenderPropertyView : ArchiveSearchPropertyView<GenderParameter>
    {
        private readonly CheckBox _male = new CheckBox { Text = StringResources.GenderType_Male };
        private readonly CheckBox _female = new CheckBox { Text = StringResources.GenderType_Female };

        public GenderPropertyView()
        {
            var layout = new BoxLayout();
            layout.Items.Add(new Label { Text = StringResources.ParameterView_GenderParameter });
            _male.CheckedChanged += (o, e) => RefillData();
            _female.CheckedChanged += (o, e) => RefillData();
            layout.Items.Add(_male);
            layout.Items.Add(_female);
            Layout = layout;
        }

        protected override void OnBeforeRemoved(bool byRemoveButton)
        {
            base.OnBeforeRemoved(byRemoveButton);
            if (byRemoveButton)
                Source.Filter.Gender = GenderType.Unknown;
        }

        protected override Task FillControls()
        {
            _male.IsChecked = Parameter.IsMale;
            _female.IsChecked = Parameter.IsFemale;
            fillFilter();
            return Task.CompletedTask;
        }

        protected override void FillData()
        {
            Parameter.IsMale = _male.IsChecked;
            Parameter.IsFemale = _female.IsChecked;
            fillFilter();
        }

        private void fillFilter()
        {
            Source.Filter.Gender = Parameter.IsMale == Parameter.IsFemale ? GenderType.Unknown
                                 : Parameter.IsMale ? GenderType.Male : GenderType.Female;
        }
    }
}
