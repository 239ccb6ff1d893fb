/*
 * Settings for launching an external program: executable path, arguments, a role name and whether
 * to run on the initiator. They round-trip as an XML string.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Serializable]
    public class RunProgramParams
    {
        private static readonly ILogger Log = BaseUtils.Logging.Log.WithContext<RunProgramParams>();

        public string ExePath { get; set; }
        public string CommandLineParams { get; set; }
        public string RoleName { get; set; }
        public bool ExecuteOnInitiator { get; set; }

        public string GetCommandLine()
        {
            // Blank parts are dropped before joining with one space. "app.exe" and "-v" give
            // "app.exe -v", and null arguments give just "app.exe".
            var commandLine = string.Join(" ", new[] { ExePath, CommandLineParams }.Where(s => !string.IsNullOrWhiteSpace(s)));
            return commandLine;
        }

        public string Serialize()
        {
            using (StringWriter sw = new StringWriter())
            {
                // XmlSerializer writes the public read/write properties; the static logger is not
                // part of the output.
                XmlSerializer xs = new XmlSerializer(typeof(RunProgramParams));
                xs.Serialize(sw, this);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Null or empty input, and any deserialization failure such as whitespace-only text,
        /// yields a default instance. Failures are logged rather than thrown.
        /// </summary>
        public static RunProgramParams Deserialize(string source)
        {
            if (string.IsNullOrEmpty(source))
            {
                return new RunProgramParams();
            }
            XmlSerializer xs = new XmlSerializer(typeof(RunProgramParams));
            try
            {
                return (RunProgramParams)xs.Deserialize(new StringReader(source));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Can't deserialize RunProgramParams.");
            }
            return new RunProgramParams();
        }
    }
}
