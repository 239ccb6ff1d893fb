/*
 * Edits a minimum or maximum object-size parameter with width and height spinners, each in percent
 * of the normalized frame. FillControls turns the rectangle size into percentages. FillData builds
 * a box of the new size around the old center and keeps it inside the normalized box.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;
using DRAREREX.System.MomentQuest.Model;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	public class SizePropertyView<TParameter> : ArchiveSearchPropertyView<TParameter>
		where TParameter : BaseObjectSizeParameter
	{
		private readonly SpinEdit[] _spins = new SpinEdit[2];

		protected override void Create()
		{
			base.Create();

			var layout = new TableLayout();
			layout.Add(new Label(CaptionAttribute.GetCaption(GetType())), 0, 0, 1, 2);
			layout.Add(new Separator(), 1, 0);

			// Index 0 is the width and index 1 is the height, matching the vertex components.
			for(int i = 0; i < 2; i++)
			{
				layout.Add(new Label(i == 0 ? StringResources.SizeParameterController_WidthPickerTitle : StringResources.SizeParameterController_HeightPickerTitle), 2, i);

				// The 1–100 range is in percent, so a size from 0.01 to 1.0 of the frame.
				_spins[i] = new SpinEdit(66, false, false) { Min = 1, Max = 100 };
				_spins[i].ValueChanged += (o, e) => RefillData();
				layout.Add(_spins[i], 3, i);
			}

			layout.Padding = new global::System.Windows.Forms.Padding(4, 4, 0, 0);
			
			Layout = layout;
		}

		protected override async global::System.Threading.Tasks.Task FillControls()
		{
			// For example, a rectangle of size 0.25 by 0.4 shows as 25 and 40.
			var vertex = new Vertex(Parameter.Rectangle.Size) * 100;
			for(int i = 0; i < 2; i++)
				_spins[i].Value = MathHelper.Round(vertex[i]);
		}

		protected override void FillData()
		{
			// Spinners at 30 and 50 give a size of (0.3, 0.5), centered where the old rectangle
			// was and then clamped into the normalized box.
			var vertex = new Vertex(_spins[0].Value, _spins[1].Value) / 100.0;
			var rect = Box.FromCenterAndSize(new Box(Parameter.Rectangle).Center, vertex);
			Parameter.Rectangle = Box.KeepIn(rect, Box.NORMALIZED);
		}

	}

	[Caption("ParameterView_MaxObjectSizeParameter")]
	public class MaxSizePropertyView : SizePropertyView<MaxObjectSizeParameter>
	{

	}

	[Caption ("ParameterView_MinObjectSizeParameter" )]
	public class MinSizePropertyView : SizePropertyView<MinObjectSizeParameter>
	{

	}
}
