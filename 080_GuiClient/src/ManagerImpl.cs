/*
 * ManagerImpl connects to a host and port through an AdminClientHelper and serves the configurator
 * UI. It looks up objects, roles, packages, offers and tags; builds configurators and user objects
 * by reflection; creates and deletes configuration documents; and starts and stops services. Most
 * remote calls run through ExecuteMethod on the helper's Robust proxies, and closures copy the
 * results out, so a call that does not complete leaves the variable at its initial value. An
 * ImageList of thumbnails is built at construction and grows when a host connects or user packages
 * are first loaded. One displayed configurator is tracked together with the set of started uids,
 * so start and stop notifications reach it as OnStart and OnStop.
 */
using System;
using garvito.ngp.Component;
using garvito.ngp.Common;
using garvito.ngp.Application;
using omg.org.CosNaming;
using omg.org.CORBA;
using omg.org.CosTrading;
using System.Collections;
using System.Collections.Generic;
using GuiClient.Properties;
using System.Reflection;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using garvito.ru.InfraServer;
using CorbaException = omg.org.CORBA.AbstractCORBASystemException;
using System.Drawing.Text;
using System.Windows.Forms;
using omg.org.CosNotification;
using System.Text;
using garvito.ru.InfraServer.DictionaryBase_package;
using omg.org.CosNaming.NamingContext_package;
using ICSharpCode.SharpZipLib.Zip;

namespace GuiClient
{
    /// <summary>
    /// One object serves all five configurator interfaces, so every consumer shares the same helper
    /// connection, thumbnail list and started-service set.
    /// </summary>
    public class ManagerImpl : ConfiguratorInterface.IManager, ConfiguratorInterface.IAdminClientHelper, ConfiguratorInterface.IClientHelper, ConfiguratorInterface.IAdminHelper, ConfiguratorInterface.IGuiHelper
    {
        /// <summary>
        /// Owner window for the error dialogs shown while creating configurations.
        /// </summary>
        Control control;
        AdminClientHelper m_helper;
        IContainerTrans consumerContainer;
        /// <summary>
        /// Stays null until InitInfraEventConsumer is called.
        /// </summary>
        InfraEventConsumer infraEventConsumer;
        private readonly ClientEnvironment _clientEnvironment;
        /// <summary>
        /// Builds the fixed images. State-sign keys start with a dot so they can be appended to any
        /// object id, as in "svc" + ".STARTED". Icon resources are turned into bitmaps with
        /// ToBitmap before they are added.
        /// </summary>
        private static ImageList InitializeThumbnails()
        {
            ImageList il = new ImageList();
            il.Images.Add("DOMAIN", Resources.DOMAIN);
            il.Images.Add("HOST", Resources.HOST);
            il.Images.Add("HOST_WIN32", Resources.HOST_WIN32);
            il.Images.Add("HOST_LINUX", Resources.HOST_LINUX);
            il.Images.Add("HOST_DEAD", Resources.HOST_DEAD);
            il.Images.Add("HOST_ALIEN", Resources.ALIEN_HOST);
            il.Images.Add("USER", Resources.USER);
            il.Images.Add(".STARTED", Resources.SIGN_STARTED.ToBitmap());
            il.Images.Add(".STOPED", Resources.SIGN_STOPED.ToBitmap());
            il.Images.Add(".DISABLED", Resources.SIGN_DISABLED.ToBitmap());
            il.Images.Add(".UNKNOWN", Resources.SIGN_UNKNOWN.ToBitmap());
            il.Images.Add("WAIT", Resources.WAIT.ToBitmap());
            return il;
        }

        /// <summary>
        /// The field initializer runs before the constructor body, so the list already holds the
        /// fixed images when the constructor adds "EMPTY".
        /// </summary>
        private ImageList thumbnails = InitializeThumbnails();
        public ImageList Thumbnails
        {
            get { return thumbnails; }
        }
        
        /// <summary>
        /// Adds the base image under Id, plus four overlaid copies, one per state sign. For Id
        /// "svc" the keys are "svc", "svc.STARTED", "svc.STOPED", "svc.DISABLED" and "svc.UNKNOWN".
        /// The early return means an id's set is built only once.
        /// </summary>
        void CollectObjectThumbnails(String Id, Image service_img)
        {            
            if (thumbnails.Images.ContainsKey(Id))
                return;

            thumbnails.Images.Add(Id, service_img);
            foreach (String stateSign in new String[] { ".STARTED", ".STOPED", ".DISABLED", ".UNKNOWN" })
            {
                // The sign is drawn onto a fresh copy at the top-left corner at its own size, so
                // the base image under Id keeps no overlay.
                Bitmap t = new Bitmap(service_img);
                using (Graphics g = Graphics.FromImage(t))
                    g.DrawImage(thumbnails.Images[stateSign], 0, 0);
                thumbnails.Images.Add(Id + stateSign, t);
            }
        }

