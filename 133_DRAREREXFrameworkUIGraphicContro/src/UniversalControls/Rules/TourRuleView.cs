/*
 * Edits a PTZ tour rule: telemetry, tour name, tour command, priority and keep time. Telemetry is
 * loaded first because the tour list is requested from the selected telemetry, and the tour list
 * is reloaded only when the telemetry changes. After each fill or edit,
 * updateCommandDependentState enables priority and keep time only for the start command. Views are
 * found by type, so each lookup relies on FillProperties having added them.
 */
using System;
using DRAREREX.Framework.BaseUtils.Logging;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl;
using Norvivio.Bl.Logic;
using Norvivio.Bl.Ptz;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	[Caption ("MacroRulesView_TourRuleView")]
	public class TourRuleView : ActionRuleView<GuiTourRule>
	{
		/// <summary>
		/// Used when a rule's priority is 0, which counts as unset.
		/// </summary>
		const int DEFAULT_PRIORITY = 500;

		protected override void FillProperties ()
		{
			base.FillProperties ();
			AddProperty<TelemetryPropertyView> ();
			AddProperty<TourPropertyView> ();
			AddProperty<TourCommandPropertyView> ();
			AddProperty<PriorityPropertyView> ();
			AddProperty<TimeOffsetPropertyView> ();
        }

		protected async override void CreateRequiredParameters ()
		{
			base.CreateRequiredParameters ();
			var rule = Rule;
			if (Source == null || rule == null)
				return;

			// First() throws if FillProperties did not add the view.
			var telemetry = PropertyControls<TelemetryPropertyView> ().First ();
            try
            {
				await telemetry.UpdateItemsAsync ();
            }
			catch (OperationCanceledException)
			{
				// On cancellation the remaining views are left unset and the command-dependent
				// state is not updated.
				return;
			}
			SetPropertyViewValue (telemetry, ref rule.Telemetry);

			var tourView = PropertyControls<TourPropertyView> ().First ();
			tourView.IsEmptyValueAllowed = false;
			try
			{
				await tourView.UpdateItemsAsync();
			}
			catch (OperationCanceledException)
			{
				return;
			}
			catch (PtzDataUnavailableException ex)
			{
				Log.Warn (ex, "Cannot obtain the tour list of telemetry " + telemetry.Value + ".");
			}
			catch (Exception ex)
			{
				Log.Error (ex, "Cannot fill the tour list of telemetry " + telemetry.Value + ".");
			}
			// The view may have been disposed during the await, so no further views are touched.
			if (this.IsDisposed)
				return;

			SetPropertyViewValue (tourView, ref rule.TourName);
			
			var commandView = PropertyControls<TourCommandPropertyView>().First();
			commandView.SetValue(ref rule.Command);

			var priorityView = PropertyControls<PriorityPropertyView>().First ();
			priorityView.Caption = StringResources.TelemetryPropertyDescriptor_DisplayName;
			if (rule.Priority == 0) rule.Priority = DEFAULT_PRIORITY;
			priorityView.SetValue (ref rule.Priority);

			var timeView = PropertyControls<TimeOffsetPropertyView>().First();
			timeView.Caption = StringResources.Time;
			timeView.SetValue (ref rule.KeepTime);

			// Runs last, once the command view holds the rule's command.
			updateCommandDependentState ();
		}

		protected async override Task OnModifiedChanged ()
		{
			await base.OnModifiedChanged ();
			var rule = Rule;
			var telemetry = PropertyControls<TelemetryPropertyView>().FirstOrDefault();
			var tour = PropertyControls<TourPropertyView>().FirstOrDefault ();
			var command = PropertyControls<TourCommandPropertyView>().FirstOrDefault();
			var priority = PropertyControls<PriorityPropertyView>().FirstOrDefault ();
			var keepTime = PropertyControls<TimeOffsetPropertyView> ().FirstOrDefault ();
			if (rule == null || command == null || telemetry == null || tour == null || priority == null || keepTime == null)
				return;

			// Compared before the assignment so that only a real telemetry change clears and
			// reloads the tour list.
			var needUpdateTours = rule.Telemetry != telemetry.Value;
			rule.Telemetry = telemetry.Value;
			if (needUpdateTours)
            {
                tour.ClearItems();
                tour.Value = string.Empty;
                try
                {
					// The reload calls getToursAsync, which reads the telemetry view, not the
					// rule.
					await tour.UpdateItemsAsync ();
                }
                catch (OperationCanceledException)
                {
                    return;
                }
			    catch (PtzDataUnavailableException ex)
			    {
				    Log.Warn (ex, "Cannot obtain the tour list of telemetry " + telemetry.Value + ".");
			    }
			    catch (Exception ex)
			    {
				    Log.Error (ex, "Cannot fill the tour list of telemetry " + telemetry.Value + ".");
			    }
			    if (this.IsDisposed)
                    return;
            }
			// Read after any reload; if the reload failed, this is the empty value set above.
			rule.TourName = tour.Value;
			rule.Command = command.Value;
			rule.Priority = priority.Value;
			rule.KeepTime = keepTime.Value;
			// Called after every edit so that changing the command enables or disables the
			// dependent views at once.
			updateCommandDependentState ();
		}

		private void updateCommandDependentState ()
		{
			var command = PropertyControls<TourCommandPropertyView>().FirstOrDefault();
			var priority = PropertyControls<PriorityPropertyView>().FirstOrDefault ();
			var keepTime = PropertyControls<TimeOffsetPropertyView> ().FirstOrDefault ();
			if (command == null || priority == null || keepTime == null)
				return;
			// Priority and keep time apply only when starting a tour; any other command disables
			// both.
			bool state = command.Value == GotoPTZTourAction.Types.TourCommand.TcStart;
			priority.IsEnabled = state;
			keepTime.IsEnabled = state;
		}

		protected override object GetChildDataSource(ViewWithProperties view)
		{
			if (Source != null)
			{
				// Without Source, both views fall back to the base data source.
				if (view is TelemetryPropertyView)
					return new TelemetryDataSource { SelectAsync = GetTelemetriesAsync };
				if (view is TourPropertyView)
					return new ComponentPropertyView.ComponentDataSource { SelectAsync = getToursAsync };
			}
			return base.GetChildDataSource(view);
		}

		private async Task<IEnumerable<MacroComponentNamedValue<string>>> getToursAsync(CancellationToken token = default)
		{
			var accessPoint = PropertyControls<TelemetryPropertyView>().FirstOrDefault()?.Value;
			// With no telemetry selected or no Source root, the list is empty and no request is
			// made.
			if (accessPoint.IsNullOrEmpty() || Source?.Root == null)
				return Enumerable.Empty<MacroComponentNamedValue<string>>();
			var tours = await Source.Ptz.GetToursAsync(accessPoint, token);
			// Tour names serve as both the shown text and the stored value.
			return from name in tours
				   select new MacroComponentNamedValue<string>
				   {
					   DisplayName = name,
					   Value = name
				   };
		}
	}
}
