using System.Collections.Generic;
using System.Linq;
using System.Web.Security;
using DRAREREX.Reporting.Plugin.Security;
using DRAREREX.Reporting.WebUI.ReportViewer;

namespace DRAREREX.Reporting.Security
{
	/// <summary>
	/// Base of the site's role provider: the roles are composed of the site's built-in roles and the roles every
	/// registered plug-in brings (a role named by two of them counts once). Who holds which role is left to the
	/// derived provider.
	/// </summary>
	public abstract class CompositeRoleProvider : RoleProvider
	{
		public override string ApplicationName { get; set; }

		public IEnumerable<IPluginRole> GetAllPluginRoles()
		{
			var roles = PluginRoleCollectionFactory.Create<BuiltinRoles>().ToList();
			if (PluginFactory.PluginProvider != null)
			{
				roles.AddRange(PluginFactory.PluginProvider.Plugins.SelectMany(p => p.Roles));
			}
			return roles.GroupBy(r => r.Name).Select(g => g.First()).ToList();
		}

		public override string[] GetAllRoles()
		{
			return GetAllPluginRoles().Select(r => r.Name).ToArray();
		}

		public override bool RoleExists(string roleName)
		{
			return GetAllRoles().Contains(roleName);
		}
	}
}
