/*
 * Carries a program path, its arguments and a role name, and converts them to and from XML text
 * with XmlSerializer; CommandLine is computed on read and left out of the XML.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.Contracts {
    public struct RunProgramParams {
        public string ExePath { get; set; }
        public string CommandLineParams { get; set; }
        public string RoleName { get; set; }
        [XmlIgnore]
        public string CommandLine => String.Join(" ", new string[] { ExePath, CommandLineParams }.Where(s => !string.IsNullOrWhiteSpace(s)));
        public RunProgramParams(string commandLine, string role, string args) {
            // A struct constructor must fully assign this before calling property setters.
            this = default(RunProgramParams);
            ExePath = commandLine;
            RoleName = role;
            CommandLineParams = args;
        }
        public static RunProgramParams Deserialize(string source) {
            // Null or empty source skips the serializer.
            if (string.IsNullOrEmpty(source))
                return new RunProgramParams();
            try {
                var ser = new XmlSerializer(typeof(RunProgramParams));
                var result = (RunProgramParams)ser.Deserialize(new StringReader(source));
                result.ExePath = result.ExePath;
                result.CommandLineParams = result.CommandLineParams;
                result.RoleName = result.RoleName;
                return result;
            } catch (Exception e) { Guard.RegisterException(e, "[RunProgramParams]: Can't deserialize object"); }

            // Reached when deserializing throws; the caller gets the same empty value as for empty
            // input.
            return new RunProgramParams();
        }
        public string Serialize() {
            using (var sw = new StringWriter()) {
                var ser = new XmlSerializer(typeof(RunProgramParams));
                ser.Serialize(sw, this);
                return sw.ToString();
            }
        }
    }
}
