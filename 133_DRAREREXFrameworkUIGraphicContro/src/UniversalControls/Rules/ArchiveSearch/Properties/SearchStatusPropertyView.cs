/*
 * Binds a duration parameter to a minutes-and-seconds time editor under the averaging-interval
 * label. Each edit sets the parameter's duration, turns on slice search in the source filter and
 * uses that duration as the slice interval.
 */
using System.Threading.Tasks;

using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    public class SearchStatusPropertyView : ArchiveSearchPropertyView<DRAREREX.System.MomentQuest.Model.Criterion.Parameters.DurationParameter>
    {
        private readonly TimeEdit _spin = new TimeEdit();

        protected override void Create()
        {
            base.Create();
            TableLayout layout = new TableLayout();
            layout.Add(new Label(StringResources.CounterBoardEditor_AveragingInterval), 0, 0);
            layout.Add(new Separator(), 1, 0);
            _spin.SetMinutesSeconds();
            _spin.ValueChanged += onValueChanged;
            layout.Add(_spin, 2, 0);
            Layout = layout;
        }

        protected override async Task FillControls()
        {
            _spin.Duration = Parameter.Duration;
        }

        private void onValueChanged(object sender, global::System.EventArgs e)
        {
            Parameter.Duration = _spin.Duration;
            // Every edit, not only the first, switches slice search on with the new interval;
            // nothing in this view turns it off.
            Source.Filter.SliceInterval = _spin.Duration;
            Source.Filter.SliceSearch = true;
        }
    }
}
