// Stand-in for the platform's configuration manager (garvito.ru.InfraServer.ConfigManager and its
// _New.ConfigRepository): one revision, whose configurations are the files of a folder, "<Type>.<name>.xml" for the
// service Type.name. Only reading one configuration is served.
using System;
using System.IO;
using garvito.ru.InfraServer;
using garvito.ru.InfraServer._New;
using garvito.ru.InfraServer._New.ConfigRepository_package;
using omg.org.CORBA;
using omg.org.CosNaming;

namespace InfraServer {

    public class ConfigManagerImpl : MarshalByRefObject, ConfigManager {
        private readonly ConfigRepositoryImpl _repository;

        public ConfigManagerImpl(ConfigRepositoryImpl repository) {
            _repository = repository;
        }

        public override object InitializeLifetimeService() {
            return null;
        }

        garvito.ru.InfraServer._New.ConfigRepository ConfigManager.ConfigRepository() {
            return _repository;
        }

        public BlobIterator Backup() { throw new BAD_OPERATION(0, CompletionStatus.Completed_No); }
        public void Restore(BlobIterator it) { throw new BAD_OPERATION(0, CompletionStatus.Completed_No); }
    }

    public class ConfigRepositoryImpl : MarshalByRefObject, garvito.ru.InfraServer._New.ConfigRepository {
        private static readonly SIdSet Revision = new SIdSet("1", 1);
        private readonly string _folder;

        public ConfigRepositoryImpl(string folder) {
            _folder = folder;
        }

        public override object InitializeLifetimeService() {
            return null;
        }

        public SIdSet Head { get { return Revision; } }
        public SIdSet Tail { get { return Revision; } }
        public SIdSet Current { get { return Revision; } }

        public SRevisionInfo[] GetRevisionInfo(SIdSet from, SIdSet _to) {
            string time = File.GetLastWriteTimeUtc(_folder).ToString("yyyyMMdd'T'HHmmss");
            return new[] { new SRevisionInfo(Revision, "", time, new string[0], new SRevisionInfo[0]) };
        }

        public SConfigPacket GetConfig(NameComponent[] serviceName) {
            if (serviceName == null || serviceName.Length != 1) {
                throw new XNotFound();
            }
            string file = Path.Combine(_folder, serviceName[0].id + (serviceName[0].kind == "" ? "" : "." + serviceName[0].kind) + ".xml");
            if (!File.Exists(file)) {
                throw new XNotFound();
            }
            SMainConfig main = new SMainConfig("text/xml", "utf-8", File.ReadAllBytes(file));
            return new SConfigPacket(new SPacketVersion("1"), serviceName, 0, main, new SMetaConfig(), new SOffer[0], new SOffer[0]);
        }

        private static Exception NotServed() {
            return new BAD_OPERATION(0, CompletionStatus.Completed_No);
        }

        public NameComponent[][] GetAllNames() { throw NotServed(); }
        public SConfigPacket[] GetAllConfig() { throw NotServed(); }
        public SConfigPacket[] GetTypedConfig(string objectType) { throw NotServed(); }
        public SConfigPacket GetConfigPart(NameComponent[] serviceName, int mask) { throw NotServed(); }
        public SConfigPacket[] GetSeveralConfigs(NameComponent[][] servicesNames) { throw NotServed(); }
        public SConfigPacket[] GetSeveralConfigParts(NameComponent[][] servicesNames, int mask) { throw NotServed(); }
        public SConfigPacket[] GetChangedConfig(SConfigPacketInfo[] packets, int mask) { throw NotServed(); }
        public string SuggestObjectId(string objectType) { throw NotServed(); }
        public STagRevisionPair[] GetTags() { throw NotServed(); }
        public void Tag(string name, SIdSet revision, bool replace) { throw NotServed(); }
        public void RemoveTag(string name) { throw NotServed(); }
        public void Update(SIdSet revision) { throw NotServed(); }
        public void Revert(SIdSet revision, string comment) { throw NotServed(); }
        public SCommitResult Commit(SChangeSet changeset, string comment) { throw NotServed(); }
        public string CommitAsync(SChangeSet changeset, string comment) { throw NotServed(); }
        public ECommitAsyncState CommitAsyncIsFinished(string commitId) { throw NotServed(); }
        public bool IsEmpty() { throw NotServed(); }
    }
}
