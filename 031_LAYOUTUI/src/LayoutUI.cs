/*
 * Hosts a set of child UI objects as one layout: the constructor reads the layout document,
 * creates a child for each listed name under the owning role, and keeps the children by name. Init
 * or InitAdmin must run before ShowForm, which builds a hidden owner form, gives each child its
 * base64-decoded layout config (and, for users, its per-user config from the GUI manager), then
 * shows every child over that form. In user mode HideForm pulls each child's user config back and
 * stores it remotely, while in admin mode SaveLayoutConfiguration gathers each child's layout
 * config into a new document.
 */
using System;
using System.Collections.Generic;
using ConfiguratorInterface;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using garvito.ru.InfraServer;
using garvito.ngp.Common;
using garvito.ngp.Application;

namespace LAYOUT_UI
{
    public class LayoutUI : IUserObject, ILayout, IDisposable
    {
        IManager manager = null;
        private LayoutConfig configuration = new LayoutConfig();
        /// <summary>
        /// Shared across instances; one serializer reads and writes the layout document, the other
        /// only reads the per-user document in Init.
        /// </summary>
        static XmlSerializer xml = new XmlSerializer(typeof(LayoutConfig));
        static XmlSerializer xmlUser = new XmlSerializer(typeof(LayoutUserConfig));

        /// <summary>
        /// Keyed by the local object name as it appears in the layout document; the same key
        /// selects the child's base64 layout config and its per-user config.
        /// </summary>
        Dictionary<string, IUserObject> objectMap;
        bool bShown;
        string roleName;
        string userName;
        string myName;
        bool isAdminMode;
        bool isInited;
        Robust<GuiManager> _guiManager;

        string layoutName;

        public LayoutUI(IManager mgr, Stream stream, string UID)
        {
            manager = mgr;
            layoutName = mgr.GetFriendlyName(UID, true);
            // The owning role and the local name both come from the UID; with userName they
            // address the per-user configs loaded and saved below.
            roleName = CorbaHelpers.GetObjectOwnerFromUID(UID);
            myName = CorbaHelpers.GetLocalName(UID);
            objectMap = new  Dictionary<string, IUserObject>();
            configuration = (LayoutConfig)xml.Deserialize(stream);

            string roleUID = "roles/" + roleName + "/";
            foreach (string layoutUID in configuration.configDictionary.Keys)
            {
                // Children are created under roles/<role>/<name>; a name the manager cannot create
                // is left out of objectMap, so it is neither shown nor saved, though its entry
                // stays in configuration.
                IUserObject obj = manager.CreateUserObject(roleUID + layoutUID);
                if (obj != null)
                {
                    objectMap.Add(layoutUID, obj);
                }
            }
            // The delegate finds the shared database manager among external objects and asks it
            // for the GUI manager; calls go through ExecuteMethod with Utils.Log as its second
            // argument.
            _guiManager = new Robust<GuiManager>(delegate()
            {
                SharedDatabaseManager mgr2 = manager.RootContainer.FindExternalObject("SharedDatabaseManagement/Manager") as SharedDatabaseManager;
                return mgr2.GetGuiManager();
            });
        }
        #region ILayout Members

        public void Init(ILayout layout, Stream layoutConfig, Stream userConfig)
        {
            isInited = true;
            isAdminMode = false;
            try
            {
                // Any failure to read the user document falls back to the operating-system account
                // name.
                LayoutUserConfig userConfiguration = (LayoutUserConfig)xmlUser.Deserialize(userConfig);
                userName = userConfiguration.user;
            }
            catch
            {
                userName = Environment.UserName;
            }
        }

        public void InitAdmin(ILayout layout, Stream layoutConfig)
        {
            isInited = true;
            isAdminMode = true;
        }

        public void SaveUserConfiguration(Stream userConfig)
        {
            // do nothing because we save configs for objects automatically
        }

