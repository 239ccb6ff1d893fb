/*
 * Edits a macro rule that branches on a single camera's arm state into positive and negative child
 * rule lists. FillProperties adds the camera view and the two branch views.
 * CreateRequiredParameters syncs Rule.Camera with the camera view once setup runs.
 * OnModifiedChanged then copies the first selected camera back into Rule.Camera on every edit.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	[Caption("Rules_CheckArmState")]
	public class CheckCameraArmStateRuleView : MacroObjectRuleView<GuiCheckCameraArmStateRule>, IPositiveAndNegativeChildRules
	{
		protected override string HeaderImage
		{
			get { return "Rules.TwoZones"; }
		}

		protected override void FillProperties()
		{
			base.FillProperties();

			this.AddProperty<SingleCameraPropertyView>();
			this.AddProperty<CheckRecordInArmPositivePropertyView>();
			this.AddProperty<CheckRecordInArmNegativePropertyView>();
		}

		public global::System.Collections.Generic.List<GuiMacroRule> GetPositiveRules()
		{
			return Rule.SuccessRules;
		}

		public global::System.Collections.Generic.List<GuiMacroRule> GetNegativeRules()
		{
			return Rule.FailureRules;
		}

		protected override void CreateRequiredParameters()
		{
			base.CreateRequiredParameters();
			
			if (Source == null)
				return;
			
			var cameraPropertyView = PropertyControls<SingleCameraPropertyView>().First();
			cameraPropertyView.IsEmptyValueAllowed = false; //запрещаем иметь пустой выбор для камеры

			//need to update Rule.Camera field from config
			//but this rule works only with single camera
			if (!Rule.Camera.IsNullOrEmpty())
			{
				var value = new[] { Rule.Camera };
				cameraPropertyView.SetValue(ref value);
				Rule.Camera = value?.FirstOrDefault();
			}
			else
			{
				if (cameraPropertyView.Value != null)
					Rule.Camera = cameraPropertyView.Value.FirstOrDefault();
			}
		}

		protected override object GetChildDataSource(ViewWithProperties view)
		{
			if (Source == null)
				return base.GetChildDataSource(view);

			if (view is SingleCameraPropertyView)
				return GetCameraDataSource();

			return base.GetChildDataSource(view);
		}

		public override string GetStatus()
		{
			return this.PropertyControls<SingleCameraPropertyView>().First().GetStatus();
		}
		
		/// <summary>
		/// Only the camera is copied here; with no selection Rule.Camera becomes null.
		/// </summary>
		protected override async Task OnModifiedChanged()
		{
			Rule.Camera = this.PropertyControls<SingleCameraPropertyView>().First().Value?.FirstOrDefault();
		}
	}

	[Caption("Rules_DoIfCameraArmed")]
	public class CheckRecordInArmPositivePropertyView : PositivePropertyView
	{
	}

	[Caption("Rules_DoIfCameraDisarmed")]
	public class CheckRecordInArmNegativePropertyView : NegativePropertyView
	{
	}
}
