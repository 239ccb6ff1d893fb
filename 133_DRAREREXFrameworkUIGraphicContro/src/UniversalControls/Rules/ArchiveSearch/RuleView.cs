/*
 * Three archive search rule views. Each declares its property views in FillProperties. When given
 * a data source that is an ArchiveDataSource, each sets one flag on that source's Filter (IsBlip,
 * IsPAR or IsTampering), so the search uses that criterion kind.
 */
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using Norvivio.Bl.Logic;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch
{
	[Caption("ArchiveFragmentsSearch_MetaSearch")]
	public class BlipSearchRuleView : ArchiveSearchRuleView<DRAREREX.System.MomentQuest.Model.Criterion.Criterion.BlipCriterion>
	{
		protected override void FillProperties()
		{
			base.FillProperties();
			// The property pattern is false when Source is null. In that case only the blip
			// property is declared, fixed at exactly one instance.
			if (Source is
				{
					ReportImageDescriptorDisabled: true
				})
				AddProperty<Properties.ReportImageDescriptorDisabledPropertyView>(minCount: 1, maxCount: 1);
			AddProperty<Properties.BlipPropertyView>(minCount: 1, maxCount: 1);
		}

		protected override string HeaderImage => "Rules.MetaSearch";

		public override object DataSource
		{
			set
			{
				// The base setter runs first, and the flag is set by reading DataSource back. A
				// null value or a source of another type leaves the filter untouched.
				base.DataSource = value;
				if (DataSource is ArchiveDataSource source)
					source.Filter.IsBlip = true;
			}
		}
	}

	[Caption("ArchiveFragmentsSearch_PersonAppearanceSearch")]
    public class PARSearchRuleView : ArchiveSearchRuleView<DRAREREX.System.MomentQuest.Model.Criterion.Criterion.PARCriterion>
	{
		protected override void FillProperties()
		{
			base.FillProperties();
			// All four properties are declared with minimum zero and maximum one.
			AddProperty<Properties.PARAgePropertyView>(0, 1);
			AddProperty<Properties.PARGenderPropertyView>(0, 1);
			AddProperty<Properties.PARClothesPropertyView>(0, 1);
			AddProperty<Properties.PAROrientationPropertyView>(0, 1);
		}

		protected override string HeaderImage => "Rules.Comment";

		public override object DataSource
		{
			set {
				base.DataSource = value;
				if (DataSource is ArchiveDataSource source)
					source.Filter.IsPAR = true;
			}
		}
	}

	[Caption("ArchiveFragmentsSearch_TamperingMode")]
	public class TamperingSearchRuleView : ArchiveSearchRuleView<DRAREREX.System.MomentQuest.Model.Criterion.Criterion.TamperingCriterion>
	{
		protected override void FillProperties()
		{
			base.FillProperties();
			AddProperty<Properties.TamperingTypePropertyView>(0, 1);
		}

		protected override string HeaderImage => "Rules.Comment";

		public override object DataSource
		{
			set
			{
				base.DataSource = value;
				if (DataSource is ArchiveDataSource source)
					source.Filter.IsTampering = true;
			}
		}
	}
}
