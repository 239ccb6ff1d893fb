/*
 * Declares the operator role as a string constant with a localized name and description; the
 * plugin builds its role collection from this type.
 */
using DRAREREX.Reporting.Plugin.Attributes;

namespace DRAREREX.Reporting.QueueLengthPlugin
{
    public class QueueLengthRoles
    {
        [LocalizedDescription("QueueLengthRoles_QueueLengthOperator_Description", ResourceType = typeof(Resources))]
        [LocalizedDisplayName("QueueLengthRoles_QueueLengthOperator_DisplayName", ResourceType = typeof(Resources))]
        public const string QueueLengthOperator = "QueueLengthOperator";
    }
}
