// Stand-in for the platform's configuration manager (garvito.ru.InfraServer.ConfigManager and its
// _New.ConfigRepository). A host's repository keeps the main part of each configuration in a file of a folder,
// "<Type>.<name>.xml" for the service Type.name, and the other parts (meta configuration, offers) in memory; a
// role's repository keeps everything in memory. Each commit makes a new revision and is reported to the
// listener; reading and committing are served, history, tags and backup are not.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using garvito.ru.InfraServer;
using garvito.ru.InfraServer._New;
using garvito.ru.InfraServer._New.ConfigRepository_package;
using omg.org.CORBA;
using omg.org.CosNaming;
using File = System.IO.File;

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

    /// <summary>Told of each configuration a commit adds or removes, by its full name ("hosts/h/T.n", "roles/r/T.n").</summary>
    public delegate void ConfigChangedHandler(string fullName, bool added);

    public class ConfigRepositoryImpl : MarshalByRefObject, garvito.ru.InfraServer._New.ConfigRepository {
        private const int MaskMain = 1;
        private const int MaskMeta = 2;
        private const int MaskOffers = 4;
        private const int MaskMetaOffers = 8;

        private readonly string _folder;
        private readonly NameComponent[] _owner;
        private readonly object _lock = new object();
        private readonly Dictionary<string, SConfigPacket> _parts = new Dictionary<string, SConfigPacket>();
        private int _revision = 1;

        /// <summary>A repository of the configurations in folder (null: in memory only), named under owner (e.g. hosts/h).</summary>
        public ConfigRepositoryImpl(string folder, params NameComponent[] owner) {
            _folder = folder;
            _owner = owner;
        }

        public event ConfigChangedHandler Changed;

        public override object InitializeLifetimeService() {
            return null;
        }

        private SIdSet Revision {
            get { return new SIdSet(_revision.ToString(), _revision); }
        }

        public SIdSet Head { get { lock (_lock) return Revision; } }
        public SIdSet Tail { get { return new SIdSet("1", 1); } }
        public SIdSet Current { get { lock (_lock) return Revision; } }

        public SRevisionInfo[] GetRevisionInfo(SIdSet from, SIdSet _to) {
            string time = (_folder == null ? DateTime.UtcNow : File.GetLastWriteTimeUtc(_folder)).ToString("yyyyMMdd'T'HHmmss");
            return new[] { new SRevisionInfo(Current, "", time, new string[0], new SRevisionInfo[0]) };
        }

        /// <summary>The name inside this repository: the name given without the owner's components, if it has them.</summary>
        private NameComponent[] LocalName(NameComponent[] name) {
            if (name == null || name.Length == 0) {
                throw new XNotFound();
            }
            bool owned = name.Length > _owner.Length;
            for (int i = 0; owned && i < _owner.Length; i++) {
                owned = name[i].id == _owner[i].id && name[i].kind == _owner[i].kind;
            }
            return owned ? name.Skip(_owner.Length).ToArray() : name;
        }

        private static string Key(NameComponent[] localName) {
            return string.Join("/", localName.Select(c => c.kind == "" ? c.id : c.id + "." + c.kind));
        }

        private string FullName(NameComponent[] localName) {
            return Key(_owner.Concat(localName).ToArray());
        }

        private string FileOf(NameComponent[] localName) {
            return _folder == null || localName.Length != 1 ? null : Path.Combine(_folder, Key(localName) + ".xml");
        }

        private bool Exists(NameComponent[] localName) {
            string file = FileOf(localName);
            return _parts.ContainsKey(Key(localName)) || file != null && File.Exists(file);
        }

        /// <summary>The parts of a configuration that mask asks for; a file without other parts gets an empty meta configuration.</summary>
        private SConfigPacket Read(NameComponent[] localName, int mask) {
            if (!Exists(localName)) {
                throw new XNotFound();
            }
            SConfigPacket stored;
            if (!_parts.TryGetValue(Key(localName), out stored)) {
                stored = new SConfigPacket(new SPacketVersion("1"), localName, 0, new SMainConfig("", "", new byte[0]), EmptyMeta(), new SOffer[0], new SOffer[0]);
            }
            SConfigPacket result = stored;
            result.ServiceName = localName;
            result.Mask = mask & (MaskMain | MaskMeta | MaskOffers | MaskMetaOffers);
            string file = FileOf(localName);
            if ((mask & MaskMain) != 0 && file != null && File.Exists(file)) {
                result.Main = new SMainConfig("text/xml", "utf-8", File.ReadAllBytes(file));
            }
            return result;
        }

        private static SMetaConfig EmptyMeta() {
            return new SMetaConfig(EStartupType.START_MANUAL, "", new SFriendlyName("", ""), new NameComponent[0][], 0, new SLogStream[0],
                                   new garvito.ru.InfraServer._New.SLicensedFeature[0], new SPermission[0], new string[0], 0,
                                   new STemplateInfo(new STemplateAssignedInfo(new string[0], ""), new STemplateAppliedInfo(new SVersionedTemplate[0], "")));
        }

        public SConfigPacket GetConfig(NameComponent[] serviceName) {
            lock (_lock) {
                return Read(LocalName(serviceName), MaskMain | MaskMeta | MaskOffers | MaskMetaOffers);
            }
        }

        public SConfigPacket GetConfigPart(NameComponent[] serviceName, int mask) {
            lock (_lock) {
                return Read(LocalName(serviceName), mask);
            }
        }

        public NameComponent[][] GetAllNames() {
            lock (_lock) {
                Dictionary<string, NameComponent[]> names = _parts.ToDictionary(p => p.Key, p => p.Value.ServiceName);
                if (_folder != null) {
                    foreach (string file in Directory.GetFiles(_folder, "*.xml")) {
                        string name = Path.GetFileNameWithoutExtension(file);
                        int dot = name.IndexOf('.');
                        names[name] = new[] { dot < 0 ? new NameComponent(name, "") : new NameComponent(name.Substring(0, dot), name.Substring(dot + 1)) };
                    }
                }
                return names.Values.ToArray();
            }
        }

        /// <summary>The offers that the configurations publish (their offers parts), for the trader.</summary>
        public SOffer[] Offers() {
            lock (_lock) {
                return _parts.Values.SelectMany(packet => packet.Offers ?? new SOffer[0]).ToArray();
            }
        }

        public SConfigPacket[] GetSeveralConfigs(NameComponent[][] servicesNames) {
            return servicesNames.Select(GetConfig).ToArray();
        }

        public SConfigPacket[] GetSeveralConfigParts(NameComponent[][] servicesNames, int mask) {
            return servicesNames.Select(name => GetConfigPart(name, mask)).ToArray();
        }

        /// <summary>The smallest whole number that is not yet the name of a configuration of the type.</summary>
        public string SuggestObjectId(string objectType) {
            HashSet<string> used = new HashSet<string>(GetAllNames().Where(n => n.Length == 1 && n[0].id == objectType).Select(n => n[0].kind));
            int id = 1;
            while (used.Contains(id.ToString())) {
                id++;
            }
            return id.ToString();
        }

        public bool IsEmpty() {
            return GetAllNames().Length == 0;
        }

        /// <summary>
        /// Applies the change set as one revision: created packets must be new, modified and removed ones must
        /// exist (else XInconsistentChangeSet and nothing changes); a modified packet replaces the parts its mask
        /// names.
        /// </summary>
        public SCommitResult Commit(SChangeSet changeset, string comment) {
            List<string> added = new List<string>();
            List<string> removed = new List<string>();
            List<SConfigPacketInfo> changed = new List<SConfigPacketInfo>();
            SIdSet revision;
            lock (_lock) {
                SConfigPacket[] created = changeset.Created ?? new SConfigPacket[0];
                SConfigPacket[] modified = changeset.Modified ?? new SConfigPacket[0];
                SConfigPacket[] gone = changeset.Removed ?? new SConfigPacket[0];
                foreach (SConfigPacket packet in created) {
                    if (Exists(LocalName(packet.ServiceName))) {
                        throw new XInconsistentChangeSet();
                    }
                }
                foreach (SConfigPacket packet in modified.Concat(gone)) {
                    if (!Exists(LocalName(packet.ServiceName))) {
                        throw new XInconsistentChangeSet();
                    }
                }
                foreach (SConfigPacket packet in created) {
                    NameComponent[] localName = LocalName(packet.ServiceName);
                    SConfigPacket stored = new SConfigPacket(new SPacketVersion("1"), localName, 0, new SMainConfig("", "", new byte[0]), EmptyMeta(), new SOffer[0], new SOffer[0]);
                    Write(localName, Merge(stored, packet));
                    added.Add(FullName(localName));
                    changed.Add(new SConfigPacketInfo(new SPacketVersion("1"), localName));
                }
                foreach (SConfigPacket packet in modified) {
                    NameComponent[] localName = LocalName(packet.ServiceName);
                    SConfigPacket stored = Merge(Read(localName, MaskMain | MaskMeta | MaskOffers | MaskMetaOffers), packet);
                    stored.Version = new SPacketVersion((int.Parse(stored.Version.Id ?? "0") + 1).ToString());
                    Write(localName, stored);
                    changed.Add(new SConfigPacketInfo(stored.Version, localName));
                }
                foreach (SConfigPacket packet in gone) {
                    NameComponent[] localName = LocalName(packet.ServiceName);
                    _parts.Remove(Key(localName));
                    string file = FileOf(localName);
                    if (file != null && File.Exists(file)) {
                        File.Delete(file);
                    }
                    removed.Add(FullName(localName));
                }
                _revision++;
                revision = Revision;
            }
            ConfigChangedHandler handler = Changed;
            if (handler != null) {
                added.ForEach(name => handler(name, true));
                removed.ForEach(name => handler(name, false));
            }
            return new SCommitResult(false, revision, changed.ToArray());
        }

        /// <summary>The stored packet with the parts that the change's mask names taken from the change.</summary>
        private static SConfigPacket Merge(SConfigPacket stored, SConfigPacket change) {
            if ((change.Mask & MaskMain) != 0) {
                stored.Main = change.Main;
            }
            if ((change.Mask & MaskMeta) != 0) {
                stored.Meta = change.Meta;
            }
            if ((change.Mask & MaskOffers) != 0) {
                stored.Offers = change.Offers ?? new SOffer[0];
            }
            if ((change.Mask & MaskMetaOffers) != 0) {
                stored.MetaOffers = change.MetaOffers ?? new SOffer[0];
            }
            return stored;
        }

        private void Write(NameComponent[] localName, SConfigPacket packet) {
            packet.ServiceName = localName;
            string file = FileOf(localName);
            if (file != null) {
                File.WriteAllBytes(file, packet.Main.Data ?? new byte[0]);
            }
            _parts[Key(localName)] = packet;
        }

        private static Exception NotServed() {
            return new BAD_OPERATION(0, CompletionStatus.Completed_No);
        }

        public SConfigPacket[] GetAllConfig() { throw NotServed(); }
        public SConfigPacket[] GetTypedConfig(string objectType) { throw NotServed(); }
        public SConfigPacket[] GetChangedConfig(SConfigPacketInfo[] packets, int mask) { throw NotServed(); }
        public STagRevisionPair[] GetTags() { throw NotServed(); }
        public void Tag(string name, SIdSet revision, bool replace) { throw NotServed(); }
        public void RemoveTag(string name) { throw NotServed(); }
        public void Update(SIdSet revision) { throw NotServed(); }
        public void Revert(SIdSet revision, string comment) { throw NotServed(); }
        public string CommitAsync(SChangeSet changeset, string comment) { throw NotServed(); }
        public ECommitAsyncState CommitAsyncIsFinished(string commitId) { throw NotServed(); }
    }
}
