/*
 * Declares the single FaceOperator role, with a localized name and description, from which
 * FacePluginImpl builds its role descriptors.
 */
using DRAREREX.Reporting.Plugin.Attributes;

namespace DRAREREX.Reporting.FacePlugin
{
	
    internal class FaceRoles
    {
        [LocalizedDisplayName("FaceRoles_FaceOperator_DisplayName", ResourceType = typeof(Resources))]
        [LocalizedDescription("FaceRoles_FaceOperator_Description", ResourceType = typeof(Resources))]
        public const string FaceOperator = "FaceOperator";
    }
}
