/*
 * Defines the storage configuration that is read from and written to XML, and turns it into
 * trading offers. A Configuration holds StorageSettings, which holds the contexts, replications
 * and volumes. Each context and replication holds its own source lists. Source and context IDs
 * come from an MD5 hash of a name. FillOffers walks every context and replication and resolves
 * each source to a media-source offer through the manager. It adds one offer for each source it
 * resolves and rewrites Storage in place, so afterwards it holds only the resolved sources and the
 * non-empty groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Xml;
using garvito.ngp.Common;
using garvito.ngp.Common.Config;
using MetaParameter = DETECTOR_CONFIGURATOR.DetectorParams;

namespace MMSTORAGE_CONFIGURATOR
{
    public class SourceSettings
    {
		/// <summary>
		/// Shared by every caller of GetHash, so only one hash is computed at a time.
		/// </summary>
		private static readonly object _locker = new object();

        [XmlElement("name")]
        public string Name;
        [XmlElement("id")]
        public Guid ID;
        [XmlElement("fps")]
        public float Fps;
        [XmlElement("prerecording")]
        public uint PreRecording;
        [XmlElement("auto_connect")]
        public int AutoConnect;
        [XmlElement("depth_restriction")]
        public UInt64 Depth;

        /// <summary>
        /// Hashes the ASCII bytes of the name with MD5 and uses the 16-byte digest directly as the
        /// Guid. The same name therefore always gives the same ID.
        /// </summary>
        public static Guid GetHash(string source)
        {
			lock (_locker)
			{
				using (var md5 = new MD5CryptoServiceProvider())
				{
					var result = md5.ComputeHash(Encoding.ASCII.GetBytes(source));
					return new Guid(result);
				}
			}
        }
    }

    /// <summary>
    /// A source that also names a reserve. FillOffers resolves its name relative to ReserveSource
    /// instead of the storage uid.
    /// </summary>
    public class BackupSourceSettings : SourceSettings
    {
        [XmlElement("reserve")]
        public string ReserveSource;
    }

    public class ContextSettings
    {
        [XmlElement("name")]
        public string Name;
        [XmlElement("id")]
        public Guid ID;
        [XmlElement("sources")]
        public BoostVector<SourceSettings> Sources = new BoostVector<SourceSettings>();
        [XmlElement("backups")]
        public BoostVector<BackupSourceSettings> Backups = new BoostVector<BackupSourceSettings>();
        [XmlElement("meta_params")]
        public BoostVector<MetaParameter> MetaParameters = new BoostVector<MetaParameter>();
        
        public ContextSettings()
        {
            // Only Sources gets an explicit version entry here. Backups and MetaParameters keep
            // whatever their constructors set.
            this.Sources.version = new string[] { "0" }; ;
        }

        /// <summary>
        /// The "context:" prefix keeps a context's ID distinct from the ID of a source with the
        /// same name.
        /// </summary>
        public static Guid GetHash(string source)
        {
            return SourceSettings.GetHash("context:" + source);
        }
    }

    public class ReplicationSource
    {
        [XmlElement("name")]
        public string Name;
        [XmlElement("id")]
        public Guid ID;
        [XmlElement("depth_restriction")]
        public UInt64 Depth;
    }
    
    public class ReplicationSettings
    {
        [XmlElement("storage")]
        public string Storage;
        [XmlElement("priority")]
        public int Priority;
        [XmlElement("sources")]
        public BoostVector<ReplicationSource> Sources = new BoostVector<ReplicationSource>();

        public ReplicationSettings()
        {
            this.Sources.version = new string[] { "0" }; ;
        }
    }

    public class StorageSettings
    {
        [XmlElement("space_limit")]
        public int FreeSpaceLimit = 20;
        [XmlElement("depth_restriction")]
        public UInt64 DepthRestriction;
        [XmlElement("flush_timeout")]
        public UInt64 FlushTimeout = 10;
        [XmlElement("storage_type")]
        public int StorageType;
        [XmlElement("volumes")]
        public BoostVector<VolumeSettings> Volumes = new BoostVector<VolumeSettings>();
        [XmlElement("object_volumes")]
        public BoostVector<ObjecStorageVolumeSettings> ObjectVolumes = new BoostVector<ObjecStorageVolumeSettings>();
        [XmlElement("contexts")]
        public BoostVector<ContextSettings> Contexts = new BoostVector<ContextSettings>();
        [XmlElement("replications")]
        public BoostVector<ReplicationSettings> Replications = new BoostVector<ReplicationSettings>();
        [XmlElement("event_channel")]
        public string OutputEventChannel = "-";

        /// <summary>
        /// Gives the volume, context and replication vectors a version entry of "0". ObjectVolumes
        /// is left as constructed.
        /// </summary>
        public StorageSettings()
        {
            this.Volumes.version = new string[] { "0" };;
            Contexts.version = new string[] { "0" } ;
            Replications.version = new string[] { "0" } ;
        }
    }

    public class Configuration : BoostConfig
    {
        [XmlElement("storage")]
        public StorageSettings Storage = new StorageSettings();

        public Configuration()
        {
            this.version = "8";
        }

        /// <summary>
        /// Uses the hyphenated 36-character form in upper case, so lower-case hex digits such as
        /// "ab" become "AB".
        /// </summary>
        public static string MakeStorageSourceId(Guid id)
        {
            return id.ToString("D").ToUpper();
        }
        


		/// <summary>
		/// Adds the MultimediaStorage offer first, then one StorageSource or BackupSource offer for
		/// each source that resolves. Sources that do not resolve are dropped from this
		/// configuration, so it mutates Storage.
		/// </summary>
		internal void FillOffers(IList<ConfiguratorInterface.OfferBase> offers, IList<string> dependencies, string uid, ConfiguratorInterface.IManager theManager, string friendlyName)
		{
			// Qualifies relative source names against this storage's uid.
			RelativeNamesConverter cvt = new RelativeNamesConverter( uid );

			offers.Add(new Offers.MultimediaStorage(friendlyName));

			List<ContextSettings> contexts = new List<ContextSettings>();
			if (Storage.Contexts.Data != null)
			{
				foreach (var context in Storage.Contexts.Data)
				{
					int pos = context.Name.IndexOf('~');
					// Keeps the part before the first '~', so "Hall~2" becomes "Hall". A name
					// starting with '~' (pos 0) or lacking one is kept whole.
					string contextName = pos > 0 ? context.Name.Substring(0, pos) : context.Name;

					List<SourceSettings> actual_sources = new List<SourceSettings>(context.Sources.count);
					List<BackupSourceSettings> actual_backups = new List<BackupSourceSettings>(context.Backups.count);
					foreach (var src in context.Sources.Data)
					{
						Offers.MediaSource mediaSource = GetMediaSourceOffer(src.Name, theManager, cvt);
						if (mediaSource != null)
						{
							// A plain source has no reserve, so it passes an empty string, and the
							// context name goes in the last argument.
							Offers.StorageSource srcOffer = new Offers.StorageSource(src.AutoConnect != 0, src.Name, MakeStorageSourceId(src.ID), mediaSource.origin, mediaSource.mimetype, uid + "/EventSupplier", uid + "/MultimediaStorage", string.Empty, contextName);
							offers.Add(srcOffer);
							actual_sources.Add(src);
						}
					}

					foreach (var src in context.Backups.Data)
					{
						var cvt2 = new RelativeNamesConverter( src.ReserveSource );
						Offers.MediaSource mediaSource = GetMediaSourceOffer(src.Name, theManager, cvt2);
						if (mediaSource != null)
						{
							Offers.BackupSource srcOffer = new Offers.BackupSource(src.AutoConnect != 0, src.Name, MakeStorageSourceId(src.ID), mediaSource.origin, mediaSource.mimetype, uid + "/EventSupplier", uid + "/MultimediaStorage", src.ReserveSource, contextName);
							offers.Add(srcOffer);
							actual_backups.Add(src);
						}
					}

					// A context with no resolvable source or backup is not added to the list, so
					// it disappears from the saved settings.
					if (actual_sources.Count > 0 || actual_backups.Count > 0)
					{
						// Data is replaced only when some entries were dropped, so unchanged
						// contexts keep their original arrays.
						if (actual_sources.Count != context.Sources.count)
						{
							context.Sources.Data = actual_sources.ToArray();
						}
						if (actual_backups.Count != context.Backups.count)
						{
							context.Backups.Data = actual_backups.ToArray();
						}
						contexts.Add(context);
					}
				}

				// Only runs when the context list was present, so a null list stays null.
				Storage.Contexts.Data = contexts.ToArray();
			}

			var replications = new List<ReplicationSettings>();
			if (Storage.Replications.Data != null)
			{
				foreach (var replication in Storage.Replications.Data)
				{
					// Replication source names are qualified against the replication's target
					// storage rather than this one.
					var cvt2 = new RelativeNamesConverter( replication.Storage );
					List<ReplicationSource> actual_sources = new List<ReplicationSource>(replication.Sources.count);
					foreach( var src in replication.Sources.Data )
					{
						Offers.MediaSource mediaSource = GetMediaSourceOffer( src.Name, theManager, cvt2 );
						// Looks for an existing StorageSource offer whose access point contains
						// this storage's path for the source. Its binding name is used as the
						// camera.
						string camera = GetLocalArchiveBindingName(string.Format("{0}/Sources/src.{1}", uid, src.ID.ToString().ToUpper()), theManager);
						if ( camera == null )
						{
							// need to find camera that is associated with source $src$
							camera = GetAssociatedCamera(src.Name, theManager, cvt2);
						}

						if (mediaSource != null)
						{
							// Replicated sources are always created with auto-connect on. The
							// target storage fills the reserve slot and the camera fills the last
							// argument.
							Offers.StorageSource srcOffer = new Offers.StorageSource(true, src.Name, MakeStorageSourceId(src.ID), mediaSource.origin, mediaSource.mimetype, uid + "/EventSupplier", uid + "/MultimediaStorage", replication.Storage, camera);
							offers.Add(srcOffer);
							actual_sources.Add( src );
						}
					}

					if( actual_sources.Count > 0 )
					{
						if( actual_sources.Count != replication.Sources.count )
						{
							replication.Sources.Data = actual_sources.ToArray();
						}

						replications.Add( replication );
					}
				}

				Storage.Replications.Data = replications.ToArray();
			}
		}

		public static string GetLocalArchiveBindingName( string src, ConfiguratorInterface.IManager theManager )
		{
			// The constraint uses the trader's '~' substring test, so it matches offers whose
			// access_point contains src. Only the first match's bindingName is returned, and null
			// is returned when nothing matches.
			omg.org.CosTrading.Offer[] storage_source_offers = theManager.Trading.FindOffers("StorageSource", string.Format("'{0}'~access_point", src ), false);
			foreach (var col_res_offer in storage_source_offers)
			{
				var col_res_obj_name = garvito.ngp.Component.Trading.GetPropertyValue(col_res_offer, "bindingName", false) as string;
				return col_res_obj_name;
			}

			return null;
		}

		public static Offers.MediaSource GetMediaSourceOffer(string name, ConfiguratorInterface.IManager theManager, RelativeNamesConverter cvt)
		{
			return theManager.GetOffer<Offers.MediaSource>(cvt.Qualify(name));
		}

		public static string GetAssociatedCamera(string service, ConfiguratorInterface.IManager theManager, RelativeNamesConverter cvt)
		{
			// service -can be either binding name or object id of camera (ref)
			var obj = ObjectName.Parse(cvt.Qualify(service));

			var assoc_offers = theManager.Trading.FindOffers("Association", "TRUE", string.IsNullOrEmpty(obj.ObjectParent) ? false : true );
			foreach (var assoc_offer in assoc_offers)
			{
				var aps = garvito.ngp.Component.Trading.GetPropertyValue(assoc_offer, "access_point", false) as string;

				// A bare name is matched as a substring of the association's access point. A
				// qualified name must equal it exactly.
				if (string.IsNullOrEmpty(obj.ObjectParent))
				{
					if (aps.Contains(service))
					{
						return aps;
					}
				}
				else if (aps == cvt.Qualify(service))
				{
					return aps;
				}

                {
                    // This block runs for every association whether or not the access point
                    // matched. The object ids are tested with the same substring or exact rule,
                    // and on a match the access point is returned.
                    var ids = garvito.ngp.Component.Trading.GetPropertyValue(assoc_offer, "object_ids", false) as string[];
                    foreach (var id in ids)
                    {
                        if (string.IsNullOrEmpty(obj.ObjectParent))
                        {
                            if (id.Contains(service))
                            {
                                return aps;
                            }
                        }
                        else if (id == cvt.Qualify(service))

                        {
                            return aps;
                        }
                    }
                }
            }
			
			// With no matching association, the input name itself is returned as the camera.
			return service;
		}		
    }
}
