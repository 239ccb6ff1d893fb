using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.System.MomentQuest.Model;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	public class LPRPropertyView : ArchiveSearchPropertyView<LPRParameter>
	{
		private readonly TextBox _text = new TextBox(true, true);

		public LPRPropertyView()
		{
			var layout = new TableLayout();
			layout.Add(new Label { Text = StringResources.ArchiveFragmentsSearch_BookmarksMode_EnterTextMessage }, 0, 0);
			_text.Margin = new global::System.Windows.Forms.Padding(10, 2, 2, 2);

			_text.TextChanged += (o, e) => RefillData();
			layout.Add(_text, 0, 1, 2, 1);
			Layout = layout;
		}

		protected override async Task FillControls()
		{
			_text.Text = Parameter.LPR;

			Source.Filter.LPRText = Parameter.LPR;
			if (Source.Filter.Initiators.Count == 0)
				Source.Filter.Initiators.Add(new SearchFragmentEventFilter.Initiator());

			// The filter is built around a single initiator: one is added when the list is empty,
			// and only the first entry is then set to match any initiator with plate-recognition events.
			var ini = Source.Filter.Initiators[0];
			ini.Initiators = EventFilter.All;
			ini.AlertFlagType = EventFilter.LPR;
		}

		protected override void FillData()
		{
			// This writes the text to both the parameter and the live search filter, so the two
			// stay in step while the user types.
			Source.Filter.LPRText = Parameter.LPR = _text.Text;
		}
	}
}
