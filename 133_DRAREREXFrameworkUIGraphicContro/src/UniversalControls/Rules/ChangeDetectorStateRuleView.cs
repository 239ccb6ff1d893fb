/*
 * Edits a macro rule that enables or disables a detector. The rule has two controls: a detector
 * picker bound to Rule.Service and a two-item enable/disable combo bound to Rule.Enable.
 * CreateRequiredParameters puts the rule's values into both controls. OnModifiedChanged lets the
 * base class run first and then writes both values back. GetChildDataSource gives the detector
 * picker the camera component list.
 */
using System;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	[Caption("Rules_Detector")]
	public class CameraComponentPropertyView : GroupComponentPropertyView
	{
		public CameraComponentPropertyView()
		{
			Caption = StringResources.MacroChangeDetectorState_Detector;
		}

		protected override bool IsThisValid
		{
			get
			{
				// Besides the base checks, the picker is valid only when a detector is chosen.
				return base.IsThisValid && Value != null;
			}
		}
	}

	[Caption("MacroChangeDetectorState")]
	public class ChangeDetectorStateRuleView : ActionRuleView<GuiDetectorStateRule>
	{
		protected override void FillProperties()
		{
			base.FillProperties();

			AddProperty<CameraComponentPropertyView>();
			AddProperty<ComboPropertyView<bool>>();
		}

		protected override void CreateRequiredParameters()
		{
			base.CreateRequiredParameters();
			
			if(Source != null)
			{
				// Устройство, которому с процедуры будет отослана команда
				var detectorProperty = PropertyControls<CameraComponentPropertyView>().First();
				detectorProperty.Caption = StringResources.Rules_Detector;
				// Passing the field by ref lets the helper read the stored service into the
				// picker.
				SetPropertyViewValue(detectorProperty, ref Rule.Service);
				
				var actionProperty = PropertyControls<ComboPropertyView<bool>>().First();
				actionProperty.Caption = StringResources.MacroChangeDetectorState_Action;
				// The combo's item data maps "enable" to true and "disable" to false, so its Value
				// is written straight into Rule.Enable.
				actionProperty.SetItems(
					new[] {
						new ItemDescription
						{
							Text = StringResources.MacroRulesView_ChangeDetectorState_Enable,
							Data = true
						},
						new ItemDescription
						{
							Text = StringResources.MacroRulesView_ChangeDetectorState_Disable,
							Data = false
						}
					}
				);

				actionProperty.SetValue(ref Rule.Enable);
			}
		}

		protected override async global::System.Threading.Tasks.Task OnModifiedChanged()
		{
			await base.OnModifiedChanged();
			
			// Only the first chosen component is kept; null when nothing is chosen.
			Rule.Service = PropertyControls<CameraComponentPropertyView>().First().Value?.FirstOrDefault();
			Rule.Enable = PropertyControls<ComboPropertyView<bool>>().First().Value;
		}

		protected override object GetChildDataSource(ViewWithProperties view)
		{
			// Only the detector picker gets camera components; other child views use the base
			// source.
			if (Source != null && view is CameraComponentPropertyView)
				return GetCameraComponentDataSource();
			else
				return base.GetChildDataSource(view);
		}
	}
}
