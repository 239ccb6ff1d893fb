/*
 * Holds a program path and its command-line parameters, and round-trips them through XML with
 * XmlSerializer so they can be stored as one string.
 */
using System;
using System.IO;
using System.Xml.Serialization;

using DRAREREX.Framework.Utility;

using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.System.Configuration.Controllers.Detectors.AutomaticRules.ConcreteRules
{
    public struct RunProgramParams
    {
        public string ExePath { get; set; }

        public string CommandLineParams { get; set; }

        public RunProgramParams(string exepath, string commandLine) :this()
        {
            ExePath = exepath;
            CommandLineParams = commandLine;
        }

        public static RunProgramParams Deserialize(string source)
        {
            // Null or empty input, and any deserialization error once it is registered, yield a
            // default struct whose ExePath and CommandLineParams are both null.
            if (string.IsNullOrEmpty(source))
                return new RunProgramParams();

            try
            {
                var serializer = new XmlSerializer(typeof(RunProgramParams));
                return (RunProgramParams)serializer.Deserialize(new StringReader(source));
            }
            catch(Exception exp)
            {
                Guard.RegisterException(exp, "[RunProgramParams]: Can't deserialize object");
            }

            return new RunProgramParams();
        }

        public string Serialize()
        {
            using (var stringWriter = new StringWriter())
            {
                var serializer = new XmlSerializer(typeof (RunProgramParams));
                // XmlSerializer writes the two public read-write properties. The struct is boxed
                // when it is passed as this.
                serializer.Serialize(stringWriter, this);
                return stringWriter.ToString();
            }
        }
    }
}
