/*
 * Edits a preset rule through five property views found by type, so each lookup relies on
 * FillProperties having added them. Telemetry is loaded first because the preset list is built
 * from the selected telemetry. Edits are then copied back into the rule, and the preset list is
 * reloaded only when the telemetry changes. A preset is stored as a position but shown as a value
 * from PresetPropertyView.GetPresetValue, which both the loading and the list building use so that
 * the entries match.
 */
using System;
using DRAREREX.Framework.BaseUtils.Logging;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl;
using Norvivio.Bl.Ptz;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	[Caption ("MacroRulesView_PresetRuleView")]
	public class PresetRuleView : ActionRuleView<GuiPresetRule>
	{
		protected override void FillProperties ()
		{
			base.FillProperties ();
			AddProperty<TelemetryPropertyView> ();
			AddProperty<PresetPropertyView> ();
			AddProperty<NumberPropertyView> ();
			AddProperty<PriorityPropertyView> ();
			AddProperty<TimeOffsetPropertyView> ();
        }

		protected async override void CreateRequiredParameters ()
		{
			base.CreateRequiredParameters ();
			var rule = Rule;
			if (Source == null || rule == null)
				return;

			// First() throws if FillProperties did not add the view, so the two methods must stay
			// in step.
			var telemetry = PropertyControls<TelemetryPropertyView> ().First ();
            try
            {
				await telemetry.UpdateItemsAsync();
            }
			catch (OperationCanceledException)
			{
                // On cancellation the remaining views are left unset.
                return;
			}
			SetPropertyViewValue (telemetry, ref rule.Telemetry);

			var presetView = PropertyControls<PresetPropertyView>().First();
			presetView.IsEmptyValueAllowed = false;
			try
			{
				await presetView.UpdateItemsAsync();
			}
			catch (OperationCanceledException)
			{
				return;
			}
			catch (PtzDataUnavailableException ex)
			{
				Log.Warn (ex, "Cannot obtain the preset list of telemetry " + telemetry.Value + ".");
			}
			catch (Exception ex)
			{
				Log.Error (ex, "Cannot fill the preset list of telemetry " + telemetry.Value + ".");
			}
			// The view may have been disposed while the await was pending, so nothing more is
			// touched after that.
			if (this.IsDisposed)
				return;

			presetView.Value = PresetPropertyView.GetPresetValue(Rule.Telemetry, Rule.PresetIndex);

			var speedView = PropertyControls<NumberPropertyView> ().First ();
			speedView.Caption = StringResources.SearchPanel_Speed;
			// Zero counts as unset, so a rule with speed 0 becomes 100; likewise priority 0
			// becomes 500 below.
			if (Rule.Speed == 0) Rule.Speed = 100;
			speedView.SetValue (ref Rule.Speed);

			var priorityView = PropertyControls<PriorityPropertyView> ().First ();
			priorityView.Caption = StringResources.TelemetryPropertyDescriptor_DisplayName;
			if (Rule.Priority == 0) Rule.Priority = 500;
			priorityView.SetValue (ref Rule.Priority);

			var timeView = PropertyControls<TimeOffsetPropertyView> ().First ();
			timeView.Caption = StringResources.Time;
			timeView.SetValue (ref Rule.KeepTime);
		}

		protected async override Task OnModifiedChanged ()
		{
			await base.OnModifiedChanged ();
			// While loading, the views are still being filled, and copying them back would
			// overwrite the rule with partial values.
			if (IsLoading)
				return;

			var rule = Rule;
			var telemetry = PropertyControls<TelemetryPropertyView> ().FirstOrDefault ();
			var preset = PropertyControls<PresetPropertyView> ().FirstOrDefault ();
			var speed = PropertyControls<NumberPropertyView> ().FirstOrDefault ();
			var priority = PropertyControls<PriorityPropertyView> ().FirstOrDefault ();
			var keepTime = PropertyControls<TimeOffsetPropertyView> ().FirstOrDefault ();
			if (rule == null || telemetry == null || preset == null || speed == null || priority == null || keepTime == null)
				return;

			// Compared before the assignment; only a change of telemetry clears the preset list
			// and requests it again from the new telemetry.
			var needUpdatePresets = rule.Telemetry != telemetry.Value;
			rule.Telemetry = telemetry.Value;
            if (needUpdatePresets)
            {
                preset.ClearItems();
                preset.Value = string.Empty;
                try
                {
					await preset.UpdateItemsAsync();
                }
                catch (OperationCanceledException)
                {
                    return;
                }
			    catch (PtzDataUnavailableException ex)
			    {
				    Log.Warn (ex, "Cannot obtain the preset list of telemetry " + telemetry.Value + ".");
			    }
			    catch (Exception ex)
			    {
				    Log.Error (ex, "Cannot fill the preset list of telemetry " + telemetry.Value + ".");
			    }
			    if (this.IsDisposed)
                    return;
            }
			// Taken after any reload, so the position comes from the list that matches the current
			// telemetry.
			rule.PresetIndex = preset.GetPresetPosition ();
			rule.Speed = speed.Value;
			rule.Priority = priority.Value;
			rule.KeepTime = keepTime.Value;
		}

		protected override object GetChildDataSource (ViewWithProperties view)
		{
			// Without Source, every view gets the base data source, so no telemetry or preset
			// lookups are made.
			if (Source != null)
			{
				if (view is TelemetryPropertyView)
					return new TelemetryDataSource { SelectAsync = GetTelemetriesAsync };
				if (view is PresetPropertyView)
					return new ComponentPropertyView.ComponentDataSource { SelectAsync = token => GetPresetsAsync(token) };
			}
			return base.GetChildDataSource (view);
		}

		private async Task<IEnumerable<MacroComponentNamedValue<string>>> GetPresetsAsync(CancellationToken token = default(CancellationToken))
		{
			var accessPoint = PropertyControls<TelemetryPropertyView>().FirstOrDefault()?.Value;
			// With no telemetry selected or no Source root, the list is empty rather than a failed
			// request.
			if (string.IsNullOrEmpty(accessPoint) || Source?.Root == null)
				return Enumerable.Empty<MacroComponentNamedValue<string>>();
			var presets = await Source.Ptz.GetPresetsAsync(accessPoint, token);
			return from preset in presets
				   let name = preset.Label
				   select new MacroComponentNamedValue<string>
				   {
					   // The label is shown, while the value joins the access point and position,
					   // e.g. telemetry "A" with position 3 gives GetPresetValue("A", 3).
					   DisplayName = name,
					   Value = PresetPropertyView.GetPresetValue(accessPoint, preset.Position)
				   };
		}
	}
}
