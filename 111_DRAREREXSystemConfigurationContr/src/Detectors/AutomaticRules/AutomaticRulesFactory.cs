/*
 * Builds automatic rule objects for the detector rules dialog. Each creator method wraps one
 * concrete rule type around a rules restriction controller and, depending on the rule, a business
 * layer provider, an owner object and an optional action. CreateRuleByType is the generic entry
 * point: it picks the creator from a RuleType and passes the untyped action through, cast to the
 * action type that rule expects. The factory holds no state, so every call returns a new rule.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules;
using DRAREREX.System.Configuration.Controllers.Detectors.AutomaticRules.ConcreteRules;
using static garvito.ngp.BusinessLayer.RuleAction;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Detectors.AutomaticRules
{
    public static class AutomaticRulesFactory
    {
        /// <summary>
        /// The cast yields null when action is null, and the rule is then created with no action.
        /// An action of a different type makes the cast throw. A RuleType with no case here leaves
        /// rule null, and that null is returned to the caller.
        /// </summary>
        public static IRule CreateRuleByType(IBusinessLayerProvider businessLayerProvider,
            RulesContainerOwner ownerObject, IRulesRestrictionController restrictionController, RuleType ruleType, object action = null)
        {
            IRule rule = null;

            switch (ruleType)
            {
                // The archive rule takes nothing from the action argument on this path: it is
                // ignored, and both optional archive settings stay null.
                case RuleType.RecordToArchiveRule:
                    rule = CreateRecordToArchiveRule(businessLayerProvider, ownerObject, restrictionController);
                    break;
                case RuleType.SmsNotificationRule:
                    rule = CreateSmsRule(businessLayerProvider, ownerObject, restrictionController, (SmsNotification?)action);
                    break;
                case RuleType.EmailNotificationRule:
                    rule = CreateEMailRule(businessLayerProvider, ownerObject, restrictionController, (EmailNotification?)action);
                    break;
                // Voice rules are the only provider-backed rules here that are built without the
                // owner object.
                case RuleType.VoiceNotificationRule:
                    rule = CreateVoiceRule(businessLayerProvider, restrictionController, (VoiceNotification?)action);
                    break;
                case RuleType.SwitchRelayRule:
                    rule = CreateRelayRule(businessLayerProvider, ownerObject, restrictionController, (SwitchRelay?)action);
                    break;
                case RuleType.TelemetryDirectionRule:
                    rule = CreateTelemetryRule(businessLayerProvider, ownerObject, restrictionController, (GotoPreset?)action);
                    break;
                // Layout and run-program rules both read a GuiAction and need no business layer
                // provider. The run-program rule also gets no owner.
                case RuleType.OpenLayoutRule:
                    rule = CreateLayoutRule(restrictionController, ownerObject, (GuiAction?)action);
                    break;
                case RuleType.RunProgram:
                    rule = CreateRunProgramRule(restrictionController, (GuiAction?)action);
                    break;
            }
            return rule;
        }

        #region Creation methods

        /// <summary>
        /// Unlike the other creators, this one accepts two optional settings, WriteArchive and
        /// RaiseAlert, and hands them to the rule ahead of the owner.
        /// </summary>
        public static IRule CreateRecordToArchiveRule(IBusinessLayerProvider provider, RulesContainerOwner ownerObject,
           IRulesRestrictionController restrictionController, WriteArchive? writeArchive = null, RaiseAlert? raiseAlert = null)
        {
            return new RecordToArchiveRule(provider, restrictionController, writeArchive, raiseAlert, ownerObject);
        }

        public static IRule CreateSmsRule(IBusinessLayerProvider provider, RulesContainerOwner ownerObject,
            IRulesRestrictionController restrictionController, SmsNotification? smsNotification = null)
        {
            return new SmsRule(provider, restrictionController, smsNotification, ownerObject);
        }

        public static IRule CreateEMailRule(IBusinessLayerProvider provider, RulesContainerOwner ownerObject,
            IRulesRestrictionController restrictionController, EmailNotification? emailNotification = null)
        {
            return new EmailRule(provider, restrictionController, emailNotification, ownerObject);
        }


        public static IRule CreateVoiceRule(IBusinessLayerProvider provider,
            IRulesRestrictionController restrictionController, VoiceNotification? voiceNotification = null)
        {
            return new VoiceRule(provider, restrictionController, voiceNotification);
        }

        public static IRule CreateRelayRule(IBusinessLayerProvider provider, RulesContainerOwner ownerObject,
            IRulesRestrictionController restrictionController, SwitchRelay? switchRelay = null)
        {
            return new RelayRule(provider, restrictionController, switchRelay, ownerObject);
        }


        public static IRule CreateTelemetryRule(IBusinessLayerProvider provider, RulesContainerOwner ownerObject,
            IRulesRestrictionController restrictionController, GotoPreset? telemetryPreset = null)
        {
            return new TelemetryRule(provider, restrictionController, telemetryPreset, ownerObject);
        }


        public static IRule CreateLayoutRule(
            IRulesRestrictionController restrictionController, RulesContainerOwner ownerObject, GuiAction? guiAction = null)
        {
            return new LayoutRule(restrictionController, guiAction, ownerObject);
        }


        public static IRule CreateRunProgramRule(
            IRulesRestrictionController restrictionController, GuiAction? guiAction = null)
        {
            return new RunProgramRule(restrictionController, guiAction);
        }
        #endregion
    }
}
