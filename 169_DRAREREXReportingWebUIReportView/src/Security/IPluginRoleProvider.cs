using System.Collections.Generic;
using DRAREREX.Reporting.Plugin.Security;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Security
{
    /// <summary>
    /// A role provider whose roles are those the site and its plug-ins define.
    /// </summary>
    public interface IPluginRoleProvider
    {
        IEnumerable<IPluginRole> GetAllPluginRoles();
    }
}
