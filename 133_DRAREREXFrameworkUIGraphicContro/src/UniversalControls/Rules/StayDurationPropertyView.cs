/*
 * Edits a duration parameter with a minutes-and-seconds time editor. FillControls loads the stored
 * duration. Each change of the editor writes straight to Parameter.Duration from its ValueChanged
 * handler, not through FillData.
 */
using System;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.System.MomentQuest.Model;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	[Caption("ParameterView_DurationParameter")]
    public class StayDurationPropertyView : ArchiveSearchPropertyView<DurationParameter>
	{
		TimeEdit _spin = new TimeEdit();

		protected override void Create()
		{
			base.Create();

			var layout = new TableLayout();
			layout.Add(new Label(CaptionAttribute.GetCaption(GetType())), 0, 0);
			layout.Add(new Separator(), 1, 0);
			
			// Shows the editor in minutes and seconds.
			_spin.SetMinutesSeconds();
			_spin.ValueChanged += onValueChanged;
			layout.Add(_spin, 2, 0);
			
			Layout = layout;
		}

		protected override async global::System.Threading.Tasks.Task FillControls()
		{
			_spin.Duration = Parameter.Duration;
		}

		private void onValueChanged(object sender, EventArgs e)
		{
			// The value is stored at once on every change, so no FillData override is needed here.
			Parameter.Duration = _spin.Duration;
		}

	}
}
