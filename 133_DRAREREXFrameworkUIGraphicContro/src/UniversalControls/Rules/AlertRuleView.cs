/*
 * Edits an alert-triggered recording rule. FillProperties registers the property views.
 * CreateRequiredParameters copies Rule values into them and adds the optional alert views only
 * when the rule already holds a non-default value. GetChildDataSource feeds those children from
 * user roles and the global alert timeout settings. OnModifiedChanged writes the control values
 * back into Rule and resets any field whose optional view is absent to an empty or zero default.
 * Both directions recompute when the random option is enabled.
 */
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.Framework.UI.LocalizableResources;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	/// <summary>
	/// Правило записи видео в архив по тревоге.
	/// </summary>
	[Caption(nameof(StringResources.MacroRulesView_AlertRuleView))]
	public class AlertRuleView : BaseRecordRuleView<GuiAlertRule>
	{
		#region Инициализация

		/// <summary>
		/// Добавляет свойства, характеризующие запись видео по тревоге.
		/// </summary>
		protected override void FillProperties()
		{
			AddProperty<AlertModePropertyView>();
			AddProperty<CameraPropertyView>();
			AddProperty<BoolPropertyView>();
			AddProperty<ArchivePropertyView>();
			// The last five views take the extra arguments (0, 1), and CreateRequiredParameters
			// adds each of them only when the rule has a value for it.
			AddProperty<AlertShiftPropertyView>(0, 1);
			AddProperty<AlertPriorityPropertyView>(0, 1);
			AddProperty<AlertUserRolesPropertyView>(0, 1);
			AddProperty<AlertRequiredCommentPropertyView>(0, 1);
			AddProperty<AlertPendingMaxTimeSecondsPropertyView>(0, 1);
		}

		protected override void CreateRequiredParameters()
		{
			base.CreateRequiredParameters();
			// Both Source and Rule must be set; otherwise the views keep whatever the base left in
			// them.
			if (Source == null || Rule == null) 
				return;
			{ // alert
				var alertMode = PropertyControls<AlertModePropertyView>().First();
				alertMode.SetValue(ref Rule.AlertMode);
				var isRandom = PropertyControls<BoolPropertyView>().First();
				isRandom.Caption = StringResources.AutomaticRule_Random;
				isRandom.SetValue(ref Rule.IsRandom);
				// Because && binds tighter than ||, random is enabled for two or more cameras, or
				// for one camera whose id parses as a Guid or has fewer than two slashes. For
				// example "srv/cam" (one slash) enables it, "srv/cam/arch" (two) disables it, and
				// a null camera array disables it.
				isRandom.IsEnabled = Rule.Camera?.Length > 1 
					|| Rule.Camera?.Length == 1 && 
					(Guid.TryParse(Rule.Camera.First(), out _) //Камера на основе GUID означает, что это ULD. ""случайность"" в данном контексте неприменима.
					|| Rule.Camera.First().Count(c => c == '/') < 2); //Архив на основе GUID являтся сохранёным постоянно.
				// A zero or negative offset leaves the shift view hidden. updateTimeout then fills
				// the newly added view from Rule.AlertOffset.
				if (Rule.AlertOffset.TotalSeconds > 0)
				{
					AddPropertyView(typeof(AlertShiftPropertyView), true);
					updateTimeout();
				}
				if (Rule.Priority != EAlertPriority.AlertPriorityUnspecified)
				{
					AddPropertyView(typeof(AlertPriorityPropertyView), true);
					PropertyControls<AlertPriorityPropertyView>().First().Value = Rule.Priority;
				}
				if (Rule.UserRoles?.Count > 0)
				{
					AddPropertyView(typeof(AlertUserRolesPropertyView), true);
					PropertyControls<AlertUserRolesPropertyView>().First().Roles = Rule.UserRoles;
				}
				if (Rule.RequiredComment?.Any() == true)
				{
					AddPropertyView(typeof(AlertRequiredCommentPropertyView), true);
					PropertyControls<AlertRequiredCommentPropertyView>().First().RequiredComment = Rule.RequiredComment;
				}
				// Zero or a negative value keeps the pending time view hidden, and
				// OnModifiedChanged then stores 0.
				if (Rule.PendingMaxTimeSeconds > 0)
				{
					AddPropertyView(typeof(AlertPendingMaxTimeSecondsPropertyView), true);
					PropertyControls<AlertPendingMaxTimeSecondsPropertyView>().First().Value = TimeSpan.FromSeconds(Rule.PendingMaxTimeSeconds);
				}
			}
		}

		#endregion Инициализация

		#region Источники данных

		/// <summary>
		/// Предоставляет источник данных для дочернего компонента редактирования правила.
		/// </summary>
		/// <param name="view">Дочерний компонент редактирования свойства повдения правила</param>
		/// <returns>Источник данных.</returns>
		protected override object GetChildDataSource(ViewWithProperties view)
		{
			if (Source != null)
			{
				if (view is AlertUserRolesPropertyView)
					return new AlertUserRolesPropertyView.RolesDataSource
					{
						SelectAsync = GetRolesWithId,
					};
				// The view's RequiredComment is overwritten from global settings, not from the
				// rule. There is no return here, so the base data source is still returned. For
				// example, alarm and warning flags on give [SvAlarm, Warning].
				if (view is AlertRequiredCommentPropertyView alertRequiredCommentPropertyView)
				{
					IAlertTimeoutSettings alertTimeoutSettings = Source.Root.ConfigurationManager.AlertTimeoutSettings;
					var severityList = new global::System.Collections.Generic.List<Norvivio.Bl.Events.AlertState.Types.ESeverity>();
					if (alertTimeoutSettings.IsCommentRequiredForAlarmAlert)
						severityList.Add(Norvivio.Bl.Events.AlertState.Types.ESeverity.SvAlarm);
					if (alertTimeoutSettings.IsCommentRequiredForFalseAlert)
						severityList.Add(Norvivio.Bl.Events.AlertState.Types.ESeverity.SvFalse);
					if (alertTimeoutSettings.IsCommentRequiredForWarningAlert)
						severityList.Add(Norvivio.Bl.Events.AlertState.Types.ESeverity.Warning);
					alertRequiredCommentPropertyView.RequiredComment = severityList;
				}
				if (view is AlertPendingMaxTimeSecondsPropertyView alertPendingMaxTimeSecondsPropertyView)
				{
					// The duration is initialised only for a positive global limit. For example,
					// 90 becomes 00:01:30.
					if (Source.Root.ConfigurationManager.AlertTimeoutSettings.AlertPendingMaxTimeInSeconds > 0)
					{
						TimeSpan interval = TimeSpan.FromSeconds(Source.Root.ConfigurationManager.AlertTimeoutSettings.AlertPendingMaxTimeInSeconds);
						alertPendingMaxTimeSecondsPropertyView.InitDuration(interval);
					}
				}
			}
			return base.GetChildDataSource(view);
		}

		#endregion Источники данных

		/// <summary>
		/// Обновить смещение правила.
		/// </summary>
		private void updateTimeout()
		{
			if (Rule == null) 
				return;
			// FirstOrDefault tolerates the shift view not having been added yet.
			var alertOffsetControl = PropertyControls<AlertShiftPropertyView>().FirstOrDefault();
			if (alertOffsetControl != null)
				alertOffsetControl.Value = Rule.AlertOffset;
		}

		#region Обработка состояний

		/// <summary>
		/// Обрабатывает изменения состояния редактируемого правила.
		/// </summary>
		protected override async Task OnModifiedChanged()
		{
			await base.OnModifiedChanged();
			if (Rule == null) 
				return;
			// The mode, camera and random views are required here, since First throws when none is
			// present.
			Rule.AlertMode = PropertyControls<AlertModePropertyView>().First().Value;
			var alertOffsetControl =  PropertyControls<AlertShiftPropertyView>().FirstOrDefault();
			// If the user removed the shift view, the offset falls back to zero, which
			// CreateRequiredParameters then treats as "hidden".
			Rule.AlertOffset = alertOffsetControl?.Value ?? TimeSpan.Zero;
			var isRandom = PropertyControls<BoolPropertyView>().First();
			Rule.IsRandom = isRandom.Value;
			isRandom.IsEnabled = Rule.Camera?.Length > 1 
				|| Rule.Camera?.Length == 1 && 
				(Guid.TryParse(Rule.Camera.First(), out _) //Камера на основе GUID означает, что это ULD. ""случайность"" в данном контексте неприменима.
				|| Rule.Camera.First().Count(c => c == '/') < 2); //Архив на основе GUID являтся сохранёным постоянно.
			var alarmPriorityControl = PropertyControls<AlertPriorityPropertyView>().FirstOrDefault();
			Rule.Priority = alarmPriorityControl?.Value ?? EAlertPriority.AlertPriorityUnspecified;
			var alarmUserRolesControl = PropertyControls<AlertUserRolesPropertyView>().FirstOrDefault();
			Rule.UserRoles = alarmUserRolesControl?.Roles ?? new global::System.Collections.Generic.List<string>();
			var alertRequiredCommentControl = PropertyControls<AlertRequiredCommentPropertyView>().FirstOrDefault();
			Rule.RequiredComment = alertRequiredCommentControl?.RequiredComment ?? new global::System.Collections.Generic.List<Norvivio.Bl.Events.AlertState.Types.ESeverity>();
			var alarmPendingMaxTimeSecondsControl = PropertyControls<AlertPendingMaxTimeSecondsPropertyView>().FirstOrDefault();
			// The cast truncates toward zero, so 90.7 seconds is stored as 90.
			Rule.PendingMaxTimeSeconds = (int)(alarmPendingMaxTimeSecondsControl?.Value.TotalSeconds ?? 0.0);
		}

		#endregion Обработка состояний
	}
}