        /// <summary>
        /// A null or empty stream, or an id that already has images, adds nothing. A decode failure
        /// is logged and swallowed, so the id stays without images and GetImageKey maps it to
        /// "EMPTY".
        /// </summary>
        void CollectObjectThumbnails(String Id, Stream stream)
        {
            if (thumbnails.Images.ContainsKey(Id) || stream == null || stream.Length == 0)
                return;
            try
            {
                CollectObjectThumbnails(Id, Image.FromStream(stream));
            }
            catch (Exception ex)
            {
                Utils.Log(ex);
            }
        }        
        
        /// <summary>
        /// _lockThis guards userPackages; the started list is locked on itself.
        /// </summary>
        object _lockThis = new object();
        /// <summary>
        /// Uids of services currently known to be started; StartService and StopService update it,
        /// and CreateConfiguratorControl reads it.
        /// </summary>
        List<string> started = new List<string>();

        public ManagerImpl(Control _control, String host, int port, ClientEnvironment env)
        {
            _clientEnvironment = env;
            control = _control;

            // Building "EMPTY" with all its overlays means the fallback keys from GetImageKey,
            // such as "EMPTY.STARTED", always exist.
            CollectObjectThumbnails("EMPTY",Resources.EMPTY.ToBitmap());
            CorbaUtils.DeinitCorba();

            m_helper = new AdminClientHelper(host, port, env);
            // Each time a host connects, the thumbnails of that host's packages and services are
            // collected.
            m_helper.HostConnected += new HostEventHandler(m_helper_HostConnected);

            // This container is later handed to InfraEventConsumer by InitInfraEventConsumer.
            this.consumerContainer = m_helper.RootContainer.CreateContainer();
        }

        void m_helper_HostConnected(object sender, HostEventArgs e)
        {
            CollectThumbnails(e.hostName);
        }

        /// <summary>
        /// Returns null when the proxy does not run the action, since result is only set inside it.
        /// </summary>
        public SharedDatabaseManager SharedDbManager
        {
            get
            {
                SharedDatabaseManager result = null;
                m_helper.SharedDbManager.ExecuteMethod((manager) => { result = manager; });
                return result;
            }
        }

        public string HostName
        {
            get { return m_helper.HostName; }
        }

        public int Port
        {
            get { return m_helper.Port; }
        }

        /// <summary>
        /// An id without images maps to "EMPTY"; for example, an unknown "abc" gives "EMPTY".
        /// </summary>
        public string GetImageKey(string Id)
        {
            return thumbnails.Images.ContainsKey(Id) ? Id : "EMPTY";
        }

        /// <summary>
        /// Appends the state suffix to the base key. "svc" with S_Started gives "svc.STARTED", and
        /// an unknown id with S_Stopped gives "EMPTY.STOPED". Every other status returns the plain
        /// key without an overlay.
        /// </summary>
        public string GetImageKey(string Id, EStatus status)
        {
            string s = GetImageKey(Id);
            switch (status)
            {
                case EStatus.S_Started:
                    return  s+ ".STARTED";
                case EStatus.S_Stopped:
                    return  s+ ".STOPED";
                default:
                    return s;
            }
        }

        public Trading Trading
        {
            get { return m_helper.Trading; }
        }

        /// <summary>
        /// A null hostName means the cached userPackages, which GetUserPackages stores before
        /// calling here. Package images are added plain and only once per id, with decode errors
        /// logged per package. Service images go through CollectObjectThumbnails and so also get
        /// the state overlays.
        /// </summary>
        void CollectThumbnails(string hostName)
        {
            PackageInfo[] packages = (hostName == null) ? userPackages : m_helper.GetPackagesForHost(hostName);
            foreach (PackageInfo pkg in packages)
            {
                if (!thumbnails.Images.ContainsKey(pkg.sId) && pkg.theThumbnail != null && pkg.theThumbnail.Length > 0)
                {
                    try
                    {
                        thumbnails.Images.Add(pkg.sId, Image.FromStream(new MemoryStream(pkg.theThumbnail)));
                    }
                    catch (Exception e)
                    {
                        Utils.Log(e);
                    }
                }
                foreach (ServiceInfo service in pkg.theServices)
                {
                    // Empty thumbnail arrays give a zero-length stream, which the stream overload
                    // skips.
                    CollectObjectThumbnails(service.sId, new MemoryStream(service.theThumbnail));
                }
            }
        }


        #region IManager interface

        public string GetHumanReadableName(ObjectName objectName)
        {
            return m_helper.GetHumanReadableName(objectName);
        }

        public string GetFriendlyName(string uid, bool includeOwner)
        {
            return m_helper.GetFriendlyName(uid, includeOwner);

        }

        /// <summary>
        /// The static constructor sets SharpZipLib's process-wide default code page to ASCII before
        /// any instance exists.
        /// </summary>
        static ManagerImpl()
        {
            ZipConstants.DefaultCodePage = Encoding.ASCII.CodePage;
        }

