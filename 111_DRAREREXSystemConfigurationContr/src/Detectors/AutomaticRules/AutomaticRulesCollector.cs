/*
 * Gathers the automatic rule actions of a detector into one list, then packs them with an armed
 * flag and a timezone Guid into a DetectorAutoRulesEx read from AutoRulesStorage. Each action kind
 * has two overloads: one builds a new nullable action struct from its parts, appends it and
 * returns it so the caller can cache it, while the other re-adds a previously returned value and
 * skips an empty one. SetHandleType sets the flag and timezone, and Clean empties only the list.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace DRAREREX.System.Configuration.Controllers.Detectors.AutomaticRules
{
	public class AutomaticRulesCollector : IAutomaticRulesCollector
	{
		/// <summary>
		/// Holds actions of mixed struct types in collection order, with no check for duplicates;
		/// adding a nullable that has a value boxes the underlying struct, so entries are never
		/// null.
		/// </summary>
		private readonly IList<object> _autoRulesList;
	    /// <summary>
	    /// Set only through SetHandleType and kept across Clean, so they carry over to the next
	    /// collection pass.
	    /// </summary>
	    private bool _onlyIfArmed;
	    private Guid _timezone;

		public AutomaticRulesCollector()
		{
			_autoRulesList = new List<object>();
		}

	    /// <summary>
	    /// Only the list is reset; the armed flag and timezone keep their values.
	    /// </summary>
	    public void Clean()
		{
			_autoRulesList.Clear();
		}

	    public void SetHandleType(bool value, Guid timezone)
	    {
	        _onlyIfArmed = value;
            _timezone = timezone;
	    }

		/// <summary>
		/// The struct is appended at once; the returned copy lets a rule object re-add the same
		/// action later through the single-argument overload without rebuilding it.
		/// </summary>
		public RuleAction.WriteArchive? CollectWriteArchiveRule(IArchive archive, ICamera camera, TimeSpan postRecordDuration)
		{
			RuleAction.WriteArchive? newWriteArchive = new RuleAction.WriteArchive { Archive = archive, Camera = camera, PostRecord = postRecordDuration };
			_autoRulesList.Add(newWriteArchive);
			return newWriteArchive;
		}

		/// <summary>
		/// An empty nullable, such as a rule that was never applied, adds nothing.
		/// </summary>
		public void CollectWriteArchiveRule(RuleAction.WriteArchive? writeArchive)
		{
			if (writeArchive.HasValue)
				_autoRulesList.Add(writeArchive);
		}

		/// <summary>
		/// The pre-record duration is stored in Offset.
		/// </summary>
		public RuleAction.RaiseAlert? CollectRaiseAlertRule(IArchive archive, IZone zone, TimeSpan preRecordDuration, RuleAction.RaiseAlert.ERaiseMode mode)
		{
			RuleAction.RaiseAlert? newRaiseAlert = new RuleAction.RaiseAlert { Archive = archive, Zone = zone, Offset = preRecordDuration, Mode = mode };
			_autoRulesList.Add(newRaiseAlert);
			return newRaiseAlert;
		}

		public void CollectRaiseAlertRule(RuleAction.RaiseAlert? raiseAlert)
		{
			if (raiseAlert.HasValue)
				_autoRulesList.Add(raiseAlert);
		}

		public RuleAction.EmailNotification? CollectEmailNotificationRule(INotifier notifier, string subject, string text)
		{
			RuleAction.EmailNotification? newEmailNotification = new RuleAction.EmailNotification { Notifier = notifier, Subject = subject, Text = text };
			_autoRulesList.Add(newEmailNotification);
			return newEmailNotification;
		}

		public void CollectEmailNotificationRule(RuleAction.EmailNotification? emailNotification)
		{
			if (emailNotification.HasValue)
				_autoRulesList.Add(emailNotification);
		}

		/// <summary>
		/// Builds a GotoPreset action from the telemetry and preset index.
		/// </summary>
		public RuleAction.GotoPreset? CollectTelemetryDirectionRule(ITelemetry telemetry, int presetIndex)
		{
			RuleAction.GotoPreset? newGotoPreset = new RuleAction.GotoPreset { Telemetry = telemetry, PresetIndex = presetIndex };
			_autoRulesList.Add(newGotoPreset);
			return newGotoPreset;
		}

		public void CollectTelemetryDirectionRule(RuleAction.GotoPreset? gotoPreset)
		{
			if (gotoPreset.HasValue)
				_autoRulesList.Add(gotoPreset);
		}

		public RuleAction.SmsNotification? CollectSmsNotificationRule(INotifier notifier, string text)
		{
			RuleAction.SmsNotification? newSmsNotification = new RuleAction.SmsNotification { Notifier = notifier, Text = text };
			_autoRulesList.Add(newSmsNotification);
			return newSmsNotification;
		}

		public void CollectSmsNotificationRule(RuleAction.SmsNotification? smsNotification)
		{
			if (smsNotification.HasValue)
				_autoRulesList.Add(smsNotification);
		}

		public RuleAction.SwitchRelay? CollectSwitchRelayRule(IRelay relay, TimeSpan activationDuration)
		{
			RuleAction.SwitchRelay? newSwitchRelay = new RuleAction.SwitchRelay { Relay = relay, Duration = activationDuration };
			_autoRulesList.Add(newSwitchRelay);
			return newSwitchRelay;
		}

		public void CollectSwitchRelayRule(RuleAction.SwitchRelay? switchRelay)
		{
			if (switchRelay.HasValue)
				_autoRulesList.Add(switchRelay);
		}

		public RuleAction.VoiceNotification? CollectVoiceNotificationRule(INotifier notifier, TimeSpan playbackDuration)
		{
			RuleAction.VoiceNotification? newVoiceNotification = new RuleAction.VoiceNotification { Notifier = notifier, Duration = playbackDuration };
			_autoRulesList.Add(newVoiceNotification);
			return newVoiceNotification;
		}

		public void CollectVoiceNotificationRule(RuleAction.VoiceNotification? voiceNotification)
		{
			if (voiceNotification.HasValue)
				_autoRulesList.Add(voiceNotification);
		}

		/// <summary>
		/// The Guid goes into Id and the camera name into Data.
		/// </summary>
		public RuleAction.GuiAction? CollectGuiActionRule(Guid ruleValue, string cameraName)
		{
			RuleAction.GuiAction? newGuiAction = new RuleAction.GuiAction { Id = ruleValue, Data = cameraName };
			_autoRulesList.Add(newGuiAction);
			return newGuiAction;
		}

		public void CollectGuiActionRule(RuleAction.GuiAction? guiAction)
		{
			if (guiAction.HasValue)
				_autoRulesList.Add(guiAction);
		}

		/// <summary>
		/// Gets the value from collected rules
		/// </summary>
		public DetectorAutoRulesEx AutoRulesStorage
		{
		    get
		    {
		        // A new wrapper is built on every read, and it is handed the collector's own list
		        // object rather than a copy made here.
		        return new DetectorAutoRulesEx(new DetectorAutoRules(_onlyIfArmed, _autoRulesList), _timezone);
		    }
        }
	}
}
