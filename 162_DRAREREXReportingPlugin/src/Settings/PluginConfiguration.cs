/*
 * Abstract data-contract base for plugin configuration; subclasses supply the members.
 */
using System.Runtime.Serialization;

namespace DRAREREX.Reporting.Plugin.Settings
{
    [DataContract]
    public abstract class PluginConfiguration
    {
        protected PluginConfiguration()
        {
        }
    }
}
