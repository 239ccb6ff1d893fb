/*
 * Declares the settings shape stored as an XML "configuration" element for objects of type
 * "SnapshotProvider", and a factory that creates a configurator for a given manager and uid.
 */
using System.Windows.Forms;
using System.Xml.Serialization;

using ConfiguratorInterface;

namespace NotificationConfigurator
{
	[XmlRoot(ElementName="configuration")]
	public class SnapshotProviderConfig
	{
		[XmlElement]
		public int EofWait;
		/// <summary>
		/// Arrays start empty rather than null, so code iterating a freshly created config needs no
		/// null check.
		/// </summary>
		[XmlArray("live-sources"), XmlArrayItem("channel")]
		public string[] liveSources = new string[0];
		[XmlArray("live-names"), XmlArrayItem("name")]
		public string[] liveNames = new string[0];
		[XmlArray("archive-sources"), XmlArrayItem("channel")]
		public string[] archiveSources = new string[0];
		[XmlArray("archive-names"), XmlArrayItem("name")]
		public string[] archiveNames = new string[0];
		/// <summary>
		/// When the element is absent from the XML, the value 2 from the initializer is kept.
		/// </summary>
		[XmlElement]
		public int Quality = 2;
		[XmlElement]
		public string OutputChannel = "";
	}
	
	[ConfiguratorFactory(ObjectTypeName="SnapshotProvider")]
	public class SnapshotProviderConfiguratorFactory : IConfiguratorFactory
	{
		/// <summary>
		/// Each call returns a new configurator.
		/// </summary>
		public IConfigurator CreateConfigurator(IManager mgr, string uid)
		{
			return new SnapshotProviderConfigurator(mgr, uid);
		}
	}
}
