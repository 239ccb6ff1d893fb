/*
 * Archive search rule view for event criteria; it adds an event property and gives each added
 * parameter a new event filter.
 */
using System;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties;
using DRAREREX.System.MomentQuest.Model.Criterion.Criterion;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch
{
	[Caption("ArchiveFragmentsSearch_AlertMode")]
	public class EventSearchRuleView : ArchiveSearchRuleView<EventsCriterion>
	{
		protected override void FillProperties()
		{
			base.FillProperties();

			AddProperty<EventPropertyView>();

		}

		/// <summary>
		/// The filter parameter is appended, and the base handler runs, only when the selected
		/// query's criterion is an EventsCriterion; otherwise nothing happens.
		/// </summary>
		protected override void OnAddParameter(object sender, EventArgs e)
		{
			var criterion = Source.SelectedQuery.Value.Criterion as EventsCriterion;
			if (criterion != null)
			{
				criterion.Add(new EventFilterParameter());
				base.OnAddParameter(sender, e);
			}
		}

		protected override string HeaderImage => "Rules.EventSearch";
	}
}
