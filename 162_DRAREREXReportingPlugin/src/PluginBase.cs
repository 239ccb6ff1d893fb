using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using DRAREREX.Reporting.Plugin.Security;
using DRAREREX.Reporting.Plugin.Settings;
using DRAREREX.Intellect.DataTypes;

namespace DRAREREX.Reporting.Plugin
{
    /// <summary>
    /// Base of the plug-ins: a report's settings are written as XML text through its own
    /// ISerializable members, with the plug-in's serialization context (for example its storage)
    /// handed to the report's restoring constructor.
    /// </summary>
    public abstract class PluginBase : IPlugin
    {
        /// <summary>
        /// The plug-in is known by the name of its root page (its area), or by its type's name when it has none.
        /// </summary>
        public string Name
        {
            get { return RootPage != null ? RootPage.Name : GetType().Name; }
        }

        /// <summary>
        /// The plug-in's menu tree; none by default.
        /// </summary>
        public virtual IPageDescriptor RootPage
        {
            get { return null; }
        }

        /// <summary>
        /// The roles whose users see the plug-in; none by default.
        /// </summary>
        public virtual IEnumerable<string> AllowRoles
        {
            get { return new string[0]; }
        }

        /// <summary>
        /// The roles the plug-in brings, to be created for the site; none by default.
        /// </summary>
        public virtual IEnumerable<IPluginRole> Roles
        {
            get { return new IPluginRole[0]; }
        }

        /// <summary>
        /// A plug-in with no reports of its own (only pages) keeps these defaults.
        /// </summary>
        public virtual IEnumerable<IReportDescriptor> ReportDescriptors
        {
            get { return new IReportDescriptor[0]; }
        }

        public virtual bool ContainsReport(Type type)
        {
            return false;
        }

        public virtual IReport CreateReport(Type type)
        {
            Guard.ThrowValueNotSupported(type, "type");
            return null;
        }

        /// <summary>
        /// The type of the plug-in's saved settings; none by default.
        /// </summary>
        public virtual Type ConfigurationType
        {
            get { return null; }
        }

        /// <summary>
        /// Puts saved settings of ConfigurationType in force; nothing to do by default.
        /// </summary>
        public virtual void Apply(PluginConfiguration configuration)
        {
        }

        /// <summary>
        /// Rebuilds what depends on the current user (pages, reports); nothing by default.
        /// </summary>
        public virtual void RefreshPlugin()
        {
        }

        /// <summary>
        /// Whether the plug-in's menu is shown at all; always by default.
        /// </summary>
        public virtual bool IsAvialible()
        {
            return true;
        }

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
