/*
 * Describes the XML shape of two configurations. BoostVMDAConfig names a database, a profile and a
 * source, and nests tracker settings with their numeric tuning parameters. BoostVMDADBConfig holds
 * a storage path, retention limits, credentials, source names and replication entries, and each
 * replication lists a storage path and sources with their start times. Each field carries the
 * element name used in the document and starts with the default shown.
 */
using System;
using System.Xml.Serialization;
using Drarerex.Ngp.BusinessLayer.Configuration;
using NamesConverter = garvito.ngp.Common.NamesConverter;

namespace VMDA_GUI
{
	public class BoostVMDAConfig : garvito.ngp.Common.Config.BoostConfig
	{
	
		public BoostVMDAConfig() {}

		[XmlElement("database")]
		public string database = "";
		
		[XmlElement("profile_name")]
		public string profileName = "";

		[XmlElement("source_id")]
		public string sourceId = "";
		
		[XmlElement("source_name")]
		public string sourceName = "";
		
		/// <summary>
		/// This field has no XmlElement attribute, so it serializes under its own field name,
		/// tracker.
		/// </summary>
		public TrackerConfig tracker = new TrackerConfig();		
	}

	public class TrackerConfig
	{
		public TrackerConfig() { }

		[XmlElement("default_state")]
		public string default_state = "1";
		
		/// <summary>
		/// Any stored text other than "0" reads as true. Setting the property writes "1" or "0",
		/// and XmlIgnore keeps only the string form in the XML.
		/// </summary>
		[XmlIgnore] 
		public Boolean defaultState { 
			get { return default_state != "0"; } 
			set { default_state = value ? "1" : "0"; }
		}
		
		[XmlElement("vendor")]
		public string vendor = "";
		
		[XmlElement("module")]
		public string module = "";
		
		/// <summary>
		/// This field also has no XmlElement attribute, so its element is named iit_config.
		/// </summary>
		public IITConfig iit_config	= new IITConfig();
	}

	public class IITConfig
	{
		public IITConfig() {}

		[XmlElement("noise_level")]
		public int noiseLevel = 8;
		
		[XmlElement("velocity")]
		public int velocity = 32;
		
		[XmlElement("filter_time")]
		public int filterTime = 7;
	}

	public class ReplicationsSource
	{
		public ReplicationsSource() {}

		[XmlElement("source_storage")]
		public String sourceStorage = "";
		
		[XmlElement("source_name")]
		public String sourceName = "";
		
		[XmlElement("start_time")]
		public String startTime = "";
	}

	public class ReplicationsConfig
	{
		public ReplicationsConfig() {}

		[XmlElement("storage_path")]
		public String storagePath = "";
		
		[XmlElement("sources")]
		public garvito.ngp.Common.Config.BoostVector<ReplicationsSource> sources = new garvito.ngp.Common.Config.BoostVector<ReplicationsSource>();
	}

	public class BoostVMDADBConfig : garvito.ngp.Common.Config.BoostConfig
	{
		public BoostVMDADBConfig() {}

		[XmlElement("path")]
		public string path = "-";
		
		/// <summary>
		/// daysKeep and freeSpaceLimit have no initializer, so both start at 0 unless the XML
		/// supplies a value.
		/// </summary>
		[XmlElement("days_keep")]
		public int daysKeep;
		
		[XmlElement("free_space_limit")]
		public int freeSpaceLimit;
		
		[XmlElement("username")]
		public string username = "";
		
		[XmlElement("password")]
		public string password = "";
		
		[XmlElement("sources")]
		public garvito.ngp.Common.Config.BoostVector<string> sources = new garvito.ngp.Common.Config.BoostVector<string>();
		
		[XmlElement("replications")]
		public garvito.ngp.Common.Config.BoostVector<ReplicationsConfig> replications = new garvito.ngp.Common.Config.BoostVector<ReplicationsConfig>();
	}
}
