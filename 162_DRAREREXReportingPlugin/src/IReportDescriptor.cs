using System;
using System.Collections.Generic;

namespace DRAREREX.Reporting.Plugin
{
    /// <summary>
    /// Describes one report a plug-in offers; Name is the key rules refer to, Guid the key of the
    /// older rule format.
    /// </summary>
    public interface IReportDescriptor
    {
        string Name { get; }

        string DisplayName { get; }

        Type ReportType { get; }

        Guid Guid { get; }

        IEnumerable<string> AllowRoles { get; }

        bool IsSheduler { get; }
    }
}
