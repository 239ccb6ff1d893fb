/*
 * Contract for the view listing automatic rules. It holds rule views, offers new rule types and
 * sets when rules are handled: always, only when armed, or within a time zone.
 */
using System;
using System.Collections.Generic;
using garvito.ngp.BusinessLayer.Global;
using DRAREREX.Framework.Utility;
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules.Views
{
    /// <summary>
    /// TimeZone mode pairs with the time zone Guid passed to SetRuleHandleType.
    /// </summary>
    public enum RuleHandleType
    {
        Always = 0,
        OnlyArmed,
        TimeZone
    }

    public interface IRulesView
    {
        event DataEventHandler<RuleType> CreateNewRuleRequested;
        event EventHandler ShowRulesRequested;
        event EventHandler HandleTypeChanged;

        // RuleHandleType
        void SetRuleHandleType(RuleHandleType handleType, Guid selectedTimeZone);
        /// <summary>
        /// Returns the mode and also the selected time zone Guid through the out parameter.
        /// </summary>
        RuleHandleType GetRuleHandleType(out Guid selectedTimeZone);

        void SetTimezoneList(IEnumerable<Timezone> timezones);
       

        void AddNewRule(IRuleView ruleView);
        void AddNewRules(IEnumerable<IRuleView> ruleViews);
        void Remove(IRuleView ruleView);
        void ShowRuleList(IList<RuleDescription> rules);
        void Clear();
        /// <summary>
        /// Shows or hides the OnlyArmed and TimeZone options; Always has no flag.
        /// </summary>
        void UpdateHandleTypes(bool showRuleHandleTypeOnlyArmed, bool showRuleHandleTypeTimeZone);
    }
}
