/*
 * Holds the client section path option for plugin settings.
 */
namespace DRAREREX.Reporting.Plugin.Settings
{
    public class PluginSettingsOptions
    {
        public string ClientSectionPath { get; set; }
    }
}
