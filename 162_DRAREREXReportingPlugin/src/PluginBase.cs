using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace DRAREREX.Reporting.Plugin
{
    /// <summary>
    /// Base of the plug-ins: a report's settings are written as XML text through its own
    /// ISerializable members, with the plug-in's serialization context (for example its storage)
    /// handed to the report's restoring constructor.
    /// </summary>
    public abstract class PluginBase : IPlugin
    {
        public abstract IEnumerable<IReportDescriptor> ReportDescriptors { get; }

        public abstract bool ContainsReport(Type type);

        public abstract IReport CreateReport(Type type);

        public void Serialize(Stream stream, IReport report)
        {
            createSerializer().Serialize(stream, report);
        }

        public IReport Deserialize(Stream stream)
        {
            return (IReport)createSerializer().Deserialize(stream);
        }

        /// <summary>
        /// Writes the report's public settings as JSON, for reading in the log.
        /// </summary>
        public void SerializeAsJson(Stream stream, IReport report)
        {
            var writer = new StreamWriter(stream);
            writer.Write(JsonConvert.SerializeObject(report, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }));
            writer.Flush();
        }

        /// <summary>
        /// The object a restoring report finds in StreamingContext.Context; none by default.
        /// </summary>
        protected virtual object GetSerializationContext()
        {
            return null;
        }

        private NetDataContractSerializer createSerializer()
        {
            return new NetDataContractSerializer(new StreamingContext(StreamingContextStates.All, GetSerializationContext()));
        }
    }
}
