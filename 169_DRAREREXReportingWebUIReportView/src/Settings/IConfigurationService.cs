/*
 * WCF service contract that applies a configuration to the plugin chosen by name.
 */
using DRAREREX.Reporting.Plugin.Settings;
using System.ServiceModel;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Settings
{
    /// <summary>
    /// Derived configuration types are resolved through PluginKnownTypeProvider.GetKnownTypes so
    /// that they can be serialized.
    /// </summary>
    [ServiceContract]
    [ServiceKnownType("GetKnownTypes", typeof(PluginKnownTypeProvider))]
    public interface IConfigurationService
    {
        [OperationContract]
        void Apply(string pluginName, PluginConfiguration configuration);
    }
}
