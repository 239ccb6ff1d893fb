/*
 * Declares the built-in Administrator role name as a constant, with resource keys for its
 * localized display name and description.
 */
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Resources;

namespace DRAREREX.Reporting.Plugin.Security
{
    public class BuiltinRoles
    {
        [LocalizedDisplayName("BuiltinRoles_Administrator_DisplayName", ResourceType = typeof(PluginResources))]
        [LocalizedDescription("BuiltinRoles_Administrator_Description", ResourceType = typeof(PluginResources))]
        public const string Administrator = "Administrator";
    }
}
