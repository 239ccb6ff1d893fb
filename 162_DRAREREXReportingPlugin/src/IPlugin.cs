using System;
using System.Collections.Generic;
using System.IO;

namespace DRAREREX.Reporting.Plugin
{
    /// <summary>
    /// A reporting plug-in: the reports it offers, creating them by type, and writing a report's
    /// settings to a stream and reading them back.
    /// </summary>
    public interface IPlugin
    {
        string Name { get; }

        IPageDescriptor RootPage { get; }

        IEnumerable<string> AllowRoles { get; }

        IEnumerable<Security.IPluginRole> Roles { get; }

        bool IsAvialible();

        Type ConfigurationType { get; }

        void Apply(Settings.PluginConfiguration configuration);

        void RefreshPlugin();

        IEnumerable<IReportDescriptor> ReportDescriptors { get; }

        bool ContainsReport(Type type);

        IReport CreateReport(Type type);

        void Serialize(Stream stream, IReport report);

        IReport Deserialize(Stream stream);
    }
}
