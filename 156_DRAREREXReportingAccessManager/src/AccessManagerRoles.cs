/*
 * Declares a role name constant whose display name and description come from localized resource
 * keys through its attributes.
 */
using DRAREREX.Reporting.Plugin.Attributes;

namespace DRAREREX.Reporting.AccessManager
{
    public class AccessManagerRoles
    {
        [LocalizedDisplayName("AccessManagerRoles_AccessManagerOperator_DisplayName", ResourceType = typeof(Resources))]
        [LocalizedDescription("AccessManagerRoles_AccessManagerOperator_Description", ResourceType = typeof(Resources))]
        public const string AccessManagerOperator = "AccessManagerOperator";
    }
}
