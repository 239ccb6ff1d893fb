/*
 * Central place where the dialog's rule editors are built. Each method creates one concrete view
 * and passes its arguments on unchanged. Callers hold the rule view through IRuleView but get the
 * concrete property view types back, so they can keep configuring them.
 */
using System;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules.Views;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog.RuleProperties;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog
{
	public static class AutomaticRulesControlsFactory
	{
		public static IRuleView CreateRuleView()
		{
			return new BaseRuleView();
		}

		public static StringRulePropertyView CreateStringRulePropertyView(string text, bool optional = false)
		{
			return new StringRulePropertyView(text, optional);
		}

		public static LabelRulePropertyView CreateLabelRulePropertyView()
		{
			return new LabelRulePropertyView();
		}

		/// <summary>
		/// The bounds and the optional default go straight to the time view's constructor, which
		/// verifies that the maximum is not below the minimum before applying them.
		/// </summary>
		public static TimeRulePropertyView CreateTimeRulePropertyView(TimeSpan minimumValue, TimeSpan maximumValue,
				bool optional = false, ValueContainer<TimeSpan> defaultValue = null)
		{
			return new TimeRulePropertyView(minimumValue, maximumValue, optional, defaultValue);
		}

		public static MultiLineStringRulePropertyView CreateMultilineStringRulePropertyView(string text, bool optional = false)
		{
			return new MultiLineStringRulePropertyView(text, optional);
		}

		public static ComboRulePropertyView<TValue> CreateComboPropertyView<TValue>(bool optional = false) where TValue : class
		{
			return new ComboRulePropertyView<TValue>(optional);
		}
	}
}