        public IDictionary<string, object>[] FindObjectsProperties(string type, string condition, string[] properties)
        {
            return m_helper.FindObjectsProperties(type, condition, properties);
        }

        public ConfiguratorInterface.IObjectInfo[] FindObjects(string type, string condition)
        {
            return m_helper.FindObjects(type, condition);
        }

        public Offer[] FindOffers(string type, string condition)
        {
            return m_helper.FindOffers(type, condition);
        }

        /// <summary>
        /// The role's repository is reached lazily through a Robust wrapper over GuiManager. Each
        /// config name is parsed, its type is translated into the local language, and it is listed
        /// as "HumanName [ObjectId]", keyed by the last name component's id. A name whose
        /// translation fails is logged and left out.
        /// </summary>
        public ConfiguratorInterface.IObjectInfo[] FindObjectsForRole(string roleName)
        {
            ArrayList res = new ArrayList();
            var robustConfRepResult = new Robust<ConfigRepository>(
                () =>
                {
                    ConfigRepository repository = null;
                    m_helper.GuiManager.ExecuteMethod((manager) => { repository = manager.GetConfigRepository(roleName); });
                    return repository;
                });
            robustConfRepResult.ExecuteMethod((repository) =>
            {
                NameComponent[][] list = repository.GetConfigNames();
                foreach (NameComponent[] name in list)
                {
                    ObjectName on = ObjectName.Parse(name);

                    // Three delegates: the remote call, the handler for its result, and the error
                    // handler.
                    m_helper.Dictionary.ExecuteMethod(
                        (dictionary) => dictionary.GetHumanReadableName(on.ObjectType, m_helper.LocalLanguage),
                        (humanName) =>
                        {
                            res.Add(new ObjectInfo(string.Format("{0} [{1}]", humanName, on.ObjectId), on.ToString(), name[name.Length - 1].id, null, m_helper.Trading));
                        },
                        (e) => Utils.Log(e)
                    );
                }
            });
            // Converts to a typed array; the array is empty when nothing was found or the
            // repository call did not complete.
            return (ConfiguratorInterface.IObjectInfo[])res.ToArray(typeof(ConfiguratorInterface.IObjectInfo));
        }


        /// <summary>
        /// Returns an empty string when the domain call fails, since res keeps its initial value.
        /// </summary>
        public string GetDomain()
        {
            string res = string.Empty;
            m_helper.Domain.ExecuteMethod(
                (domain) => { res = domain.GetName(); },
                (e) => Utils.Log(e)
            );
            return res;
        }

        /// <summary>
        /// Returns null when the call fails, so callers must handle null as well as an empty array.
        /// </summary>
        public string[] GetRoles()
        {
            string[] res = null;
            m_helper.GuiManager.ExecuteMethod(
                (manager) => { res = manager.EnumerateRoles(); },
                (e) => Utils.Log(e)
            );
            return res;
        }

        public PackageInfo[] GetPackagesForHost(string host)
        {
            return m_helper.GetPackagesForHost(host);
        }

        public PackageInfo[] GetUserPackages()
        {
            return GetUserPackages(m_helper.LocalLanguage);
        }

        /// <summary>
        /// Cached load with a double check. The cache is read under the lock and the dictionary is
        /// fetched outside it. The cache is then checked again: if another thread stored its
        /// packages first, that array wins and only the storing thread collects thumbnails. The
        /// error handler rethrows into the catch, which logs and clears the cache so the next call
        /// retries.
        /// </summary>
        PackageInfo[] GetUserPackages(string lang)
        {
            PackageInfo[] packages = null;
            lock (_lockThis)
                packages = userPackages;

            if (packages == null)
            {
                try
                {
                    m_helper.Dictionary.ExecuteMethod((dictionary) => { packages = dictionary.GetPackages(lang); }, (e) => { throw e; });
                    lock (_lockThis)
                    {
                        if (userPackages != null)
                            return userPackages;
                        userPackages = packages;
                    }
                    CollectThumbnails(null);
                }
                catch (Exception e)
                {
                    Utils.Log(e);
                    lock (_lockThis)
                        userPackages = packages = null;
                }
            }
            return packages;
        }

        /// <summary>
        /// Null means not yet loaded, or cleared after a failed load; it is read and written under
        /// _lockThis.
        /// </summary>
        PackageInfo[] userPackages = null;

