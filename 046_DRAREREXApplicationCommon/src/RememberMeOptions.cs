using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Application.Common
{
	/// <summary>
	/// "Remember me": the hosts and credentials of the last connection, kept in the configuration's AutoLogon section
	/// when the user asks the connection window to remember the password.
	/// </summary>
	internal sealed class RememberMeOptions
	{
		private static RememberMeSection section => ServiceLocator.GetInstance<IConfigurationStorage>().AutoLogon;

		public string HostName { get; private set; }
		public List<ConnectionNode> HostNames { get; private set; }
		public string Login { get; private set; }
		public string Password { get; private set; }

		public bool HasData => !string.IsNullOrEmpty(Login) && HostNames != null && HostNames.Count > 0;

		/// <summary>
		/// The connection window's check box, read while the window is the one a connection runs in.
		/// </summary>
		public bool IsRememberMeRequested => ServiceLocator.GetInstanceOrDefault<ISynchronizeInvoke>() is IConnectionForm form && form.RememberPassword;

		public void LoadSettingsFromConfig()
		{
			var s = section;
			HostName = s.HostName;
			Login = s.Credentials.UserName;
			Password = s.Credentials.Password;
			HostNames = s.ConnectionNodes.Cast<RememberMeSection.ConnectionNodeElement>()
				.Select(node => new ConnectionNode(node.Name, node.Url, node.Port, node.ClusterNodeName))
				.ToList();
		}

		public void SaveRememberMe(List<ConnectionNode> hostNames, string login, string password)
		{
			var s = section;
			s.Clear();
			s.HostName = hostNames.FirstOrDefault()?.HostName ?? string.Empty;
			s.Credentials.UserName = login;
			s.Credentials.Password = password;
			hostNames.ForEach(node => s.ConnectionNodes.Add(new RememberMeSection.ConnectionNodeElement
			{
				Name = node.HostName,
				Url = node.Url,
				Port = node.Port,
				ClusterNodeName = node.ClusterNodeName ?? string.Empty,
			}));
			save();
		}

		public void ClearRememberMe()
		{
			section.Clear();
			save();
		}

		private void save()
		{
			ServiceLocator.GetInstance<ConfigurationStorage>().Save();
			LoadSettingsFromConfig();
		}
	}
}
