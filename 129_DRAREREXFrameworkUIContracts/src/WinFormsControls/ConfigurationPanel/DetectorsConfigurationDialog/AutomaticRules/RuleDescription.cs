/*
 * Describes one automatic rule: its type, display name and enabled flag, all fixed at
 * construction. The constructor takes them in the order ruleType, displayName, isEnable.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules
{
    public class RuleDescription
    {
        public bool IsEnable { get; private set; }

        public RuleType RuleType { get; private set; }

        public string DisplayName { get; private set; }

        public RuleDescription(RuleType ruleType, string displayName, bool isEnable)
        {
            IsEnable = isEnable;
            RuleType = ruleType;
            DisplayName = displayName;
        }
    }
}