        /// <summary>
        /// Lists a host's configurations as "FriendlyName [kind]" with uid "hosts/{host}/{name}".
        /// names starts empty, so a failed repository call returns an empty array. A failure for a
        /// single name is logged and only that entry is skipped.
        /// </summary>
        public ConfiguratorInterface.IObjectInfo[] GetObjectsForHost(string host)
        {
            ArrayList res = new ArrayList();
            NameComponent[][] names = new NameComponent[0][];

            Robust<ConfigRepository> proxy = m_helper.GetConfigRepositoryByHost(host);
            proxy.ExecuteMethod(
                (repo) => { names = repo.GetConfigNames(); }
            );

            foreach (NameComponent[] name in names)
            {
                try
                {
                    string friendlyName = m_helper.FindFriendlyName(name[name.Length - 1].id, host);
                    res.Add(new ObjectInfo(
                            string.Format("{0} [{1}]", friendlyName, name[name.Length - 1].kind),
                            string.Format("hosts/{0}/{1}", host, CorbaHelpers.CosNameToString(name)),
                            name[name.Length - 1].id, null, m_helper.Trading));
                }
                catch (Exception e)
                {
                    Utils.Log(e);
                }
            }

            return (ConfiguratorInterface.IObjectInfo[])res.ToArray(typeof(ConfiguratorInterface.IObjectInfo));
        }

        /// <summary>
        /// Like GetObjectsForHost, but the uid is "roles/{role}/{name}" and the label uses the
        /// human-readable type name with the ObjectId. Entries are added inside the dictionary
        /// call, so a failed translation drops that entry.
        /// </summary>
        public ConfiguratorInterface.IObjectInfo[] GetObjectsForRole(string role)
        {
            ArrayList result = new ArrayList();
            NameComponent[][] names = new NameComponent[0][];
            m_helper.GuiManager.ExecuteMethod(
                (manager) => { names = manager.GetConfigRepository(role).GetConfigNames(); }
            );
            foreach (NameComponent[] name in names)
            {
                ObjectName on = ObjectName.Parse(name);

                m_helper.Dictionary.ExecuteMethod(
                    (dictionary) =>
                    {
                        string humanName = dictionary.GetHumanReadableName(on.ObjectType, m_helper.LocalLanguage);
                        result.Add(new ObjectInfo(
                            string.Format("{0} [{1}]", humanName, on.ObjectId),
                            string.Format("roles/{0}/{1}", role, CorbaHelpers.CosNameToString(name)),
                            name[name.Length - 1].id, null, m_helper.Trading));
                    },
                    (e) => Utils.Log(e)
                );
            }
            return (ConfiguratorInterface.IObjectInfo[])result.ToArray(typeof(ConfiguratorInterface.IObjectInfo));
        }


        UserObjectAssemblyManager _userObjectAssemblyManager;

        /// <summary>
        /// Created on first access from the environment's AssemblySearchPath and reused afterwards.
        /// </summary>
        UserObjectAssemblyManager userObjectAssemblyManager
        {
            get
            {
                if (_userObjectAssemblyManager == null)
                {
                    _userObjectAssemblyManager = new UserObjectAssemblyManager(_clientEnvironment.AssemblySearchPath);
                }
                return _userObjectAssemblyManager;
            }
        }


        Type FindConfigurator(string owner, string typeKey)
        {
            return userObjectAssemblyManager.LookupConfigurator(typeKey);
        }
        Type FindUserObject(string typeKey)
        {
            return userObjectAssemblyManager.LookupUiObject(typeKey);
        }

        /// <summary>
        /// True for object and host names; only these carry an owner taken from ObjectParent.
        /// </summary>
        static bool IsServerObject(ObjectName objectName)
        {
            return ENameType.NameTypeObject == objectName.NameType || ENameType.NameTypeHost == objectName.NameType;
        }

        /// <summary>
        /// Looks up a factory type by the object's type key. The type needs a public parameterless
        /// constructor and must implement IConfiguratorFactory. With no type found, a
        /// FallbackConfigurator is used. Any exception, including a null factory when the cast
        /// fails, is logged and yields null.
        /// </summary>
        public ConfiguratorInterface.IConfigurator CreateConfigurator(string strName)
        {
            ConfiguratorInterface.IConfigurator result = null;
            try
            {
                ObjectName objectName = ObjectName.Parse(strName);
                string typeKey = objectName.ObjectType;
                string owner = string.Empty;
                if (IsServerObject(objectName))
                {
                    owner = objectName.ObjectParent;
                }
                Type t = FindConfigurator(owner, typeKey);
                if (t != null)
                {
                    try
                    {
                        ConstructorInfo cInfo = t.GetConstructor(new Type[0]);
                        ConfiguratorInterface.IConfiguratorFactory factory = cInfo.Invoke(new object[0]) as ConfiguratorInterface.IConfiguratorFactory;
                        result = factory.CreateConfigurator(this, strName);
                    }
                    catch (Exception e)
                    {
                        Utils.Log(e);
                        return null;
                    }
                }
                else
                {
                    result = new ConfiguratorInterface.FallbackConfigurator(this, strName);
                }
            }
            catch (Exception e)
            {
                Utils.Log(e);
                return null;
            }
            return result;
        }

