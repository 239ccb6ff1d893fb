using System.Threading.Tasks;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using Padding = System.Windows.Forms.Padding;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    /// <summary>
    /// Face search by age: both bounds are inclusive.
    /// </summary>
    [Caption("ParameterView_AgeSpanParameter")]
    public class AgeSpanPropertyView : ArchiveSearchPropertyView<AgeSpanParameter>
    {
        private const int MIN_AGE = 0;
        private const int MAX_AGE = 100;

        private readonly SpinEdit _spinFrom = new SpinEdit(66, false, false) { Min = MIN_AGE, Max = MAX_AGE };
        private readonly SpinEdit _spinTo = new SpinEdit(66, false, false) { Min = MIN_AGE, Max = MAX_AGE };

        public AgeSpanPropertyView()
        {
            var table = new TableLayout();
            table.Add(new Label(StringResources.ParameterView_AgeSpanParameter), 0, 0, 1, 2);
            table.Add(new Separator(), 1, 0);
            table.Add(new Label(StringResources.Global_From), 2, 0);
            table.Add(_spinFrom, 3, 0);
            table.Add(new Label(StringResources.Global_To), 2, 1);
            table.Add(_spinTo, 3, 1);
            table.Padding = new Padding(4, 4, 0, 0);
            Layout = table;
            _spinFrom.ValueChanged += (o, e) => RefillData();
            _spinTo.ValueChanged += (o, e) => RefillData();
        }

        protected override void OnBeforeRemoved(bool byRemoveButton)
        {
            base.OnBeforeRemoved(byRemoveButton);
            if (byRemoveButton)
                Source.Filter.AgeSpan = null;
        }

        protected override Task FillControls()
        {
            // A new parameter (0 to 0) starts with the whole age range.
            if (Parameter.From == 0 && Parameter.To == 0)
                Parameter.To = MAX_AGE;
            _spinFrom.Value = Parameter.From;
            _spinTo.Value = Parameter.To;
            Source.Filter.AgeSpan = new ValueRange<int>(Parameter.From, Parameter.To, MIN_AGE, MAX_AGE);
            return Task.CompletedTask;
        }

        protected override void FillData()
        {
            Parameter.From = _spinFrom.Value;
            Parameter.To = _spinTo.Value;
            Source.Filter.AgeSpan = new ValueRange<int>(Parameter.From, Parameter.To, MIN_AGE, MAX_AGE);
        }
    }
}
