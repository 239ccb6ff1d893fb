/*
 * Ties the area name "QueueLength" to QueueLengthPluginImpl by overriding AreaName and PluginType
 * of PluginRegistration.
 */
using DRAREREX.Reporting.Plugin;

namespace DRAREREX.Reporting.QueueLengthPlugin
{
    [System.Obsolete]
    public class QueueLengthAreaRegistration : PluginRegistration
    {
        internal const string NAME = "QueueLength";

        public override string AreaName
        {
            get
            {
                return NAME;
            }
        }

        protected override System.Type PluginType
        {
            get
            {
                return typeof(QueueLengthPluginImpl);
            }
        }
    }
}
