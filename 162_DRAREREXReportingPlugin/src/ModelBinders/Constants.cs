/*
 * Defines the property name used for a report's serialized state.
 */
namespace DRAREREX.Reporting.Plugin.ModelBinders
{
    public class Constants
    {
        public const string REPORT_SERIALIZED_STATE_PROPERTY = "_the_report_state";
    }
}
