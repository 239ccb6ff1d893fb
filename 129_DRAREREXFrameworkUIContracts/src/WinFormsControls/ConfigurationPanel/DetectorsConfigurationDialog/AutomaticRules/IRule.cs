using System;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules.Views;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules
{
    /// <summary>
    /// The members take values 0 to 8 in the order listed, so inserting or reordering members
    /// changes the numbers of every member after the change.
    /// </summary>
    public enum RuleType
    {
        SmsNotificationRule = 0,
        SwitchRelayRule,
        TelemetryDirectionRule,
        VoiceNotificationRule,
        RecordToArchiveRule,
        OpenLayoutRule,
        RunProgram,
        EmailNotificationRule,
        RaiseAlertRule
    }

    /// <summary>
    /// A rule added to the automatic rules list; ApplyRule hands its action to the collector, and
    /// ProcessRuleAdded and ProcessRuleRemoved keep any linked restrictions in step.
    /// </summary>
    public interface IRule : IDisposable, ISupportEditingStatus
    {
        event EventHandler RemoveRuleRequested;

        RuleType Type { get; }
        string Name { get; }
        string Description { get; }
        /// <summary>
        /// Marks a rule as deleted without disposing it, so it can still be found until changes are
        /// saved.
        /// </summary>
        bool IsDeleted { get; set; }
        void ProcessRuleAdded();
        void ProcessRuleRemoved();
        void ApplyRule(IAutomaticRulesCollector collector);
        IRuleView RuleView { get; }

        void Reinitialize();

        /// <summary>
        /// Обновяет состояние IRule в зависимости от того, были ли внесены, а также от того нужно ли
        /// пробросить строку в детей.
        /// </summary>
        /// <param name="isChanged">Признак, что внесены изменения. </param>
        /// <param name="resetChildren">Признак, что нужно сбросить детей.</param>
        void UpdateEditingStatus(bool isChanged, bool resetChildren = false);
    }
}