        public void SaveLayoutConfiguration(Stream layoutConfig)
        {
            LayoutConfig newConfig = new LayoutConfig();

            // Only an instance set up with InitAdmin may write layout configs; a user-mode or
            // uninitialized one throws before anything is written.
            if (!isInited || !isAdminMode)
                throw new Exception("Not initialized with 'InitAdmin'");

            foreach (KeyValuePair<string, IUserObject> pair in this.objectMap)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    // Each child writes into its own buffer, which is stored base64-encoded under
                    // its name so that any bytes fit in the config element; ShowForm decodes it
                    // with FromBase64String.
                    pair.Value.SaveLayoutConfiguration(stream);
                    newConfig.configDictionary.Add(pair.Key, Convert.ToBase64String(stream.ToArray()));
                }
            }
            xml.Serialize(layoutConfig, newConfig);
        }

        public IUserObject GetUserObject(string uid)
        {
            // Only the last path segment is matched, so 'roles/ops/panel1' looks up 'panel1'; a
            // UID with no slash is used whole.
            string[] baseUID = uid.Split('/');

            if (this.objectMap.ContainsKey(baseUID[baseUID.Length - 1]))
                return this.objectMap[baseUID[baseUID.Length - 1]];
            return null;
        }

        public void Dispose()
        {
            // Hiding first means a user-mode layout stores every child's user config before the
            // children are disposed.
            this.HideForm();

            foreach (IUserObject uiObj in this.objectMap.Values)
                uiObj.Dispose();
        }
        #endregion

        private Form theLayoutForm;

        #region IUserObject Members

        public void ShowForm(Form parent)
        {
            if (!isInited)
                throw new Exception("Not initialized! Call 'Init' or 'InitAdmin' first");
            // A repeated ShowForm while shown does nothing, so children are not initialized twice;
            // after HideForm the next show initializes them again.
            if (bShown)
            {
                return;
            }
            bShown = true;
            if (theLayoutForm == null)
            {
                // Created once and reused across show and hide cycles.
                theLayoutForm = new Form();
                theLayoutForm.Icon =Properties.Resources.INFRA_LAYOUT;
                theLayoutForm.Text = layoutName;
                theLayoutForm.Size = Size.Empty;
                theLayoutForm.ShowInTaskbar = true;  // make the form to be in taskbar

               // move  the layout form out of visible area
                theLayoutForm.StartPosition = FormStartPosition.Manual;
                // Placed far off screen, disabled and fully transparent, the form serves only as
                // the owner passed to each child's ShowForm and as a taskbar entry titled with the
                // layout name.
                theLayoutForm.Left = 10000;
                theLayoutForm.Top = 10000;
                theLayoutForm.FormBorderStyle = FormBorderStyle.FixedToolWindow;
                theLayoutForm.Enabled = false;
                theLayoutForm.Opacity = 0;
            }
            // show form
            theLayoutForm.Show();
            foreach (KeyValuePair<string, IUserObject> pair in this.objectMap)
            {
                // Children are initialized from the document read in the constructor, not from
                // anything SaveLayoutConfiguration writes later.
                byte[] objectConfig =Convert.FromBase64String(this.configuration.configDictionary[pair.Key]);
                using (MemoryStream objectStream = new MemoryStream(objectConfig))
                {
                    if (isAdminMode)
                        pair.Value.InitAdmin(this, objectStream);
                    else
                    {
                        // When nothing is stored for this user the child gets an empty user stream
                        // alongside its layout config.
                        byte[] userConfiguration = LoadUserConfiguration(pair.Key);
                        using (MemoryStream userStream = new MemoryStream(userConfiguration))
                        {
                            pair.Value.Init(this, objectStream, userStream);
                        }
                    }
                }
            }
            foreach (IUserObject obj in this.objectMap.Values)
            {
                obj.ShowForm(theLayoutForm);
            }
        }

        public void HideForm()
        {
            if (!bShown)
                return;
            bShown = false;

            // Admin mode keeps no per-user state, so children are only hidden.
            if (this.isAdminMode)
            {
                foreach (IUserObject obj in objectMap.Values)
                    obj.HideForm();
            }
            else
            {
                foreach (KeyValuePair<string, IUserObject> pair in this.objectMap)
                {
                    using (MemoryStream stream = new MemoryStream())
                    {
                        // The child's user config is captured and stored before the child is
                        // hidden.
                        pair.Value.SaveUserConfiguration(stream);
                        SaveUserConfiguration(pair.Key, stream.ToArray());
                        pair.Value.HideForm();
                    }
                }
            }
            theLayoutForm.Hide();
        }
        #endregion
        #region SetUserConfig

        private byte[] LoadUserConfiguration(string objectLocalName)
        {
            BlobIterator cd = null;
            _guiManager.ExecuteMethod(guiManager => guiManager.LoadUserConfig(this.userName, this.roleName,
                this.myName, objectLocalName, out cd), Utils.Log);
            // A missing blob becomes an empty array, so a user who never saved gets an empty
            // stream rather than null.
            return cd==null?new byte[0]: BlobIteratorClient.ToBytes(cd);
        }

        private void SaveUserConfiguration(string objectLocalName, byte[] config)
        {
            // Null or empty configs are not sent, so a child that writes nothing causes no remote
            // call.
            if (config != null && config.Length > 0)
            {
                // The bytes are wrapped as a UTF-8 text/xml blob in the manager's config
                // container.
                BlobIteratorImpl cd = new BlobIteratorImpl(this.manager.ConfigContainer, config, "text/xml", "utf-8");
                _guiManager.ExecuteMethod(guiManager => guiManager.SaveUserConfig(this.userName, this.roleName,
                    this.myName, objectLocalName, cd), Utils.Log);
            }
        }

        #endregion

        #region ILayout Members


        public string CurrentUser
        {
            get 
            {
                // Null in admin mode, where no user is bound to the layout.
                return isAdminMode ? null : userName;
            }
        }
        #endregion
    }

    [UiObjectFactory(ObjectTypeName="LAYOUT")]
    public class LayoutUIFactory : IUserObjectFactory
    {

        public IUserObject CreateUserObject(IManager mgr, Stream stream, string uid)
        {
            // Each call builds a new layout for a LAYOUT-type object; the stream must hold the
            // layout document, since the constructor deserializes it at once.
            return new LayoutUI(mgr, stream, uid);
        }
    }
}
