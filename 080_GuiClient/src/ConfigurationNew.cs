/*
 * Adapts a CORBA configuration repository to the Configuration interface for one service,
 * addressed by its CosNaming name. Every call goes through the Robust wrapper, which gets the
 * repository from the resolver delegate given at construction and runs a call on it with an error
 * handler. Reads fetch the current packet and turn its main part into a BlobIterator or its meta
 * part into a MetaConfig. Writes build one packet and commit it as a change set. Revision and tag
 * arguments are not passed on, and every returned revision is (0, empty).
 */
using System;
using System.Text;
using Ch.Elca.Iiop.Idl;
using omg.org.CORBA.portable;
using garvito.ngp.Common;
using garvito.ru.InfraServer;
using garvito.ru.InfraServer._New;
using ConfigRepository = garvito.ru.InfraServer._New.ConfigRepository;

namespace GuiClient
{
    internal class ConfigurationNew : Configuration, IIdlEntity
    {
        private omg.org.CosNaming.NameComponent[] _nameLocal;
        private Robust<ConfigRepository> _repo;

        public ConfigurationNew(omg.org.CosNaming.NameComponent[] nameLocal, Robust<ConfigRepository> repo)
        {
            _nameLocal = nameLocal;
            _repo = repo;
        }

		public ConfigurationNew(ObjectName name, omg.org.CosNaming.NamingContextExt namingContext)
		{
			_nameLocal = name.ToCosName();
			// The manager is resolved inside the delegate. An object whose parent is "h1" is
			// looked up under "hosts/h1/ConfigManagement/Manager", and one without a parent under
			// "ConfigManagement/Manager". If the name does not resolve to a ConfigManager, the
			// delegate returns a null repository.
			_repo = new Robust<ConfigRepository>(delegate()
			{
				string mgrName;
				if (name.ObjectParent.Length > 0)
					mgrName = string.Format("hosts/{0}/ConfigManagement/Manager", name.ObjectParent);
				else
					mgrName = "ConfigManagement/Manager";
				ConfigManager cm = namingContext.resolve_str(mgrName) as ConfigManager;
				ConfigRepository repo = null;
				if (cm != null)
					repo = cm.ConfigRepository();
				return repo;
			});
		}

        public RevisionInfo[] EnumerateRevisions(int nMaxRevisions)
        {
            return new RevisionInfo[0];
        }

        public TagInfo[] EnumerateTags(int nMaxRecords)
        {
            return new TagInfo[0];
        }

        public void GetConfigDocument(out BlobIterator theConfigDocument, out RevisionInfo theRevisionInfo)
        {
        	SConfigPacket configPacket = new SConfigPacket();
        	_repo.ExecuteMethod(
				delegate(ConfigRepository repo)
				{
					return repo.GetConfig(_nameLocal);
				},
				delegate(SConfigPacket packet)
				{
					configPacket = packet;
				},
        		delegate (Exception e)
        		{
					// TRANSIENT is rethrown unchanged. Any other error is replaced by Failure, so
					// its original type is not passed to the caller.
					if (e is omg.org.CORBA.TRANSIENT)
						throw e;
        			else
        				throw new Failure();
        		});
        	theConfigDocument = ConfigPacket.ToBlobIterator(configPacket.Main);
            theRevisionInfo = new RevisionInfo(0, string.Empty);
        }

        public void GetConfigDocumentByRevision(RevisionInfo theRevisionInfo, out BlobIterator theConfigDocument)
        {
            RevisionInfo ri;
            this.GetConfigDocument(out theConfigDocument, out ri);
        }

        public void GetConfigDocumentByTag(string sTag, out BlobIterator theConfigDocument, out RevisionInfo theRevisionInfo)
        {
            this.GetConfigDocument(out theConfigDocument, out theRevisionInfo);
        }

        public MetaConfig GetMetaConfig(out RevisionInfo revisionInfo)
        {
			SConfigPacket configPacket = new SConfigPacket();
			_repo.ExecuteMethod(
				delegate(ConfigRepository repo)
				{
					// Part 2 is requested. Mask bit 2 then shows whether the packet really carries
					// meta data; when it does not, a default MetaConfig is returned.
					configPacket = repo.GetConfigPart(_nameLocal, 2);
				},
				delegate (Exception e)
				{
					throw new Failure();
				});
			revisionInfo = new RevisionInfo(0, string.Empty);
			MetaConfig meta = new MetaConfig();
        	if ((configPacket.Mask & 2) != 0)
        		Converter.Convert(configPacket.Meta, ref meta);
            return meta;
        }

        public MetaConfig GetMetaConfigByRevision(RevisionInfo theRevisionInfo)
        {
            RevisionInfo ri;
            return this.GetMetaConfig(out ri);
        }

        public MetaConfig GetMetaConfigByTag(string sTag, out RevisionInfo theRevisionInfo)
        {
            return this.GetMetaConfig(out theRevisionInfo);
        }

        public void PutConfigDocument(BlobIterator configDocument, MetaConfig metaConfig, OfferInfo[] offers, ref RevisionInfo revInfo)
        {
			Robust<ConfigRepository>.ExecuteMethodDelegate method = null;
        	while (true)
			{
				try
				{
        			_repo.ExecuteMethod(
        				method = delegate(ConfigRepository repo)
        				{
							SConfigPacket configPacket = ConfigPacket.Empty();
							// Mask 3 sets bit 2, the meta bit also tested in GetMetaConfig,
							// together with bit 1. Bit 4 is added only when offers are supplied.
							configPacket.Mask = 3;
							configPacket.ServiceName = _nameLocal;
							configPacket.Main = ConfigPacket.ToMain(configDocument);
							Converter.Convert(metaConfig, ref configPacket.Meta);
							if (offers != null)
							{
								configPacket.Mask |= 4;
								Converter.Convert(offers, ref configPacket.Offers);
							}
							SChangeSet cs;
							cs.Created = new SConfigPacket[0];
							// A deleted startup type makes the commit remove the packet. Any other
							// type sends it as a modification, and Created stays empty in both
							// cases.
							if (metaConfig.eStartupType == StartupType.ST_DELETED)
							{
								cs.Modified = new SConfigPacket[0];
								cs.Removed = new SConfigPacket[1]{configPacket};
							}
							else
							{
								cs.Modified = new SConfigPacket[1]{configPacket};
								cs.Removed = new SConfigPacket[0];
							}
							repo.Commit(cs, string.Empty);
							// The iterator is destroyed only after a successful commit, because a
							// retry builds the packet from it again.
							if (configDocument != null)
								configDocument.Destroy();
        				},
						delegate (Exception e)
						{
							throw e;
						});
					// The loop ends here only after a commit succeeds. When the error handler's
					// rethrow lets XCurrentStateChanged reach this loop, the first catch swallows
					// it and the packet is rebuilt and committed again, with no retry limit.
					break;
				}
				catch (garvito.ru.InfraServer._New.ConfigRepository_package.XCurrentStateChanged)
				{
				}
				catch
				{
					// On any other exception the document is destroyed before rethrowing, so the
					// iterator is released on this path too.
					if (configDocument != null)
						configDocument.Destroy();
					throw;
				}
			}
        }

        public void TagCurrent(string sTagName)
        {
        }

        public void TagRevision(string sTagName, RevisionInfo theRevisionInfo)
        {
        }
    }
}