        /// <summary>
        /// Returns null when no user-object type is registered for the name's type, or when
        /// anything throws. The stream is passed unchanged to the factory.
        /// </summary>
        public ConfiguratorInterface.IUserObject CreateUserObject(string objectName, System.IO.Stream stream)
        {
            try
            {
                ObjectName objName = ObjectName.Parse(objectName);
                Type t = FindUserObject(objName.ObjectType);
                if (t == null) return null;
                ConstructorInfo cInfo = t.GetConstructor(new Type[0]);
                ConfiguratorInterface.IUserObjectFactory factory = cInfo.Invoke(new object[0]) as ConfiguratorInterface.IUserObjectFactory;
                string humanReadableName = m_helper.GetHumanReadableName(objName);
                return factory.CreateUserObject(this, stream, objectName);
            }
            catch (Exception e)
            {
                Utils.Log(e);
                return null;
            }
        }

        /// <summary>
        /// Runs a configurator to produce a new document. With no template it resets to defaults;
        /// otherwise it loads the template. It then saves into memory, collecting dependencies,
        /// offers and licensed features. The outputs are nulled first so each one has a value on
        /// every false return.
        /// </summary>
        bool ExtractConfig(string objName, System.IO.Stream templateConfig,
            out garvito.ngp.Application.BlobIteratorImpl mainConf, out ConfiguratorInterface.OfferBase[] offers,
            out string[] depends, out Dictionary<string, int> licensedFeatures)
        {
            mainConf = null;
            offers = null;
            depends = null;
            licensedFeatures = null;

            ConfiguratorInterface.IConfigurator conf = CreateConfigurator(objName);
            if (conf == null) return false;

            if (templateConfig == null)
            {
                conf.ResetConfiguration();
            }
            else
            {
                conf.LoadConfiguration(templateConfig);
                // The template stream is disposed here once loaded, so the caller must not reuse
                // it.
                templateConfig.Dispose();
            }
            MemoryStream data = new MemoryStream();

            try
            {
                conf.SaveConfiguration(data, out depends, out offers, out licensedFeatures);
            }
            catch (Exception e)
            {
                // A save failure is shown to the user as well as logged.
                MessageBox.Show(control, "Could not create a new configuration document:\n" + e.Message,
                    "Error while creating an object", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Utils.Log(e);
                return false;
            }

            byte[] content = data.ToArray();
            data.Close();

            // The saved bytes are exposed as a text/xml, utf-8 blob in the configuration container
            // for the repository to read.
            mainConf = new BlobIteratorImpl(m_helper.ConfigContainer, content, "text/xml", "utf-8");
            return true;
        }

        /// <summary>
        /// Only object and host names have a launcher. The id is the activation's sExe, and only
        /// when its sType is "dll"; otherwise it is empty. Dictionary errors are rethrown to the
        /// caller.
        /// </summary>
        string GetLauncherId(ObjectName objName)
        {
            if (ENameType.NameTypeObject != objName.NameType && ENameType.NameTypeHost != objName.NameType)
                return string.Empty;
            string result = string.Empty;
            m_helper.Dictionary.ExecuteMethod((dict) =>
                {
                    ActivationInfo info = dict.GetActivationInfo(CorbaHelpers.GetLocalName(objName.ToCosName()));
                    if ("dll" == info.sType)
                        result = info.sExe;
                },
                (e) => { throw e; }
                );
            return result;
        }


        /// <summary>
        /// Null input gives null. Each offer becomes an OfferInfo for objName and is then made
        /// relative to objName by the converter, keeping the input order.
        /// </summary>
        public OfferInfo[] GetRelativeNames(string objName, ConfiguratorInterface.OfferBase[] src)
        {
            if (src == null) return null;
            RelativeNamesConverter converter = new RelativeNamesConverter(objName);

            List<OfferInfo> res = new List<OfferInfo>();
            foreach (ConfiguratorInterface.OfferBase o in src)
                res.Add(ConfiguratorInterface.OfferBase.Unqualify(ConfiguratorInterface.OfferBase.ConvertToOfferInfo(o, objName), converter));
            return res.ToArray();
        }


        /// <summary>
        /// Steps: parse the name; read the template document if one is given; build the document
        /// with ExtractConfig; resolve the launcher id; assemble MetaConfig; make the offers
        /// relative; create the config in the repository. A parse, extract or launcher failure
        /// returns null. A repository failure shows a dialog and also returns null.
        /// </summary>
        public ConfiguratorInterface.IObjectInfo CreateNewConfiguration(string strName, string svcTemplate,
            StartupType startupType, string friendlyNameShort, string friendlyNameLong)
        {
            ConfiguratorInterface.OfferBase[] offers;
            string[] depends;

            // The repository is resolved only when ExecuteMethod runs, not here.
            Robust<ConfigRepository> proxy = new Robust<ConfigRepository>(
                () => m_helper.GetConfigRepository(strName));

            ObjectName objName;
            try
            {
                objName = ObjectName.Parse(strName);
            }
            catch (Exception e)
            {
                MessageBox.Show(control, "Could not parse object name");
                Utils.Log(e);
                return null;
            }
            Stream templateConfig = null;

            // Any exception while fetching the template is swallowed. templateConfig then stays
            // null and ExtractConfig falls back to ResetConfiguration.
            try
            {
                ObjectName templateName = svcTemplate != null ? ObjectName.Parse(svcTemplate) : null;
                Configuration svcConfig = new ConfigurationNew(templateName, m_helper.RootContainer.RootNamingContext);

                BlobIterator srcConf;
                RevisionInfo rev;
                svcConfig.GetConfigDocument(out srcConf, out rev);
                templateConfig = BlobIteratorClient.ToStream(srcConf);
            }
            catch { }

            BlobIteratorImpl mainConf;

            Dictionary<string, int> licensedFeatures;
            if (!ExtractConfig(strName, templateConfig, out mainConf, out offers, out depends, out licensedFeatures))
                return null;

            string launcherId = string.Empty;
            try
            {
                launcherId = GetLauncherId(objName);
            }
            catch (Exception e)
            {
                MessageBox.Show(control, "Could not Get Activation Info: " + e.Message, "Error while creating an object");
                Utils.Log(e);
                return null;
            }
             
            // MetaConfig starts with an empty dependency list and no log streams. The
            // licensed-feature array is sized to the dictionary's count, or zero when it is null,
            // and is filled below.
            NameComponent[][] depsList = new NameComponent[0][];
            MetaConfig metaConf = new MetaConfig(depsList, startupType, launcherId, 0, new LogStreamInfo[0],
                    new FriendlyName(friendlyNameShort, friendlyNameLong), new SLicensedFeature[licensedFeatures != null ? licensedFeatures.Count : 0]);

            if (licensedFeatures != null)
            {
                // Copies the pairs in dictionary enumeration order; {"A":2,"B":5} becomes
                // [("A",2), ("B",5)].
                int i = 0;
                foreach (var lic in licensedFeatures)
                    metaConf.licensedFeatures[i++] = new SLicensedFeature(lic.Key, lic.Value);
            }

            OfferInfo[] relativeOffers = GetRelativeNames(strName, offers);

            ConfiguratorInterface.IObjectInfo result = null;
            
            proxy.ExecuteMethod(
                (repo) =>
                {
                    repo.CreateConfig(objName.ToCosName(), mainConf, metaConf, relativeOffers);
                    // The friendly name is read after CreateConfig so that it comes from the newly
                    // created object.
                    string friendlyName = m_helper.GetFriendlyName(strName, false);
                    result = new ObjectInfo(friendlyName, strName, objName.ObjectType, null, m_helper.Trading);
                },
                (e) =>
                {
                    MessageBox.Show(control, "Could not create a new configuration document:\n" + e.Message,
                        "Error while creating an object", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Utils.Log(e);
                });                    

            // Null unless CreateConfig completed, because result is only set inside the success
            // delegate.
            return result;
		}

        #endregion

        #region misc

        /// <summary>
        /// Builds a CORBA typecode for a value, which must not be null because GetType is called on
        /// it. Arrays become a sequence of their element type, so string[] becomes an unbounded
        /// sequence of unbounded strings. Strings use a bound of 0, and other types use
        /// create_tc_for_type.
        /// </summary>
        static omg.org.CORBA.Any ConvertToAny(object value)
        {
            omg.org.CORBA.TypeCode _t;

            Type t = value.GetType();
            if (value is Array)
            {
                t = t.GetElementType();
                if (t.Equals(typeof(string)))
                    _t = OrbServices.GetSingleton().create_string_tc(0);
                else _t = OrbServices.GetSingleton().create_tc_for_type(t);
                _t = OrbServices.GetSingleton().create_sequence_tc(0, _t);
            }
            else if (typeof(string).Equals(t))
                _t = OrbServices.GetSingleton().create_string_tc(0);
            else _t = OrbServices.GetSingleton().create_tc_for_type(t);

            return new omg.org.CORBA.Any(value, _t);
        }

        
        /// <summary>
        /// Uses the container made in the constructor and the connected host name; a second call
        /// replaces the previous consumer.
        /// </summary>
        public void InitInfraEventConsumer(CommonNotification.ReceiveDelegate domainEventsDelegate, CommonNotification.ReceiveDelegate systemEventsDelegate, CommonNotification.ReceiveDelegate guiEventsDelegate)
        {
            this.infraEventConsumer = new InfraEventConsumer(consumerContainer, m_helper.HostName, domainEventsDelegate, systemEventsDelegate,guiEventsDelegate);
        }

        #endregion
        #region Configurator interface

        /// <summary>
        /// The configurator currently shown and its uid; StartService and StopService forward state
        /// changes to it only when the uid matches.
        /// </summary>
        ConfiguratorInterface.IConfigurator lastConfigurator = null;
        string lastUid = null;

        /// <summary>
        /// Stops the previously shown configurator, then creates a new one and wraps it in a
        /// ConfiguratorContainer. On failure a Label with the message is returned instead. On
        /// success the new configurator gets OnStart or OnStop to match the started set.
        /// </summary>
        public Control CreateConfiguratorControl(string objectName)
        {

            Label errorLabel = new Label();
            // The old configurator is stopped and cleared even when creating the new one fails, so
            // it receives no further notifications.
            if (lastConfigurator != null)
            {
                lastConfigurator.OnStop();
                lastConfigurator = null;
            }

            ConfiguratorInterface.IConfigurator conf;
            try
            {
                conf = CreateConfigurator(objectName);
                if (conf == null)
                    throw new Exception("CreateConfigurator() returned null");
            }
            catch (Exception e)
            {
                Utils.Log(e);
                errorLabel.Dock = DockStyle.Fill;
                errorLabel.TextAlign = ContentAlignment.MiddleCenter;
                errorLabel.Font = new Font(string.Empty, 16);
                errorLabel.Text = "Could not create configurator for " + objectName;
                return errorLabel;
            }

            ConfiguratorContainer result;
            try
            {
                result = new ConfiguratorContainer(this, conf,objectName);
            }
            catch (Exception e)
            {
                Utils.Log(e);
                // This label keeps its default layout; only the earlier failure path styles it.
                errorLabel.Text = e.Message;
                return errorLabel;
            }
            lastConfigurator = conf;
            lastUid = objectName;

            lock (started)
            {
                if (started.Contains(lastUid))
                    lastConfigurator.OnStart();
                else lastConfigurator.OnStop();
            }
            return result;
        }

        /// <summary>
        /// OnStart is called only for the displayed uid and only if it was not already started, so
        /// repeated start notifications do not start it twice. The uid is recorded either way.
        /// </summary>
        public void StartService(string uid)
        {
            if (uid == lastUid && lastConfigurator != null)
            {
                bool b;
                lock (started)
                    b = !started.Contains(uid);
                if (b)
                    lastConfigurator.OnStart();
            }
            lock (started)
                if (!started.Contains(uid))
                    started.Add(uid);
        }

        /// <summary>
        /// Mirrors StartService: OnStop fires only on a real started-to-stopped change for the
        /// displayed uid, and the uid is removed either way.
        /// </summary>
        public void StopService(string uid)
        {
            if (uid == lastUid && lastConfigurator != null)
            {
                bool b;
                lock (started)
                    b = started.Contains(uid);
                if (b)
                    lastConfigurator.OnStop();
            }
            lock (started)
                if (started.Contains(uid))
                    started.Remove(uid);
        }

        /// <summary>
        /// lastUid is kept, but with lastConfigurator null StartService and StopService no longer
        /// call into it.
        /// </summary>
        public void DisposeConfigurator()
        {
            if (lastConfigurator != null)
            {
                lastConfigurator.OnStop();
                lastConfigurator = null;
            }
        }

        /// <summary>
        /// Fetches the configuration through the owner's repository; errors are rethrown into the
        /// outer catch. The whole document is read into memory from offset 0 for its reported
        /// length. The iterator is destroyed in the finally block even when the read fails. Any
        /// failure is logged and yields null.
        /// </summary>
        public ConfiguratorInterface.IUserObject CreateUserObject(string uid)
        {
            try
            {
                string owner = CorbaHelpers.GetObjectOwnerFromUID(uid);
                NameComponent[] n = CorbaHelpers.StringToCosName(uid);
                Configuration configuration = null;
                m_helper.GuiManager.ExecuteMethod(
                    (manager) => { configuration = manager.GetConfigRepository(owner).GetConfig(n); },
                    (e) => { throw e; }
                );

                BlobIterator iter = null;
                MemoryStream stream = null;
                try
                {
                    RevisionInfo info;
                    long length;
                    string ty, st;
                    configuration.GetConfigDocument(out iter, out info);
                    iter.GetInfo(out length, out ty, out st);
                    stream = new MemoryStream(iter.GetContent(0, length));
                }
                finally
                {
                    if (iter != null)
                        iter.Destroy();
                }
                return CreateUserObject(uid, stream);
            }
            catch (Exception e)
            {
                Utils.Log(e);
            }
            return null;
        }

        public garvito.ru.InfraServer.ServiceStatus GetObjectStatus(NameComponent[] name)
        {
            // SS_UNKNOWN is returned when the execution manager call does not complete.
            garvito.ru.InfraServer.ServiceStatus result = garvito.ru.InfraServer.ServiceStatus.SS_UNKNOWN;
            m_helper.ExecManager.ExecuteMethod((manager) =>
            {
                result = manager.GetStatus(name);
            });
            return result;
        }

        /// <summary>
        /// The uid is converted to a CosName and sent to the execution manager.
        /// </summary>
        public void StartObject(string uid, bool withDependencies)
        {
            StartObject(CorbaHelpers.StringToCosName(uid), withDependencies);
        }

        public void StartObject(NameComponent[] name, bool withDependencies)
        {
            m_helper.ExecManager.ExecuteMethod((manager) =>
                {
                    manager.Start(name, withDependencies);
                });
        }

        public void StopObject(string uid, bool withDependencies)
        {
            NameComponent[] name = CorbaHelpers.StringToCosName(uid);
            StopObject(name, withDependencies);
        }

        public void StopObject(NameComponent[] name, bool withDependencies)
        {
            m_helper.ExecManager.ExecuteMethod((manager) =>
                {
                    // The execution manager's stop operation is exposed under the name _Stop.
                    manager._Stop(name, withDependencies);
                });
        }

        public void DeleteObject(string uid)
        {
            DeleteObject(CorbaHelpers.StringToCosName(uid));
        }

        /// <summary>
        /// Object and host configurations are first stopped together with their
        /// dependencies. The document is then written back unchanged with startup type ST_DELETED, which removes it.
        /// </summary>
        public void DeleteObject(NameComponent[] name)
        {
            ObjectName objName = ObjectName.Parse(name);
            if (ENameType.NameTypeObject == objName.NameType || ENameType.NameTypeHost == objName.NameType)
            {
                StopObject(name, true);
            }
            // The current revision's meta config is reused, so only the startup type changes when
            // the document is written back.
            Configuration config = m_helper.GetConfig(objName.ToString());
            BlobIterator iter;
            RevisionInfo info;
            config.GetConfigDocument(out iter, out info);
            MetaConfig metaConf = config.GetMetaConfigByRevision(info);
            metaConf.eStartupType = StartupType.ST_DELETED;
            config.PutConfigDocument(iter, metaConf, null, ref info);
        }

        /// <summary>
        /// Errors are logged and then rethrown to the caller.
        /// </summary>
        public void DeleteRole(string uid)
        {
            m_helper.GuiManager.ExecuteMethod((manager) => { manager.DeleteRole(uid); },
                (e) => { Utils.Log(e); throw e; }
                );
        }
        /// <summary>
        /// Errors are logged and then rethrown to the caller.
        /// </summary>
        public void CreateRole(string uid)
        {
            m_helper.GuiManager.ExecuteMethod((manager) => { manager.CreateRole(uid); },
                (e) => { Utils.Log(e); throw e; }
                );
        }

        public void SetObjectStartupType(string uid, string startupType)
        {
        }

        public NamingContextExt NamingContext
        {
            get { return m_helper.RootContainer.RootNamingContext; }
        }

        public ORB ORB
        {
            get { return OrbServices.GetSingleton(); }
        }

        /// <summary>
        /// Like the other proxy-backed properties, this returns null when ExecuteMethod does not
        /// run the action.
        /// </summary>
        public garvito.ru.InfraServer.ExecutionManager ExecutionManager
        {
            get
            {
                garvito.ru.InfraServer.ExecutionManager result = null;
                m_helper.ExecManager.ExecuteMethod((manager) => { result = manager; });
                return result;
            }
        }

        public garvito.ru.InfraServer.ConfigManager ConfigManager
        {
            get
            {
                garvito.ru.InfraServer.ConfigManager result = null;
                m_helper.ConfigManager.ExecuteMethod((manager) => { result = manager; });
                return result;
            }
        }

        public IContainerTrans ConfigContainer
        {
            get { return m_helper.ConfigContainer; }
        }

        public IContainer RootContainer
        {
            get { return m_helper.RootContainer; }
        }

        /// <summary>
        /// Resolution is delegated to the root container's FindExternalObject.
        /// </summary>
        public MarshalByRefObject ResolveObject(string uid)
        {
            return RootContainer.FindExternalObject(uid);
        }

        public garvito.ru.InfraServer.HostAgent HostAgent
        {
            get
            {
                garvito.ru.InfraServer.HostAgent result = null;
                m_helper.HostAgent.ExecuteMethod((hostAgent) => { result = hostAgent; });
                return result;
            }
        }

        public T GetOffer<T>(string uid) where T : ConfiguratorInterface.OfferBase, new()
        {
            return m_helper.GetOffer<T>(uid);
        }

        /// <summary>
        /// Linear search that takes the first property with a matching name. A type mismatch throws
        /// InvalidCastException. A missing name gives null for reference types, and the unboxing of
        /// null throws for value types.
        /// </summary>
        TResult GetOfferProperty<TResult>(Offer offer, string name)
        {
            object res = null;
            foreach (_Property p in offer.properties)
            {
                if (p.name == name)
                {
                    res = (TResult)p.value.Value;
                    break;
                }
            }
            return (TResult)res;
        }

        /// <summary>
        /// Tags are read, written and removed by the helper, keyed by uid and the offer type T.
        /// </summary>
        public T GetTag<T>(string uid) where T : ConfiguratorInterface.OfferBase, new()
        {
            return m_helper.GetTag<T>(uid);
        }

        public void SetTag(string uid, ConfiguratorInterface.OfferBase tag)
        {
            m_helper.SetTag(uid, tag);
        }

        public void RemoveTag<T>(string uid) where T : ConfiguratorInterface.OfferBase, new()
        {
            m_helper.RemoveTag<T>(uid);
        }

        #endregion
    }
}
