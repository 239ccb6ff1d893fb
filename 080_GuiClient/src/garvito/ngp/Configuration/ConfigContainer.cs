/*
 * Abstract container that turns configuration objects kept on remote hosts into live components.
 * For a requested type, a subclass supplies a package key and a zipped package. The package is
 * unpacked into a folder of that name, its DLLs are loaded, and their types are scanned for
 * component, viewer and editor classes. GetObject finds an object by name among the hosts' object
 * lists, takes its type from the matching package and deserializes the object's settings with that
 * type's factory, caching the result per host. The shared hosts and packages dictionaries are
 * guarded by locks on each dictionary and on each entry.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using garvito.ngp.Common;
using garvito.ngp.Component;
using garvito.ngp.Application;
using ICSharpCode.SharpZipLib.Zip;
using System.Windows.Forms;

namespace garvito.ngp.Configuration
{
    /// <summary>
    /// Контейнер для инициализации компонентов.
    /// Использует инфраструктуру предыдущей ревизии для хранения объектов конфигурации.
    /// </summary>
    public abstract class ConfigContainer : ContainerBase, IObjectLocator
    {
        static ConfigContainer()
        {
            // Runs once per process, before any archive is read, so the zip library decodes entry
            // names with the ASCII code page.
            ZipConstants.DefaultCodePage = System.Text.Encoding.ASCII.CodePage;
        }

        protected void ShowMessage(string caption, string messageFormat, params string[] args)
        {
            // Formats messageFormat with args and shows it modally, owned by the window passed to
            // the constructor.
            MessageBox.Show(parentWindow, string.Format(messageFormat, args), caption);
        }

        private IWin32Window parentWindow;
        protected garvito.ngp.Application.IContainer rootContainer;
        /// <summary>
        /// Корень контейнеров дочерних компонент.
        /// </summary>
        protected garvito.ngp.Application.IContainerTrans configContainer;
        /// <summary>
        /// Контейнер для организации возобновления захваченного объекта компонентой.
        /// </summary>
        protected garvito.ngp.Application.IContainerTrans consumerContainer;
        private string platformId;
        private DirectoryInfo assembliesDir;
        /// <summary>
        /// The lock is static, so assembly lookup and loading in LoadPackageDir is serialized
        /// across all container instances in the process.
        /// </summary>
        private static readonly object asmLock = new object();
        /// <summary>
        /// Хосты, для которых были получены необходимые данные.
        /// </summary>
        private Dictionary<string, HostData> hosts = new Dictionary<string, HostData>();
        /// <summary>
        /// Пакеты, получаемые из пакетной системы и инициализированные в контейнере.
        /// </summary>
        private Dictionary<string, PackageData> packages = new Dictionary<string, PackageData>();

        /// <summary>
        /// Создает контейнер компонент с возможностью переполучения адресов объектов.
        /// </summary>
        public ConfigContainer(string _platformId, string _assembliesDir, IWin32Window _parentWindow, string host, int port)
        {
            platformId = _platformId;
            assembliesDir = new DirectoryInfo(_assembliesDir);
            parentWindow = _parentWindow;

            // Any earlier CORBA setup is torn down before connecting to the given host and port.
            // Both child containers are then created from the new root.
            CorbaUtils.DeinitCorba();
            rootContainer = CorbaUtils.InitCorba(host, port);

            configContainer = rootContainer.CreateContainer();
            consumerContainer = rootContainer.CreateContainer();

            // The directory is created here because LoadPackageDir places each package folder
            // inside it.
            if (!assembliesDir.Exists)
                assembliesDir.Create();
        }

        protected override object GetService(Type service)
        {
            // Requests for the root container or the object locator are answered here; all other
            // services go to the base class.
            if (service == typeof(garvito.ngp.Application.IContainer)) return rootContainer;
            if (service == typeof(IObjectLocator)) return this;
            return base.GetService(service);
        }

        /// <summary>
        /// Осуществляет инициализацию пакета при необходимости.
        /// </summary>
        /// <param name="host">Имя хоста, из которого поступил запрос.</param>
        /// <param name="typeName">Тип, для которого запрашивается пакет.</param>
        /// <returns>Данные пакета.</returns>
        private PackageData InitPackage(String host, String typeName)
        {
            HostData hostData;
            // The per-host record is fetched or created under the hosts lock. That lock is
            // released right away, so work for different hosts runs in parallel.
            lock (hosts)
            {
                if (!hosts.TryGetValue(host, out hostData))
                {
                    hostData = new HostData();
                    hosts.Add(host, hostData);
                }
            }

            // Every Monitor.Exit on hostData below is followed by Monitor.Enter before the method
            // leaves this block, by return or throw. This keeps the lock statement's own release
            // balanced.
            lock (hostData)
            {
                PackageData packageData;
                if (hostData.Type2Package.ContainsKey(typeName))
                {
                    // Тип уже был инициализирован.
                    lock (packages)
                    {
                        packageData = packages[hostData.Type2Package[typeName]];
                    }

                    // Another thread may still be loading this package while holding its lock. The
                    // hostData lock is dropped before waiting on the package, because the loading
                    // thread re-enters hostData on its way out. After the wait, hostData is taken
                    // again and both the type mapping and the package entry are checked once more.
                    // A failed load removes them, and null is returned.
                    Monitor.Exit(hostData);
                    lock (packageData)
                    {
                        Monitor.Enter(hostData);
                        if (!hostData.Type2Package.ContainsKey(typeName))
                            return null;

                        lock (packages)
                        {
                            if (!packages.ContainsKey(hostData.Type2Package[typeName]))
                            {
                                hostData.Type2Package.Remove(typeName);
                                return null;
                            }
                        }

                        return packageData;
                    }
                }

                // запросить пакет и создать информацию о нём
                String pkey = GetAssemblyPackageKey(host, typeName);
                // The type is mapped to its key before the package exists. Another thread asking
                // for the same type on this host then takes the branch above and waits on the
                // package lock instead of loading the package a second time.
                hostData.Type2Package.Add(typeName, pkey);

                PackageData existingData;
                lock (packages)
                {
                    packages.TryGetValue(pkey, out existingData);
                }

                // Different types, or the same type on another host, can share a key. If another
                // thread already registered this package, this thread waits on it the same way and
                // checks again that it was not removed.
                if (existingData != null)
                {
                    // В другом потоке был инициализирован такой пакет.
                    Monitor.Exit(hostData);
                    lock (existingData)
                    {
                        Monitor.Enter(hostData);
                        lock (packages)
                        {
                            if (!packages.ContainsKey(pkey))
                            {
                                hostData.Type2Package.Remove(typeName);
                                return null;
                            }
                        }

                        return existingData;
                    }
                }

                // Создаём пустой пакет.
                packageData = new PackageData();
                lock (packages)
                {
                    packages.Add(pkey, packageData);
                }

                // The empty entry is published in packages first. The hostData lock is then
                // released while the package lock is held, so the download, unpacking and scan do
                // not block other types of the same host.
                lock (packageData)
                {
                    Monitor.Exit(hostData);
                    List<ComponentData> components = new List<ComponentData>();
                    try
                    {
                        packageData.Assemblies = LoadPackageDir(pkey, host, typeName);
                        packageData.Viewers = new Dictionary<Type, List<Type>>();
                        packageData.Editors = new Dictionary<Type, List<Type>>();

                        // LoadPackageDir returns null when the subclass supplies no stream or the
                        // archive fails to unpack. Both records are then rolled back, so a later
                        // call tries again.
                        if (packageData.Assemblies == null)
                        {
                            // Пакет не получен.
                            Monitor.Enter(hostData);
                            hostData.Type2Package.Remove(typeName);
                            lock (packages)
                            {
                                packages.Remove(pkey);
                            }

                            return null;
                        }

                        foreach (Assembly asm in packageData.Assemblies)
                        {
                            foreach (Type type in asm.GetTypes())
                            {
                                // A type with exactly one NgpComponent attribute becomes a
                                // component. Its ObjectTypeName is the name matched against object
                                // types, and each NgpService attribute adds one provided service
                                // type.
                                object[] nca = type.GetCustomAttributes(typeof(NgpComponentAttribute), true);
                                object[] nsas = type.GetCustomAttributes(typeof(NgpServiceAttribute), true);
                                if (nca.Length == 1)
                                {
                                    ComponentData cd = new ComponentData();
                                    cd.ComponentType = type;
                                    cd.Factory = ComponentFactory.CreateFactory(type);
                                    cd.Name = ((NgpComponentAttribute)nca[0]).ObjectTypeName;
                                    cd.ServiceTypes = new Type[nsas.Length];
                                    for (int i = 0; i < nsas.Length; i++)
                                        cd.ServiceTypes[i] = ((NgpServiceAttribute)nsas[i]).ServiceType;

                                    components.Add(cd);
                                }
                                else if (nsas.Length > 0 && typeof(IComponentViewer).IsAssignableFrom(type))
                                {
                                    // A non-component type that declares services and implements
                                    // IComponentViewer is registered under each declared service.
                                    // It goes into Editors if it also implements IComponentEditor,
                                    // and into Viewers otherwise. For example, an editor with
                                    // services A and B is added to both Editors[A] and Editors[B].
                                    if (typeof(IComponentEditor).IsAssignableFrom(type))
                                    {
                                        foreach (NgpServiceAttribute nsa in nsas)
                                        {
                                            if(!packageData.Editors.ContainsKey(nsa.ServiceType))
                                                packageData.Editors.Add(nsa.ServiceType, new List<Type>());

                                            packageData.Editors[nsa.ServiceType].Add(type);
                                        }
                                    }
                                    else
                                    {
                                        foreach (NgpServiceAttribute nsa in nsas)
                                        {
                                            if (!packageData.Viewers.ContainsKey(nsa.ServiceType))
                                                packageData.Viewers.Add(nsa.ServiceType, new List<Type>());

                                            packageData.Viewers[nsa.ServiceType].Add(type);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                        // Any failure while loading or scanning, such as a type load error from
                        // GetTypes, removes both records before the exception is rethrown. The
                        // unpacked folder stays on disk without its _valid marker.
                        Monitor.Enter(hostData);
                        hostData.Type2Package.Remove(typeName);
                        lock (packages)
                        {
                            packages.Remove(pkey);
                        }

                        throw;
                    }

                    packageData.ComponentTypes = components.ToArray();

                    String pdirname = Path.Combine(assembliesDir.FullName, pkey);

                    // A package with no component types is dropped completely, folder included.
                    // Null is returned, and the next request for this type downloads the package
                    // again.
                    if (packageData.ComponentTypes.Length == 0)
                    {
                        // получен пакет, не содержащий настраиваемых типов, удаляем его и запись о нём
                        Monitor.Enter(hostData);
                        hostData.Type2Package.Remove(typeName);
                        lock (packages)
                        {
                            packages.Remove(pkey);
                            Directory.Delete(pdirname, true);
                            return null;
                        }
                    }

                    // The _valid marker is written only after a scan succeeds. LoadPackageDir
                    // skips the download for any folder that has it.
                    File.Create(Path.Combine(pdirname, "_valid")).Dispose();

                    Monitor.Enter(hostData);
                    return packageData;
                }
            }
        }

        /// <summary>
        /// Осуществляет инициализацию папки пакета при необходимости.
        /// </summary>
        /// <param name="pkey">Ключ (имя папки) пакета.</param>
        /// <returns>Ассемблис, загруженные из папки.</returns>
        private Assembly[] LoadPackageDir(String pkey, String host, String typeName)
        {
            String pdir = Path.Combine(assembliesDir.FullName, pkey);
            if (!Directory.Exists(pdir))
                Directory.CreateDirectory(pdir);

            // A folder without the marker counts as incomplete. The package is fetched again and
            // extracted over it, and FileMode.Create overwrites files already there.
            if (!File.Exists(Path.Combine(pdir, "_valid")))
            {
                Stream pStream = LoadAssemblyPackage(host, typeName);
                if (pStream == null) return null;

                try
                {
                    using (ZipInputStream zipStream = new ZipInputStream(pStream))
                    {
                        ZipEntry zipEntry;

                        while ((zipEntry = zipStream.GetNextEntry()) != null)
                        {
                            if (zipEntry.IsDirectory)
                                Directory.CreateDirectory(GetEntryPath(pdir, zipEntry.Name));
                            else if (zipEntry.IsFile)
                            {
                                string entryPath = GetEntryPath(pdir, zipEntry.Name);
                                using (FileStream outStream = new FileStream(entryPath, FileMode.Create))
                                    zipStream.CopyTo(outStream);
                            }
                        }
                    }
                }
                catch (ZipException e)
                {
                    // This also catches the ZipException that GetEntryPath raises for an entry
                    // outside the folder. The error is logged, the whole package folder is deleted
                    // and null reports failure.
                    Utils.Log(e);
                    Directory.Delete(pdir, true);
                    return null;
                }
            }

            var asms = new List<Assembly>();

            lock (asmLock)
            {
                // Each DLL is compared by file name only against assemblies already loaded in the
                // current AppDomain. A DLL whose file name matches a loaded assembly reuses that
                // assembly and is not loaded from the folder.
                foreach (FileInfo dll in new DirectoryInfo(pdir).GetFiles("*.dll"))
                {
                    Assembly asmLoaded = null;
                    foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        if (Path.GetFileName(asm.Location) == Path.GetFileName(dll.FullName))
                        {
                            asmLoaded = asm;
                            break;
                        }
                    }

                    if (asmLoaded == null)
                    {
                        try
                        {
                            // The first attempt passes only the file name, which LoadFrom resolves
                            // against the current directory. If that throws, the full path inside
                            // the package folder is tried. A DLL that fails both attempts is
                            // logged and left out of the result.
                            asmLoaded = Assembly.LoadFrom(dll.Name);
                        }
                        catch (Exception e)
                        {
                            Utils.Log("Cannot load {0} (exception {1}); will use full name {2}", dll.Name, e, dll.FullName);
                            try
                            {
                                asmLoaded = Assembly.LoadFrom(dll.FullName);
                            }
                            catch (Exception e2)
                            {
                                Utils.Log(e2);
                            }
                        }
                    }

                    if (asmLoaded != null)
                        asms.Add(asmLoaded);
                }
            }

            return asms.ToArray();
        }

        private static string GetEntryPath(string baseDir, string entryName)
        {
            // The base path is normalised and given a trailing separator, so base "pkg" cannot
            // accept "pkg2\x.dll" by prefix match. GetFullPath resolves "..": with base C:\a\pkg\,
            // the entry "..\x.dll" becomes C:\a\x.dll. That fails the case-insensitive prefix
            // check and throws.
            string basePath = Path.GetFullPath(baseDir);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                basePath += Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(basePath, entryName));
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                throw new ZipException("Entry is outside of the package folder: " + entryName);
            return fullPath;
        }

        /// <summary>
        /// Найти объект, соответствующий требованиям поиска.
        /// </summary>
        /// <param name="supportedServices">Список поддерживаемых услуг.</param>
        /// <param name="sExceptNames">Список объектов, которые должны быть исключены из поиска.</param>
        /// <returns>Результаты поиска.</returns>
        public IEnumerable<ObjectInfo> Find(IEnumerable<Type> supportedServices, IEnumerable<string> sExceptNames)
        {
            // Find and cache package names
            Dictionary<string, PackageData> packs;
            lock (packages)
            {
                // The dictionary is copied under its lock, so it can be walked while other threads
                // add or remove packages. Each package is still locked while its components are
                // read, so the search waits for a package that is still loading.
                packs = new Dictionary<string, PackageData>(packages);
            }
            List<TypeDef> tds = new List<TypeDef>();
            foreach (KeyValuePair<string, PackageData> spack in packs) // spack: (packageKey, AsmPackageData)
            {
                lock (spack.Value)
                {
                    foreach (ComponentData spair in spack.Value.ComponentTypes)
                    {
                        List<Type> provides = new List<Type>(spair.ServiceTypes);
                        bool bSupportsAll = true;
                        // A component matches when its service types contain every requested
                        // service. An empty request matches every component.
                        foreach (Type stype in supportedServices)
                        {
                            if (!provides.Contains(stype))
                            {
                                bSupportsAll = false;
                                break;
                            }
                        }
                        if (bSupportsAll)
                            tds.Add(new TypeDef(spack.Key, spair.Name));
                    }
                }
            }

            // Query list of configuration objects
            List<string> excepNames = new List<string>(sExceptNames);
            List<ObjectInfo> results = new List<ObjectInfo>();
            lock (hosts)
            {
                foreach (KeyValuePair<string, HostData> host in hosts)
                {
                    lock (host.Value)
                    {
                        foreach (ObjectInfo info in host.Value.Objects)
                        {
                            // An object is kept when the (package key, type name) pair of its type
                            // is among the matches and its name is not excluded. TypeDef is a
                            // struct, so Contains compares both fields by value.
                            if (tds.Contains(new TypeDef(host.Value.Type2Package[info.ObjectType],info.ObjectType))
                                && !excepNames.Contains(info.Name))
                                results.Add(info);
                        }
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Получить данные пакетной системы для заданного типа, если он ещё не загружен.
        /// </summary>
        /// <param name="typeName">Имя типа, для которого требуется загрузка пакетной системы.</param>
        /// <returns>Имя папки пакетной системы, содержащей тип.</returns>
        protected abstract string GetAssemblyPackageKey(string host, string typeName);

        /// <summary>
        /// Загрузить папку, содержащую сборки пользовательских классов, полученную из базы конфигурации.
        /// </summary>
        /// <param name="host">Имя хоста, с которого считываются сборки.</param>
        /// <param name="typeName">Имя типа, сборки которого требуется загрузить.</param>
        /// <returns>Пакет с содержимым запрошенной папки.</returns>
        protected abstract System.IO.Stream LoadAssemblyPackage(string host, string typeName);

        /// <summary>
        /// Получить объект конфигурации.
        /// </summary>
        /// <param name="host">Хост, на котором зарегистрирован объект.</param>
        /// <param name="objectId">Имя объекта конфигурации.</param>
        /// <returns>Поток, содержащий объект конфигурации, или null, если объект не был найден.</returns>
        protected abstract System.IO.Stream LoadObjectConfig(string host, string objectId);


        /// <summary>
        /// Получить указатель на настраиваемый объект.
        /// </summary>
        /// <param name="objectId">Идентификатор объекта конфигурации.</param>
        /// <returns>Указатель на запрошенный объект конфигурации или пустой указатель, если такого объекта не существует.</returns>
        protected virtual ComponentBase GetObject(string objectId)
        {
            HostData objHost = null;
            String destHost = null;
            PackageData packageData = null;
            ComponentData componentData = null;

            lock (hosts)
            {
                // Each host is checked first in its cache of built components, then in its object
                // list by exact name. The first object with that name fixes the host. If its type
                // has no package key, or that package is gone, componentData stays null and null
                // is returned.
                foreach (KeyValuePair<string, HostData> sHost in hosts) // sHost: (host, HostData)
                {
                    ComponentBase cb;
                    lock (sHost.Value)
                    {
                        if (sHost.Value.ObjectComponents.TryGetValue(objectId, out cb))
                            return cb;
                    }

                    foreach (ObjectInfo info in sHost.Value.Objects) // objects of host
                    {
                        if (info.Name.Equals(objectId))
                        {
                            objHost = sHost.Value;
                            destHost = sHost.Key;
                            String pkey;

                            lock (objHost)
                            {
                                objHost.Type2Package.TryGetValue(info.ObjectType, out pkey); // name of package where configurable managed
                            }

                            if (pkey == null)
                                break;

                            lock (packages)
                            {
                                packages.TryGetValue(pkey, out packageData);
                            }

                            if (packageData == null)
                                break;

                            lock (packageData)
                            {
                                foreach (ComponentData d in packageData.ComponentTypes)
                                {
                                    if (d.Name == info.ObjectType)
                                    {
                                        componentData = d;
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                    if (objHost != null)
                        break;
                }
            }

            if (componentData == null)
                return null;

            // загружаем настройки объекта конфигурации
            Stream configStream = LoadObjectConfig(destHost, objectId);
            ComponentBase retComponent;
            try
            {
                // инициируем объект конфигурации по загруженным настройкам
                retComponent = componentData.Factory.Deserialize(componentData.ComponentType, configStream);
            }
            finally
            {
                if (configStream != null)
                    configStream.Dispose();
            }

            // The cache is checked again under the host lock. If another thread stored a component
            // for this name in the meantime, that one is returned and the one just built is
            // dropped, so callers share one instance per name.
            lock (objHost)
            {
                ComponentBase cb;
                objHost.ObjectComponents.TryGetValue(objectId, out cb);
                if (cb != null)
                    return cb;

                objHost.ObjectComponents.Add(objectId, retComponent);
            }

            return retComponent;
        }
        
        /// <summary>
        /// Компонента, описывающая настраиваемый тип.
        /// </summary>
        class ComponentData
        {
            /// <summary>
            /// Taken from NgpComponentAttribute.ObjectTypeName and compared with
            /// ObjectInfo.ObjectType in GetObject and Find.
            /// </summary>
            public String Name;
            public Type ComponentType;
            public Type[] ServiceTypes;
            public IComponentFactory Factory;
        }

        /// <summary>
        /// Класс, описывающий содержимое пакета.
        /// </summary>
        class PackageData
        {
            public Assembly[] Assemblies;
            public ComponentData[] ComponentTypes;
            public Dictionary<Type, List<Type>> Viewers;
            public Dictionary<Type, List<Type>> Editors;
        }
        /// <summary>
        /// Класс, описывающий данные, полученные для хоста.
        /// </summary>
        class HostData
        {
            public List<String> TypeNames = new List<String>();
            /// <summary>
            /// Сопоставление имени типа и пакета, из которого он получен.
            /// </summary>
            public Dictionary<string, string> Type2Package = new Dictionary<string, string>();
            /// <summary>
            /// Objects known on this host. GetObject searches it by name, and Find filters it by
            /// type and name.
            /// </summary>
            public List<ObjectInfo> Objects = new List<ObjectInfo>();
            /// <summary>
            /// Components already built by GetObject, keyed by object name.
            /// </summary>
            public Dictionary<string, ComponentBase> ObjectComponents = new Dictionary<string, ComponentBase>();
        }

    	/// <summary>
    	/// Класс, описывающий тип из пакета.
    	/// </summary>
    	struct TypeDef
    	{
    		public string PackageKey;
			public string TypeName;

    		public TypeDef(string packageKey, string typeName)
    		{
    			this.PackageKey = packageKey;
    			this.TypeName = typeName;
    		}
    	}
    }
}
