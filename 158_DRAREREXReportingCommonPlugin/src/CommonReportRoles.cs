/*
 * Declares the single operator role name, with localized display text from resources;
 * CommonPluginImpl builds its role list from this type.
 */
using DRAREREX.Reporting.Plugin.Attributes;

namespace DRAREREX.Reporting.CommonPlugin
{
    public class CommonReportRoles
    {
        [LocalizedDisplayName("CommonReportsRoles_Operator_DisplayName", ResourceType = typeof(Resources.Resources))]
        [LocalizedDescription("CommonReportsRoles_Operator_Description", ResourceType = typeof(Resources.Resources))]
        public const string CommonReportOperator = "CommonReportOperator";
    }
}
