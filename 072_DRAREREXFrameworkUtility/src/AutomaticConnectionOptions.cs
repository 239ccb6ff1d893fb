using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.Utility
{
	/// <summary>
	/// Automatic connection at start: the hosts, login and password that the client connects with without waiting
	/// for the user, from the configuration's autologon settings, the command line (--server, --login, --password)
	/// or an external application.
	/// </summary>
	public sealed class AutomaticConnectionOptions
	{
		public bool AutoLogon { get; set; }
		public List<ConnectionNode> HostNames { get; set; } = new List<ConnectionNode>();
		public string MainHostName { get; set; }
		public string Login { get; set; }
		public string Password { get; set; }
		public int ConnectTimeoutSeconds { get; set; }
		public int MaxReconnectAttempts { get; set; } = 1;
		public bool CrossSystem { get; set; }

		public void LoadSettingsFromConfig()
		{
			var storage = ServiceLocator.GetInstanceOrDefault<ConfigurationStorage>();
			if (storage != null)
			{
				storage.RefreshUserSettings();
				load(storage.AutoLogonFlag, storage.AutoLogonHost, storage.AutoLogonLogin, storage.AutoLogonPassword);
				// The configuration counts the tries after the first one, and waits in milliseconds.
				MaxReconnectAttempts = storage.AutoLogonNumberOfTries + 1;
				ConnectTimeoutSeconds = storage.AutoLogonTimeoutBetweenReconnects / 1000;
			}

			var cmdOptions = ServiceLocator.GetInstanceOrDefault<IApplicationEnvironment>()?.ConnectionCmdOptions;
			if (!string.IsNullOrEmpty(cmdOptions?.Server) && !string.IsNullOrEmpty(cmdOptions.Login))
			{
				load(true, cmdOptions.Server, cmdOptions.Login, cmdOptions.Password);
			}
		}

		public void LoadSettingsFromExternal(IEnumerable<ConnectionNode> hostNames, string login, string password)
		{
			AutoLogon = true;
			HostNames = hostNames.ToList();
			MainHostName = HostNames.FirstOrDefault()?.HostName;
			Login = login;
			Password = password;
		}

		/// <summary>
		/// Writes the autologon flag, hosts (the main one first), login and password back to the configuration they
		/// are read from; the retry count and wait stay as configured.
		/// </summary>
		public void Save()
		{
			var storage = ServiceLocator.GetInstanceOrDefault<ConfigurationStorage>();
			if (storage == null)
				return;
			storage.AutoLogonFlag = AutoLogon;
			storage.AutoLogonHost = string.Join(",", HostNames
				.OrderBy(node => node.HostName == MainHostName ? 0 : 1)
				.Select(node => $"{node.HostName}:{node.Port}"));
			storage.AutoLogonLogin = Login;
			storage.AutoLogonPassword = Password;
			storage.Save();
		}

		/// <summary>
		/// Drops unsaved edits by reading the settings again.
		/// </summary>
		public void CancelChanges()
		{
			LoadSettingsFromConfig();
		}

		/// <summary>
		/// Hosts are given as "address[:port]", several separated by commas; the first is the main one.
		/// </summary>
		private void load(bool autoLogon, string hosts, string login, string password)
		{
			var hostNames = (hosts ?? string.Empty)
				.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(host => ConnectionNode.CreateFromHostName(host.Trim()));
			LoadSettingsFromExternal(hostNames, login ?? string.Empty, password ?? string.Empty);
			AutoLogon = autoLogon;
		}
	}
}
