/*
 * Edits a minimum or maximum object-velocity parameter with one spinner, in percent of the
 * normalized frame. The speed is the distance between the parameter's begin and end points.
 * FillControls shows that distance times 100. FillData rebuilds both points around their midpoint
 * with the new length.
 */
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;
using DRAREREX.System.MomentQuest.Model;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	public class VelocityPropertyView<TParameter> : ArchiveSearchPropertyView<TParameter>
		where TParameter : BaseObjectVelocityParameter
	{
		private readonly SpinEdit _spin = new SpinEdit(66, false, false);

		protected override void Create()
		{
			base.Create();

			var layout = new TableLayout();
			layout.Add(new Label(CaptionAttribute.GetCaption(GetType())), 0, 0);
			layout.Add(new Separator(), 1, 0);
			
			_spin.Min = 1;
			_spin.Max = 100;
			_spin.ValueChanged += (o, e) => RefillData();
			layout.Add(_spin, 2, 0);

			layout.Padding = BaseRulePropertyView.LAYOUT_PADDING;

			Layout = layout;
		}

		protected override async global::System.Threading.Tasks.Task FillControls()
		{
			// For example, begin (0.2, 0.5) and end (0.5, 0.9) are 0.5 apart, which shows as 50.
			_spin.Value = MathHelper.Round((new Vertex(Parameter.BeginPoint) - Parameter.EndPoint).Length * 100.0);
		}

		protected override void FillData()
		{
			// Componentwise min and max give a vector whose components are never negative.
			var min = Vertex.Min(Parameter.BeginPoint, Parameter.EndPoint);
			var max = Vertex.Max(Parameter.BeginPoint, Parameter.EndPoint);
			var delta = (max - min).Normalized;
			// Equal points have no direction, so a horizontal vector is used instead.
			if (delta == new Vertex())
				delta = new Vertex(1, 0);
			// With the points above and a value of 50, the normalized direction (0.6, 0.8) scaled
			// by 0.5 gives a size of (0.3, 0.4) around the center (0.35, 0.7), kept inside the
			// normalized box.
			var rect = Box.KeepIn(Box.FromCenterAndSize((min + max) / 2, delta * (0.01 * _spin.Value)), Box.NORMALIZED);
			Parameter.SetPoints(rect.First, rect.Second);
		}

	}

	[Caption( "ParameterView_MaxObjectVelocityParameter" )]
	public class MaxVelocityPropertyView : VelocityPropertyView<MaxObjectVelocityParameter>
	{

	}

	[Caption( "ParameterView_MinObjectVelocityParameter" )]
	internal class MinVelocityPropertyView : VelocityPropertyView<MinObjectVelocityParameter>
	{

	}

}
