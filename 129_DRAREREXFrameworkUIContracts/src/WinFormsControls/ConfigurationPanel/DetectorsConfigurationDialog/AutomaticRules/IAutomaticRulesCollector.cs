/*
 * Contract for gathering rule actions from rule editors. Each action kind has a pair of methods:
 * one builds an optional action from its parts, and one takes an action that is already built.
 */
using System;
using garvito.ngp.BusinessLayer;
using static garvito.ngp.BusinessLayer.RuleAction;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules
{
    public interface IAutomaticRulesCollector
    {
        /// <summary>
        /// Returns a nullable result, so building may yield no action; the paired overload accepts
        /// that nullable value directly.
        /// </summary>
        WriteArchive? CollectWriteArchiveRule(IArchive archive, ICamera camera, TimeSpan postRecordDuration);
        void CollectWriteArchiveRule(WriteArchive? writeArchive);

        /// <summary>
        /// Takes a pre-record duration and a mode from RaiseAlert's nested ERaiseMode, whereas
        /// WriteArchive takes a post-record duration.
        /// </summary>
        RaiseAlert? CollectRaiseAlertRule(IArchive archive, IZone zone, TimeSpan preRecordDuration, RaiseAlert.ERaiseMode mode);
        void CollectRaiseAlertRule(RaiseAlert? raiseAlert);

        GotoPreset? CollectTelemetryDirectionRule(ITelemetry telemetry, int presetIndex);
        void CollectTelemetryDirectionRule(GotoPreset? gotoPreset);

        EmailNotification? CollectEmailNotificationRule(INotifier notifier, string subject, string text);
        void CollectEmailNotificationRule(EmailNotification? emailNotification);

        SmsNotification? CollectSmsNotificationRule(INotifier notifier, string text);
        void CollectSmsNotificationRule(SmsNotification? smsNotification);

        SwitchRelay? CollectSwitchRelayRule(IRelay relay, TimeSpan activationDuration);
        void CollectSwitchRelayRule(SwitchRelay? switchRelay);

        VoiceNotification? CollectVoiceNotificationRule(INotifier notifier, TimeSpan playbackDuration);
        void CollectVoiceNotificationRule(VoiceNotification? voiceNotification);

        /// <summary>
        /// GUI actions are keyed by a Guid and a camera name rather than by a domain object.
        /// </summary>
        GuiAction? CollectGuiActionRule(Guid ruleValue, string cameraName);
        void CollectGuiActionRule(GuiAction? guiAction);
    }
}
