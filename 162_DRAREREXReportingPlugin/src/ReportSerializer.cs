/*
 * Converts a report to and from a text state by running the plugin's own stream serialization
 * through an in-memory buffer. Serialize reads the plugin's output back as a string, and
 * Deserialize writes the string into a stream for the plugin to read. When a debugger is attached
 * and the plugin derives from PluginBase, the report is also rendered as JSON and only logged, so
 * the returned state or report is unchanged.
 */
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Logging;
using System.IO;

namespace DRAREREX.Reporting.Plugin
{
    public static class ReportSerializer
    {
        public static void Serialize(IPlugin plugin, IReport report, out string state)
        {
            Guard.ArgumentNotNull(plugin, "plugin");

            using (var ms = new MemoryStream())
            {
                plugin.Serialize(ms, report);
                ms.Flush();
                // Rewinding is required: after writing, the position sits at the end, and
                // ReadToEnd would return an empty string.
                ms.Position = 0;
                var streamReader = new StreamReader(ms);
                state = streamReader.ReadToEnd();

                // If plugin use PluginBase try to serialize as json
                if (typeof(PluginBase).IsAssignableFrom(plugin.GetType()) && System.Diagnostics.Debugger.IsAttached)
                {
                    using (var msJson = new MemoryStream())
                    {
                        ((PluginBase)plugin).SerializeAsJson(msJson, report);
                        msJson.Flush();
                        msJson.Position = 0;
                        var streamReaderJson = new StreamReader(msJson);
                        var stateJson = streamReaderJson.ReadToEnd();
                        Log.Debug("Serialized as json: {0}", stateJson);
                    }
                }
            }
        }

        public static IReport Deserialize(IPlugin plugin, string state)
        {
            Guard.ArgumentNotNull(plugin, "plugin");
            // A null or empty state is rejected before the plugin sees it.
            Guard.ArgumentNotNullOrEmpty(state, "state");

            using (var ms = new MemoryStream())
            {
                var streamWriter = new StreamWriter(ms);
                streamWriter.Write(state);
                streamWriter.Flush();
                // The writer is flushed and the buffer rewound so that the plugin reads the full
                // text from the start.
                ms.Position = 0;
                var report = plugin.Deserialize(ms);

                // If plugin use PluginBase try to serialize as json
                if (typeof(PluginBase).IsAssignableFrom(plugin.GetType()) && System.Diagnostics.Debugger.IsAttached)
                {
                    using (var msJson = new MemoryStream())
                    {
                        ((PluginBase)plugin).SerializeAsJson(msJson, report);
                        msJson.Flush();
                        msJson.Position = 0;
                        var streamReaderJson = new StreamReader(msJson);
                        var stateJson = streamReaderJson.ReadToEnd();
                        Log.Debug("Deserialized as json: {0}", stateJson);
                    }
                }

                return report;
            }
        }
    }
}
