/*
 * Describes the media source offers of a storage. StorageSourceBase holds the shared fields, and
 * its three subclasses add a replication source, a required reserve source, or nothing. Every
 * subclass constructor forwards the same arguments to the base. The base sets the friendly name to
 * the fixed string "$mediaSource @ $access_point" rather than to a literal name. Empty binding
 * names and empty replication sources are stored as null.
 */
namespace Offers
{
	/// <summary>
	/// Has no Offer attribute itself; each subclass supplies its own.
	/// </summary>
	public class StorageSourceBase : ConfiguratorInterface.ServiceOffer
	{
		[ConfiguratorInterface.Property(true)]
		public string storage;

		[ConfiguratorInterface.Property]
		public bool defaultState;

		[ConfiguratorInterface.Property(true)]
		public string mediaSource;

		[ConfiguratorInterface.Property(true)]
		public string origin;

		[ConfiguratorInterface.Property]
		public string mimetype;

		[ConfiguratorInterface.Property(true)]
		public string connector;

		[ConfiguratorInterface.Property(Mandatory = false, IsReference = true)]
		public string bindingName;


		/// <summary>
		/// Argument order puts defaultState and mediaSource before id, and storage comes after
		/// connector, so callers must match this order.
		/// </summary>
		public StorageSourceBase(bool defaultState, string mediaSource, string id, string origin, string mimetype, string connector, string storage, string bindingName)
			: base(id, "$mediaSource @ $access_point")
		{
			this.defaultState = defaultState;
			this.mediaSource = mediaSource;
			this.origin = origin;
			this.mimetype = mimetype;
			this.connector = connector;
			this.storage = storage;
			string tempBindingName = bindingName;
			// Converts "" to null, so an empty argument and a null argument end up stored the same
			// way, as null.
			if (tempBindingName == string.Empty)
				tempBindingName = null;
			this.bindingName = tempBindingName;
		}
	}

	[ConfiguratorInterface.Offer("IDL:garvito.ru/MMSS/StorageSource:1.0", InterfaceName = "Sources/src")]
	public class StorageSource : StorageSourceBase
	{
		[ConfiguratorInterface.Property(Mandatory = false, IsReference = true)]
		public string replicationSource;

		public StorageSource(bool defaultState, string mediaSource, string id, string origin, string mimetype, string connector, string storage, string replicationSource, string bindingName)
			: base(defaultState, mediaSource, id, origin, mimetype, connector, storage, bindingName)
		{
			string tempreplicationSource = replicationSource;
			// Same empty-to-null rule as bindingName. reserveSource in BackupSource gets no such
			// conversion.
			if (tempreplicationSource == string.Empty)
				tempreplicationSource = null;
			this.replicationSource = tempreplicationSource;
		}
	}

	[ConfiguratorInterface.Offer("IDL:garvito.ru/MMSS/BackupSource:1.0", InterfaceName = "Sources/src")]
	public class BackupSource : StorageSourceBase
	{
		[ConfiguratorInterface.Property(true)]
		public string reserveSource;

		public BackupSource(bool defaultState, string mediaSource, string id, string origin, string mimetype, string connector, string storage, string reserveSource, string bindingName)
			: base(defaultState, mediaSource, id, origin, mimetype, connector, storage, bindingName)
		{
			this.reserveSource = reserveSource;
		}
	}

	/// <summary>
	/// Uses the same offer id and interface name as StorageSource but has no replicationSource
	/// field.
	/// </summary>
	[ConfiguratorInterface.Offer("IDL:garvito.ru/MMSS/StorageSource:1.0", InterfaceName = "Sources/src")]
	public class OfflineAnaliticsStorageSource : StorageSourceBase
	{
		public OfflineAnaliticsStorageSource(bool defaultState, string mediaSource, string id, string origin, string mimetype, string connector, string storage, string bindingName)
			: base(defaultState, mediaSource, id, origin, mimetype, connector, storage, bindingName)
		{
		}
	}
}
