using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.Utility
{
	/// <summary>
	/// The hosts the connection window offers first: one "address[:port]" a line in the file PreferredConnections of
	/// the client's application data folder.
	/// </summary>
	public sealed class ClientConnectionOptions
	{
		private const string FILE_NAME = "PreferredConnections";

		public List<ConnectionNode> PreferredConnections { get; set; } = new List<ConnectionNode>();

		public void LoadSettingsFromConfig()
		{
			var path = Path.Combine(ConfigurationStorage.GetAppDataFolderPath(), FILE_NAME);
			PreferredConnections = !File.Exists(path)
				? new List<ConnectionNode>()
				: File.ReadAllLines(path)
					.Where(line => !string.IsNullOrWhiteSpace(line))
					.Select(line => ConnectionNode.CreateFromHostName(line.Trim()))
					.ToList();
		}

		/// <summary>
		/// Writes the list to the file LoadSettingsFromConfig reads, one "address:port" a line.
		/// </summary>
		public void Save()
		{
			File.WriteAllLines(Path.Combine(ConfigurationStorage.GetAppDataFolderPath(), FILE_NAME),
				PreferredConnections.Select(node => $"{node.HostName}:{node.Port}"));
		}

		/// <summary>
		/// Drops unsaved edits of the list by reading the file again.
		/// </summary>
		public void CancelChanges()
		{
			LoadSettingsFromConfig();
		}
	}
}
