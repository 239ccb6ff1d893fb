/*
 * Runs the main console window: it connects through a dialog, then keeps two trees in step with
 * server events, a system tree of domain, host and object nodes and a roles tree with one domain
 * root holding role and user-object nodes. Event callbacks from the manager are marshalled onto
 * the UI thread. Stale host events are dropped, and each remaining host or object event is turned
 * into node adds, removes, icon changes or calls to host-state objects that get the form itself.
 * The host-name sets sit under m_lockHosts, system-tree edits under _lockHostsTree, per-host event
 * times under m_lockTimeStamp, and role-tree edits under rolesDomainNode. Menu actions call the
 * manager or the local host agent; some update the tree at once, while others leave it to later
 * events.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using omg.org.CosNaming;
using omg.org.CosNaming.NamingContext_package;
using garvito.ngp.Common;
using garvito.ngp.Application;
using garvito.ru.InfraServer;
using garvito.ru.InfraServer.DictionaryBase_package;
using ConfiguratorInterface;
using GuiClient;
using CommonNotification;
using System.Collections.Generic;
using Iesi.Collections;
using Iesi.Collections.Generic;
using ManagementConsole.Properties;

namespace ManagementConsole
{
    /// <summary>
    /// The form passes itself to the host-state objects in OnDomainEvents, so the public node
    /// methods below (create, find, show started, stopped or alien, add to domain, remove, reset)
    /// are what those objects can reach to change the system tree.
    /// </summary>
    public class MainForm : Form, INodesManager
    {
        /// <summary>
        /// Kind of item an SItemStatus event names, as decided by ResolveEventProvider.
        /// OnSystemEvents acts only on system objects, and OnGuiEvents acts only on user objects
        /// and roles; unknown items are dropped by both.
        /// </summary>
        enum EventProviderType
        {
           E_EVENT_UNKNOWN_OBJECT = 0,
           E_EVENT_SYSTEM_OBJECT  = 1,
           E_EVENT_USER_OBJECT    = 2,
           E_EVENT_ROLE           = 3
        }
        /// <summary>
        /// Set in the constructor, whose loop ends only once a ManagerImpl exists (Cancel ends the
        /// process instead), so every later handler can use it without a null check.
        /// </summary>
        private GuiClient.ManagerImpl manager = null;
        /// <summary>
        /// Control shown in the system tab's right panel for the selected object;
        /// treeView_BeforSelect disposes it before the next selection builds a new one.
        /// </summary>
        private System.Windows.Forms.Control configurator = null;
        /// <summary>
        /// Roles-tab counterpart of configurator, holding either an object configurator or a
        /// RoleControl; treeUsers_BeforSelect disposes it on each selection change.
        /// </summary>
        private System.Windows.Forms.Control user_configurator = null;

        #region CreateMenu
        /// <summary>
        /// Single root of the roles tree, replaced by UpdateRoles whenever the domain name changes.
        /// Role-tree edits lock on it, and new roles and user objects are attached beneath it.
        /// </summary>
        private System.Windows.Forms.TreeNode rolesDomainNode = null;
        /// <summary>
        /// Host chosen in the connection dialog. IsLocalHost compares event host names with it
        /// exactly, and GetDomainHost and AddHost resolve this host's agent to act on the domain.
        /// </summary>
        private string m_hostName;
        /// <summary>
        /// Backing field of DomainName; null until InitDomain first runs, so the first assignment
        /// always counts as a change and builds the roles tree.
        /// </summary>
        private string m_domainName;
        /// <summary>
        /// Guards lookups and edits of the system tree made by host-status handling, object-status
        /// handling, menu enabling and object creation.
        /// </summary>
        private object _lockHostsTree = new object();
        /// <summary>
        /// One menu shared by every named domain node. InitDomain builds it before any domain node
        /// is created, so CreateDomainNode can attach it.
        /// </summary>
        private ContextMenuStrip m_domainMenu;
        /// <summary>
        /// Kept as a field because domainItem_Opening rebuilds its drop-down every time the domain
        /// menu opens.
        /// </summary>
        private ToolStripMenuItem m_addHostMenuItem;

        /// <summary>
        /// Builds the menu for named domain nodes: an "Add host" item whose children are filled at
        /// opening time, and a "Propagate domain info" action. The image list comes from
        /// manager.Thumbnails, so the manager must exist before this runs.
        /// </summary>
        private ContextMenuStrip CreateDomainContextMenu()
        {
            ContextMenuStrip domainContextMenu = new ContextMenuStrip(this.components);
            domainContextMenu.ImageList = manager.Thumbnails;
            domainContextMenu.Opening += new CancelEventHandler(domainItem_Opening);

            // add host menu item
            m_addHostMenuItem = new ToolStripMenuItem();
            m_addHostMenuItem.Text = "Add host";
            m_addHostMenuItem.Name = "AddHostItem";
            domainContextMenu.Items.Add(m_addHostMenuItem);
            // A "-" entry becomes a separator in a ToolStrip item collection.
            domainContextMenu.Items.Add("-");

            // add item menu item
            ToolStripMenuItem propagateDomainInfoMenuItem = new ToolStripMenuItem();
            propagateDomainInfoMenuItem.Text = "Propagate domain info";
            propagateDomainInfoMenuItem.Name = "PropagateDomainInfo";
            propagateDomainInfoMenuItem.Click += new EventHandler(this.propagateDomainInfoItem_Click);
            domainContextMenu.Items.Add(propagateDomainInfoMenuItem);

            return domainContextMenu;
        }

        /// <summary>
        /// Builds one menu per host node. The Create Object item must stay at index 0:
        /// hostContextMenu_Opening and removeHostItem_Click read the host name from Items[0].Name,
        /// and serviceItem_Click reads the Name and the "host" Tag from this item two levels above
        /// a clicked service.
        /// </summary>
        private ContextMenuStrip CreateHostContextMenu(string hostName)
        {
            ContextMenuStrip hostContextMenu = new ContextMenuStrip(this.components);
            hostContextMenu.ImageList = manager.Thumbnails;
            // add hosts' dynamic context menu
            hostContextMenu.Opening += new CancelEventHandler(hostContextMenu_Opening);

            // create object menu item
            ToolStripMenuItem createObjectMenuItem = new ToolStripMenuItem();
            createObjectMenuItem.Text = "Create Object";
            createObjectMenuItem.Name = hostName;
            createObjectMenuItem.Tag = "host";
            // A placeholder child gives the item a drop-down, so that DropDownOpening can fire;
            // UpdateContextMenu then replaces it with real package entries.
            createObjectMenuItem.DropDownItems.Add("-");
            hostContextMenu.Items.Add(createObjectMenuItem);

            hostContextMenu.Items.Add("-");

            // remove host menu item
            ToolStripMenuItem removeHostMenuItem = new ToolStripMenuItem();
            removeHostMenuItem.Text = "Remove";
            removeHostMenuItem.Name = "RemoveHost";
            removeHostMenuItem.Image = (Image)Properties.Resources.DELETE;
            removeHostMenuItem.Click += new EventHandler(this.removeHostItem_Click);
            hostContextMenu.Items.Add(removeHostMenuItem);

            // Packages are fetched each time the submenu opens, so the list follows whatever the
            // host offers at that moment.
            createObjectMenuItem.DropDownOpening += new EventHandler(createObjectItem_DropDownOpening);

            return hostContextMenu;
        }

        /// <summary>
        /// The sender is the Create Object item, whose Name holds the host name. Its submenu is
        /// rebuilt from that host's packages.
        /// </summary>
        private void createObjectItem_DropDownOpening(object sender, EventArgs e)
        {
            ToolStripMenuItem menu = (ToolStripMenuItem)sender;
            UpdateContextMenu(menu, manager.GetPackagesForHost(menu.Name));
        }

        /// <summary>
        /// Builds one menu per role. The Create Object item carries the role name and the Tag
        /// "role", which serviceItem_Click uses to build a "roles/..." name. The Delete item calls
        /// DeleteRole, which acts on the roles tree's selected node rather than on this item's
        /// Name.
        /// </summary>
        private ContextMenuStrip CreateRoleContextMenu(string roleName)
        {
            ContextMenuStrip roleContextMenu = new ContextMenuStrip(this.components);
            roleContextMenu.ImageList = manager.Thumbnails;

            // create object menu item
            ToolStripMenuItem createObjectMenuItem = new ToolStripMenuItem();
            createObjectMenuItem.Text = "Create Object";
            createObjectMenuItem.Name = roleName;
            createObjectMenuItem.Tag = "role";
            createObjectMenuItem.DropDownItems.Add("-");
            roleContextMenu.Items.Add(createObjectMenuItem);
            // Filled once now and again on every opening, so user packages are listed even before
            // the submenu has been opened.
            UpdateContextMenu( createObjectMenuItem, manager.GetUserPackages() );

            // create object menu item
            createObjectMenuItem.DropDownOpening += new EventHandler(createObjectItem2_DropDownOpening);

            // remove user menu item
            ToolStripMenuItem removeUserMenuItem = new ToolStripMenuItem();
            removeUserMenuItem.Text = "&Delete";
            removeUserMenuItem.Name = roleName;
            removeUserMenuItem.Tag = "user";
            removeUserMenuItem.Image = (Image)Properties.Resources.DELETE;
            removeUserMenuItem.Click += new EventHandler( this.DeleteRole );
            roleContextMenu.Items.Add(removeUserMenuItem);

            return roleContextMenu;
        }

        /// <summary>
        /// Every role gets the same user package list, because GetUserPackages takes no role
        /// argument.
        /// </summary>
        private void createObjectItem2_DropDownOpening(object sender, EventArgs e)
        {
            ToolStripMenuItem menu = (ToolStripMenuItem)sender;
            UpdateContextMenu(menu, manager.GetUserPackages());
        }

        /// <summary>
        /// Rebuilds a two-level submenu: one item per package and, under it, one item per service.
        /// Each service item's Tag holds its ServiceInfo for serviceItem_Click. Images are looked
        /// up in the thumbnails by the package or service sId. For example, two packages with three
        /// and zero services give two package items, the second with no submenu. An empty package
        /// array puts the separator back so that the item still opens as a drop-down.
        /// </summary>
        private void UpdateContextMenu(ToolStripMenuItem contextMenu, PackageInfo[] packages)
        {
            contextMenu.DropDownItems.Clear();
            // рисуем дерево хоста
            foreach(PackageInfo package in packages) {
                ToolStripMenuItem packageMenuItem = new ToolStripMenuItem();
                packageMenuItem.Text = package.sFriendlyName;
                // When the sId is not a key in the image list, the lookup gives no image and the
                // item shows text only.
                packageMenuItem.Image = manager.Thumbnails.Images[package.sId];
                foreach(ServiceInfo service in package.theServices) {
                    ToolStripMenuItem serviceMenuItem = new ToolStripMenuItem();
                    serviceMenuItem.Tag = service;
                    serviceMenuItem.Text = service.sHumanReadableName;
                    packageMenuItem.DropDownItems.Add(serviceMenuItem);
                    serviceMenuItem.Image = manager.Thumbnails.Images[service.sId];
                    serviceMenuItem.Click += new EventHandler(this.serviceItem_Click);
                }
                contextMenu.DropDownItems.Add(packageMenuItem);
            }
            if(contextMenu.DropDownItems.Count == 0) {
                contextMenu.DropDownItems.Add("-");
            }
        }
        #endregion /* CreateMenu */

        #region MainForm
        /// <summary>
        /// Builds the controls, then loops on the connection dialog until a manager connects. Only
        /// after that are the image lists, the title and the Load handler set up, because each of
        /// them needs the manager.
        /// </summary>
        public MainForm(ClientEnvironment env)
        {
            InitializeComponent();

            // GetDomain re-invokes itself through this delegate when it is called off the UI
            // thread, so the delegate must exist before any event can arrive.
            m_getDomainDelegate = new GetDomainDelegate(this.GetDomain);
            m_addHostNodeToDomainDelegate = new AddHostNodeToDomainDelegate(this.AddHostNodeToDomain);

            this.Icon = Properties.Resources.services;

            // определяем хост со сервером
            ConnectionDialog connectDialog = new ConnectionDialog();
            // OK with a failed connection, or any result other than OK or Cancel, leaves manager
            // null and shows the dialog again; Cancel ends the process with exit code 0.
            do
            {
                DialogResult connectResult = connectDialog.ShowDialog();
                if (connectResult == DialogResult.OK)
                {
                    m_hostName = connectDialog.Host;
                    // подключаемся к корба серверу
                    try
                    {
                        // The form passes itself to the manager along with the host and port
                        // chosen in the dialog.
                        manager = new ManagerImpl( this, connectDialog.Host, connectDialog.Port, env );
                    }
                    catch( Exception ex )
                    {
                        Utils.Log( ex );
                        MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        // Reset to null so the loop condition asks for another connection attempt.
                        manager = null;
                    }
                }
                else
                    if( connectResult == DialogResult.Cancel )
                        System.Environment.Exit(0);

            } while( manager == null );

            // set-up images in trees
            theTreeView.ImageList = manager.Thumbnails;
            // Both trees draw icons from the manager's thumbnails, so the image keys set on nodes
            // ("HOST", "DOMAIN", "USER", type keys) must exist there.
            treeRoles.ImageList = manager.Thumbnails;
            // The connected host is appended to the window title, e.g. "Management Console [h1]".
            Text += " [" + connectDialog.Host + "]";
            // Domain setup and the event subscription wait for Load, so they run only once the
            // window is being shown.
            Load += new EventHandler(MainForm_Load);
        }

        /// <summary>
        /// Builds the domain menu and the roles root first, then subscribes to events, so handlers
        /// that need m_domainMenu and rolesDomainNode find them in place.
        /// </summary>
        void MainForm_Load(object sender, EventArgs e)
        {
            InitDomain();
            manager.InitInfraEventConsumer(OnDomainEvents, OnSystemEvents, OnGuiEvents);

            toolStripStatusLabel.Text = "Initialization complete";
        }

        /// <summary>
        /// Creates the domain menu before the name is set, because domain nodes made afterwards
        /// attach it. On Reset this replaces the old menu object, whose nodes have just been
        /// cleared.
        /// </summary>
        private void InitDomain()
        { 
            m_domainMenu = CreateDomainContextMenu();
            // Goes through the DomainName setter, so the roles tree is rebuilt only when the name
            // returned differs from the cached one.
            DomainName = manager.GetDomain();
        }

        /// <summary>
        /// Replaces the whole roles tree with a fresh domain root. Any role or user-object nodes
        /// are discarded and come back only through later events or CreateRole.
        /// </summary>
        private void UpdateRoles(string domainName)
        {
            // Create users by roles
            rolesDomainNode = CreateDomainNode(domainName);
            // Overrides the domain menu that CreateDomainNode attached; the roles root offers only
            // "Create Role".
            rolesDomainNode.ContextMenuStrip = roleDomainContextMenu;
            treeRoles.Nodes.Clear();
            treeRoles.Nodes.Add(rolesDomainNode);
            treeRoles.HideSelection = false;
            rolesDomainNode.Expand();
        }

        /// <summary>
        /// Setting a different value rebuilds the roles tree before the new name is stored. For
        /// example, changing from "D1" to "D2" calls UpdateRoles("D2"), while setting "D2" again
        /// does nothing.
        /// </summary>
        private string DomainName
        {
            set
            {
                if (m_domainName != value)
                    UpdateRoles(value);
                m_domainName = value;
            }
            get
            {
                return m_domainName;
            }
        }

        /// <summary>
        /// Exact, case-sensitive comparison, so "H1" and "h1" count as different hosts.
        /// </summary>
        private bool IsLocalHost(string hostName)
        {
            return hostName == m_hostName;
        }

        /// <summary>
        /// Asks the manager for the current domain on every call and refreshes the cached name,
        /// which can rebuild the roles tree as a side effect. It then compares the event's domain
        /// with the fresh name.
        /// </summary>
        private bool IsSameDomain(string domainName)
        {
            string currentDomainName = manager.GetDomain();

            if ( DomainName != currentDomainName )
                DomainName = currentDomainName;

            return domainName == DomainName;
        }

        private delegate TreeNode GetDomainDelegate(string domainName);
        private delegate void AddHostNodeToDomainDelegate(string domainName, TreeNode hostNode);

        private GetDomainDelegate m_getDomainDelegate;
        private AddHostNodeToDomainDelegate m_addHostNodeToDomainDelegate;

        /// <summary>
        /// Clears the system tree and both host sets, then reloads the domain name from the manager
        /// through InitDomain. Host nodes return only as later host events arrive.
        /// </summary>
        public void Reset(string domainName)
        {
            theTreeView.Nodes.Clear();
            // Without clearing these, old names would remain in the "Add host" menu and in the
            // homeless-host checks.
            m_homelessHosts.Clear();
            m_domainHosts.Clear();

            InitDomain();
        }

        /// <summary>
        /// Resolves the host's agent through the naming context and fills the node's tooltip with
        /// platform details. A node is given an OS-specific icon only while it shows the generic
        /// "HOST" icon, so dead and alien icons are left alone. Any failure along the way, such as
        /// an unresolvable name or an unreachable agent, sets the tooltip to "offline".
        /// </summary>
        private void UpdateSystemInfo(TreeNode hostNode)
        {
            try
            {
                HostAgent hostAgent = (HostAgent)manager.NamingContext.resolve_str("hosts/" + hostNode.Name + "/HostAgent/HostAgent");
                PlatformInfo platformInfo = hostAgent.GetPlatformInfo();
                hostNode.ToolTipText = platformInfo.OsMachine + " running NGP " + platformInfo.NgpVersion + " under " + platformInfo.OsSysName + " ("+ platformInfo.OsRelease +" "+ platformInfo.OsVersion +")";

                // Select icon depending on OS
                if (hostNode.ImageKey == "HOST")
                {
                    // Lowercasing makes the match case-insensitive: "Linux" becomes "linux" and
                    // maps to HOST_LINUX, while an unlisted OS name keeps the generic HOST icon.
                    switch (platformInfo.OsSysName.ToLower())
                    {
                        case "win32":
                            hostNode.ImageKey = hostNode.SelectedImageKey = "HOST_WIN32";
                            break;
                        case "linux":
                            hostNode.ImageKey = hostNode.SelectedImageKey = "HOST_LINUX";
                            break;
                    }
                }
            }
            catch
            {
                // Every exception is caught, so building or starting a host node never fails
                // because platform info is unavailable.
                hostNode.ToolTipText = "offline";
            }
        }

        /// <summary>
        /// New host nodes start as stopped. Name is set to the host name so Find can locate the
        /// node, and the bool Tag false is what IsHostStarted and treeView_AfterSelect read; every
        /// host node must carry a bool Tag.
        /// </summary>
        public TreeNode CreateHostNode(string hostName)
        { // create Host node - host object (non solid)
            TreeNode hostNode = new TreeNode(hostName);
            hostNode.Name = hostName;
            hostNode.ImageKey = "HOST_DEAD";
            hostNode.SelectedImageKey = "HOST_DEAD";
            hostNode.Tag = false;
            hostNode.ContextMenuStrip = CreateHostContextMenu(hostName);  // host context menu
            UpdateSystemInfo(hostNode);
            return hostNode;
        }

        /// <summary>
        /// Removes the host's name from the set that matches its domain node (an empty domain text
        /// means homeless), then detaches the node. The node must have a parent domain node.
        /// </summary>
        public void RemoveHostNode(TreeNode hostNode)
        {
            string hostName = hostNode.Text;
            TreeNode domainNode = hostNode.Parent;
            lock (m_lockHosts)
            {
                if (IsHomelessDomain(domainNode.Text))
                    m_homelessHosts.Remove(hostName);
                else
                {
                    m_domainHosts.Remove(hostName);
                    // When the local host leaves a named domain, every host under that domain node
                    // is cleared along with it.
                    if (hostName == m_hostName)
                        domainNode.Nodes.Clear();
                }
            }
            // The host sits under its domain node, so it is removed from there.
            hostNode.Remove();
            // Domain nodes with no hosts left are dropped. For example, a domain holding local
            // host A and host B loses both when A is removed, and the domain node goes with them.
            if (domainNode.Nodes.Count == 0)
                theTreeView.Nodes.Remove(domainNode);
        }

        /// <summary>
        /// Sets the icon to HOST before refreshing system info; UpdateSystemInfo picks an OS icon
        /// only when ImageKey is HOST, so this order matters. Tag true enables Create Object and
        /// the host view panel.
        /// </summary>
        public void ShowStartedHostNode(TreeNode hostNode)
        {
                hostNode.ImageKey = "HOST";
                hostNode.SelectedImageKey = "HOST";
                hostNode.Tag = true;
                UpdateSystemInfo(hostNode);
        }

        /// <summary>
        /// Clears the object nodes. UpdateSystemObject ignores events for hosts that are not
        /// started, so the list stays empty until the host is marked started again.
        /// </summary>
        public void ShowStoppedHostNode(TreeNode hostNode)
        {
                hostNode.ImageKey = "HOST_DEAD";
                hostNode.SelectedImageKey = "HOST_DEAD";
                hostNode.Tag = false;
                hostNode.Nodes.Clear();
     }

        /// <summary>
        /// Marks a host of another domain: no platform lookup, a fixed tooltip, no children and Tag
        /// false, so it is treated as not started.
        /// </summary>
        public void ShowAlienHostNode(TreeNode hostNode)
        {
            hostNode.ImageKey = "HOST_ALIEN";
            hostNode.SelectedImageKey = "HOST_ALIEN";
            hostNode.Tag = false;
            hostNode.ToolTipText = "Not available";
            hostNode.Nodes.Clear();
        }
 
        /// <summary>
        /// Searches only the direct children of each top-level domain node, matched by Name. It
        /// returns the first match in tree order, or null. Callers hold _lockHostsTree while using
        /// the result.
        /// </summary>
        public TreeNode FindHostNode(string hostName)
        {
            TreeNode hostNode = null;
            TreeNode[] find_node_res = null;
            foreach(TreeNode domainNode in theTreeView.Nodes)
            {
                find_node_res = domainNode.Nodes.Find(hostName, false);
                if (find_node_res.Length > 0)
                {
                    hostNode = find_node_res[0];
                    break;
                }
            }
            return hostNode;
        }

        /// <summary>
        /// Returns the parent node's text, or "" for a detached node. The homeless domain node also
        /// has empty text, so both cases give "".
        /// </summary>
        public string GetDomainNameByHostNode(TreeNode hostNode)
        {
            string res = "";

            TreeNode domainTN = hostNode.Parent;
            if (domainTN != null)
            {
                res = domainTN.Text;
            }

            return res;
        }

        /// <summary>
        /// Finds or creates the domain node, marshalling to the UI thread when needed, adds the
        /// host node under it and records the name in the matching host set. When the local host
        /// joins the homeless node, earlier homeless hosts are cleared first. For example, with h2
        /// and h3 listed as homeless, the local host h1 arriving there leaves only h1 shown and the
        /// set {h1}.
        /// </summary>
        public void AddHostNodeToDomain(string domainName, TreeNode hostNode)
        {
            TreeNode domainNode = GetDomain(domainName);
            if (IsHomelessDomain(domainName))
                if (hostNode.Text == m_hostName)
                    domainNode.Nodes.Clear();

            domainNode.Nodes.Add(hostNode);
            domainNode.Expand();

            // The sets are updated under their own lock, separate from the tree lock GetDomain
            // takes, because the menus and IsHomelessHost read them too.
            lock (m_lockHosts)
            {
                if (IsHomelessDomain(domainName))
                {
                    if (hostNode.Text == m_hostName)
                        m_homelessHosts.Clear();
                    m_homelessHosts.Add(hostNode.Text);
                }
                else
                    m_domainHosts.Add(hostNode.Text);
            }
        }
        #endregion /* MainForm */

        #region HandleEvents
        /// <summary>
        /// Logs each host event with its state, domain, host and raw timestamp before it is
        /// filtered.
        /// </summary>
        private void TraceHostStatus(HostStatus status)
        {
            Utils.Log("Event {0} received from {1}/{2} time: {3}", status.State, status.DomainName, status.HostName, status.Timestamp);
        }

        /// <summary>
        /// Guards m_hostEventTimeStamp across concurrent calls to IsActualEvent.
        /// </summary>
        private object m_lockTimeStamp = new object();
        /// <summary>
        /// Newest accepted event time per host name; IsActualEvent compares incoming events against
        /// it.
        /// </summary>
        private Dictionary<string, DateTime> m_hostEventTimeStamp = new Dictionary<string, DateTime>();

        /// <summary>
        /// When called off the UI thread, re-enters itself through a synchronous Invoke, so the
        /// calling thread waits until the tree is updated. Only SItemStatus entries are handled:
        /// user objects go to UpdateUserObject and roles to UpdateRole. An exception from one entry
        /// is logged and the loop moves on to the next.
        /// </summary>
        private void OnGuiEvents(object sender, object[] events)
        {  // Свойства объекта изменены
            if (theTreeView.InvokeRequired)
            {
                theTreeView.Invoke(new ReceiveDelegate(OnGuiEvents), new object[] { sender, events });
                return;
            }

            // Ok we got new data
            foreach (object o in events)
            {
                if (o is SItemStatus)
                {
                    SItemStatus st = (SItemStatus)o;
                    string uid = st.ItemName;
                    Utils.Log("Event: object {0} is {1} ({2})", uid, st.Status.ToString(), st.Timestamp);
                    try
                    {
                        switch (ResolveEventProvider(st.ItemName))
                        {
                            case EventProviderType.E_EVENT_USER_OBJECT:
                                UpdateUserObject(st, uid);
                                break;
                            case EventProviderType.E_EVENT_ROLE:
                                UpdateRole(st);
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        Utils.Log(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Handles only HostStatus entries after the same UI-thread marshalling. Events older than
        /// the last accepted one for that host are skipped. Each remaining event is handed to a
        /// fresh state object chosen by the host's relation to this console.
        /// </summary>
        private void OnDomainEvents(object sender, object[] events)
        {  // object added to usage unit
            if (theTreeView.InvokeRequired)
            {
                theTreeView.Invoke(new ReceiveDelegate(OnDomainEvents), new object[] { sender, events });
                return;
            }

            // Ok we got new data
            foreach (object o in events)
            {
                if (o is HostStatus)
                {
                    HostStatus st = (HostStatus)o;
                    TraceHostStatus(st);
                    string domainName = st.DomainName;
                    string hostName = st.HostName;
                    EHostState hEvent = st.State;
                    // Timestamps arrive as POSIX strings and are parsed before the per-host
                    // freshness check.
                    if (!IsActualEvent(hostName, Utils.ParsePosixTime(st.Timestamp)))
                        continue;
                    // The tree lock is held while a state object works. GetDomain takes the same
                    // lock again on this thread, which a C# lock allows, so there is no deadlock.
                    lock (_lockHostsTree)
                    {
                        // The order of tests sets the priority: the local host is matched first
                        // whatever domain it reports, then hosts in our domain, then hosts of a
                        // named other domain, and last hosts with an empty domain name. For
                        // example, h3 reporting domain "" goes to FreeHostState.
                        if (IsLocalHost(hostName))
                        {
                            LocalHostState hostState = new LocalHostState(this);
                            hostState.Update(domainName, hostName, hEvent);
                        }
                        else if (IsSameDomain(domainName))
                        {
                            DomainParticipantState hostState = new DomainParticipantState(this);
                            hostState.Update(domainName, hostName, hEvent);
                        }
                        else if (domainName != "")
                        {
                            AlienHostState hostState = new AlienHostState(this);
                            hostState.Update(domainName, hostName, hEvent);
                        }
                        else
                        {
                            FreeHostState hostState = new FreeHostState(this);
                            hostState.Update(hostName, hEvent);
                        }
                    }
                } // if( o is HostStatus )
            } // foreach( object o in events )
        }

        /// <summary>
        /// Handles only SItemStatus entries that name system objects, that is objects placed under
        /// hosts, and passes them to UpdateSystemObject. An exception from one entry is logged and
        /// the rest still run.
        /// </summary>
        private void OnSystemEvents(object sender, object[] events)
        {  // Служебный объект был запущен/остановлен
            if (theTreeView.InvokeRequired)
            {
                theTreeView.Invoke(new ReceiveDelegate(OnSystemEvents), new object[] { sender, events });
                return;
            }

            // Ok we got new data
            foreach( object o in events )
            {
                if (o is SItemStatus)
                {
                    SItemStatus st = (SItemStatus)o;
                    string uid = st.ItemName;
                    Utils.Log("Event: object {0} is {1} ({2})", uid, st.Status.ToString(), st.Timestamp);
                    try
                    {
                        if (EventProviderType.E_EVENT_SYSTEM_OBJECT == ResolveEventProvider(st.ItemName)) {
                            UpdateSystemObject(st, uid);
                        }
                    }
                    catch (Exception ex)
                    {
                        Utils.Log( ex );
                    }
                }
            }
        }

        // Create UI menu to add hosts to domain
        private void AddHostByName()
        {
            HostNameDialog dlg = new HostNameDialog();
            if( dlg.ShowDialog() == DialogResult.Cancel )
                return;

            AddHost(dlg.HostName);
        }

        private void addHostByNameItem_Click(object sender, EventArgs e)
        {
            this.AddHostByName();
        }

        /// <summary>
        /// Rebuilds the "Add host" submenu each time: a "By name..." entry, a separator, then one
        /// entry per homeless host. The sorted set lists them in name order. The list is read under
        /// m_lockHosts because host events can change it.
        /// </summary>
        private void domainItem_Opening(object sender, CancelEventArgs e)
        {
            ToolStripMenuItem hostByNameMenuItem = new ToolStripMenuItem();
            hostByNameMenuItem.Text = "By name...";
            hostByNameMenuItem.Name = "ByName";
            hostByNameMenuItem.Click += new EventHandler(this.addHostByNameItem_Click);

            m_addHostMenuItem.DropDownItems.Clear();
            m_addHostMenuItem.DropDownItems.Add(hostByNameMenuItem);
            m_addHostMenuItem.DropDownItems.Add("-");

            lock (m_lockHosts)
            {
                foreach (string hostName in m_homelessHosts)
                {
                    ToolStripMenuItem addHostByNameMenuItem = new ToolStripMenuItem();
                    addHostByNameMenuItem.Text = hostName;
                    addHostByNameMenuItem.Name = hostName;
                    addHostByNameMenuItem.Click += new EventHandler(this.addHostItem_Click);
                    m_addHostMenuItem.DropDownItems.Add(addHostByNameMenuItem);
                }
            }

            // Setting Cancel to false lets the domain menu open in every case.
            e.Cancel = false;
        }
        #endregion /* HandleEvents */

        #region Nodes
        /// <summary>
        /// Recursive search of the whole system tree by node Name (the object uid), across every
        /// domain and host.
        /// </summary>
        private TreeNode[] FindObjects(string objName)
        {
            return theTreeView.Nodes.Find(objName, true);
        }

        /// <summary>
        /// Detaching is enough; the caller picks which of the found nodes to drop.
        /// </summary>
        private void RemoveObject(TreeNode node)
        {
            // The object sits under its host node, so it is removed from there.
            node.Remove();
        }

        /// <summary>
        /// Hosts that belong to no domain; they are listed under the unnamed domain node. The set
        /// feeds the "Add host" menu and IsHomelessHost, which suppresses host menus and object
        /// updates for them.
        /// </summary>
        private Iesi.Collections.Generic.SortedSet<string> m_homelessHosts = new Iesi.Collections.Generic.SortedSet<string>();
        /// <summary>
        /// Names of hosts placed under a named domain node; RemoveHostNode and AddHostNodeToDomain
        /// keep it current.
        /// </summary>
        private Iesi.Collections.Generic.SortedSet<string> m_domainHosts = new Iesi.Collections.Generic.SortedSet<string>();
        /// <summary>
        /// Guards both host-name sets, which are read from menu handlers and written while host
        /// events are handled.
        /// </summary>
        private object m_lockHosts = new object();

        // objects
        private System.Windows.Forms.TreeNode CreateObjectNode(IObjectInfo obj)
        {
            // The friendly name is shown, while Name holds the uid so Find can match events and
            // actions. The IObjectInfo in the Tag marks the node as an object for selection,
            // deletion and the Start/Stop menu.
            TreeNode objNode = new TreeNode(obj.name);
            objNode.Name = obj.uid;
            objNode.Tag = obj;
            objNode.ImageKey = objNode.SelectedImageKey = manager.GetImageKey(obj.type);
            objNode.ContextMenuStrip = objectContextMenu;

            return objNode;
        }

        /// <summary>
        /// Builds object info from a bare uid, taking the friendly name from the manager and the
        /// type from the uid. Event handlers use it for objects they have not shown yet.
        /// </summary>
        private TreeNode CreateObjectNode(string uid)
        {
            ObjectInfo obj = new ObjectInfo( manager.GetFriendlyName( uid , false ), uid, CorbaHelpers.GetObjectTypeFromUID(uid),  null, null );
            return CreateObjectNode(obj);
        }

        /// <summary>
        /// Same as the uid form for system objects, but the node gets the user-object menu.
        /// </summary>
        private System.Windows.Forms.TreeNode CreateUserObjectNode(string uid)
        {
            ObjectInfo obj = new ObjectInfo(manager.GetFriendlyName(uid, false), uid,
                CorbaHelpers.GetObjectTypeFromUID(uid), null, null);
            return CreateUserObjectNode(obj);
        }

        /// <summary>
        /// Differs from CreateObjectNode only in using usrObjectContextMenu, so user objects offer
        /// Delete and Disabled rather than Start and Stop.
        /// </summary>
        private TreeNode CreateUserObjectNode(IObjectInfo obj)
        {
            TreeNode objNode = new TreeNode(obj.name);
            objNode.Name = obj.uid;
            objNode.Tag = obj;
            objNode.ImageKey = objNode.SelectedImageKey = manager.GetImageKey(obj.type);
            objNode.ContextMenuStrip = usrObjectContextMenu;
            return objNode;
        }

        /// <summary>
        /// The "role" string Tag is what DeleteRole, treeUsers_AfterSelect and treeUsers_KeyDown
        /// test for. Each role gets its own menu carrying its name.
        /// </summary>
        private TreeNode CreateRoleNode(string roleName)
        {
            TreeNode roleNode = new TreeNode(roleName);
            roleNode.Name = roleName;
            roleNode.Tag = "role";
            roleNode.ImageKey = roleNode.SelectedImageKey = "USER";
            roleNode.ContextMenuStrip = CreateRoleContextMenu(roleName);
            return roleNode;
        }

        /// <summary>
        /// Detaches the node under the role-tree lock, wherever in the tree it sits.
        /// </summary>
        private void RemoveUserObjectNode(TreeNode node)
        {
            lock( rolesDomainNode )
            {
                // The object sits under its role node, so it is removed from there.
                node.Remove();
            }
        }

        /// <summary>
        /// Removes the node only when it is a direct child of the roles root.
        /// </summary>
        private void RemoveRoleNode(TreeNode node)
        {
            lock( rolesDomainNode )
            {
                rolesDomainNode.Nodes.Remove(node);
            }
        }

        /// <summary>
        /// Called from any thread. Off the UI thread it runs itself there through the stored
        /// delegate and returns that result. Otherwise it returns the top-level domain node with
        /// this Name, creating and adding it when there is none, all under the tree lock.
        /// </summary>
        private TreeNode GetDomain(string domainName)
        {
            if (theTreeView.InvokeRequired)
            {
                return (TreeNode)theTreeView.Invoke(m_getDomainDelegate, new object[] { domainName });
            }

            TreeNode domainNode = null;
            TreeNode[] find_domain_res;
            
            lock (_lockHostsTree) 
            {
                // Домен уже есть?
                find_domain_res = theTreeView.Nodes.Find(domainName, false);
                if (find_domain_res.Length > 0)
                    domainNode = find_domain_res[0];
                else 
                {
                    // Такого домена нет - создаем
                    domainNode = CreateDomainNode(domainName);
                    theTreeView.Nodes.Add(domainNode);
                }
            }
            return domainNode;
        }

        /// <summary>
        /// An empty name means the host is in no domain. A null name throws, because Length is read
        /// directly.
        /// </summary>
        private bool IsHomelessDomain(string domainName)
        {
            return domainName.Length == 0;
        }

        /// <summary>
        /// Resolves the host's agent through the manager and asks its domain for its name. A
        /// NotFound from the naming service is logged, and it then ends in an exception just as a
        /// null agent does. Other resolution errors propagate to the caller.
        /// </summary>
        private string GetHostDomainName(string hostName)
        {
            string DomainName = "";
            string HostObjectIOR = "hosts/" + hostName + "/HostAgent/HostAgent";
            HostAgent hostAgent = null;
            try
            {
                hostAgent = (HostAgent)manager.ResolveObject(HostObjectIOR);
            }
            catch (omg.org.CosNaming.NamingContext_package.NotFound)
            {
                Utils.Log("Object ({0}) could not find");
            }
            if (hostAgent != null)
            {
                Utils.Log("Request domain name");
                DomainName = hostAgent.GetDomain().GetName();
                Utils.Log("Received domain name {0}", DomainName);
            }
            else 
                throw new Exception("Could not get host agent");

            return DomainName;
        }

        /// <summary>
        /// Accepts an event when no time is stored for the host or when it is not older than the
        /// stored time, and then records it. For example, with T stored, an event at T-1 is
        /// dropped, while T and T+1 pass and T+1 becomes the new mark.
        /// </summary>
        private bool IsActualEvent(string hostName, DateTime timeStamp)
        {
            lock (m_lockTimeStamp)
            {
                if (m_hostEventTimeStamp.ContainsKey(hostName))
                {
                    if (timeStamp < m_hostEventTimeStamp[hostName])
                        return false;
                }
                m_hostEventTimeStamp[hostName] = timeStamp;
            }
            return true;
        }

        #endregion /* Nodes */

        #region NodeCreator
        /// <summary>
        /// The "domain" Tag makes treeView_AfterSelect show the rename panel. Only named domains
        /// get the domain menu, so the homeless node has no context menu.
        /// </summary>
        private TreeNode CreateDomainNode(string domainName)
        {  // Клонируемый домен
            TreeNode domainNode = new TreeNode(domainName);
            domainNode.Name = domainName;
            domainNode.Tag = "domain";
            domainNode.ImageKey = "DOMAIN";
            domainNode.SelectedImageKey = "DOMAIN";

            if(!IsHomelessDomain(domainName))
                domainNode.ContextMenuStrip = m_domainMenu;
            
            return domainNode; 
        }
        #endregion /* NodeCreator */

        #region CallActions
        /// <summary>
        /// Acts on the selected node's Name, the object uid. Success only means the manager call
        /// returned; icons change when S_Started events arrive. An OperationFailed error adds the
        /// failing instance's name and reason to the message.
        /// </summary>
        private void StartService(bool withDependencies)
        {
            TreeNode tn = theTreeView.SelectedNode;

            try
            {
                toolStripStatusLabel.Text = "Starting " + tn.Name;
                manager.StartObject(tn.Name, withDependencies);
                toolStripStatusLabel.Text = "Successfully started " + tn.Name;
            }
            catch( Exception ex )
            {
                Utils.Log( ex );

                string msg = "";
                if (ex is garvito.ru.InfraServer.ExecutionManager_package.OperationFailed)
                {
                    garvito.ru.InfraServer.ExecutionManager_package.OperationFailed ofex = (ex as garvito.ru.InfraServer.ExecutionManager_package.OperationFailed);
                    // The failing instance comes as a naming-service name and is turned into a
                    // string for the message.
                    msg = "\nOperation failed at " + CorbaHelpers.CosNameToString(ofex.instance) + ": " + ofex.reason;
                }
                MessageBox.Show(this, "Could not start object '" + tn.Text + "'" + msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                toolStripStatusLabel.Text = "Failed to start " + tn.Name;
            }
         }
     
        /// <summary>
        /// Same flow as StartService, but the error message has no details. withDependencies
        /// selects the menu's "with dependants" variant.
        /// </summary>
        private void StopService(bool withDependencies)
        {
            TreeNode tn = theTreeView.SelectedNode;

            try
            {
                toolStripStatusLabel.Text = "Stopping " + tn.Name;
                manager.StopObject(tn.Name, withDependencies);
                toolStripStatusLabel.Text = "Successfully stopped " + tn.Name;
            }
            catch( Exception ex )
            {
                Utils.Log(ex);
                MessageBox.Show(this, "Could not stop object '" + tn.Text + "'", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                toolStripStatusLabel.Text = "Failed to stop " + tn.Name;
            }
        }

        
        private void ConfigureObject(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Resolves the connected host's agent and calls IsActive("") so that an unreachable agent
        /// fails here. Any failure gives null, which callers read as a lost connection.
        /// </summary>
        private HostAgent GetDomainHost()
        {
            HostAgent theHost = null;

            string HostObjectIOR = "hosts/" + m_hostName + "/HostAgent/HostAgent";
            try
            {
                theHost = (HostAgent)manager.ResolveObject(HostObjectIOR);
                theHost.IsActive("");
            }
            catch (Exception)
            {
                // hostAgent is lost
                theHost = null;
            }

            return theHost;
        }

        /// <summary>
        /// Asks the domain, through the local host's agent, to take in another host by sending one
        /// adding ticket. The tree is left alone; the host appears once its host events arrive.
        /// Empty names are only logged.
        /// </summary>
        private void AddHost(string hostName)
        {
            if( hostName.Length == 0 )
            { 
                Utils.Log("Invalid host name: " + hostName);
                return;
            }

            // Резолвим домен. Это делаем через HostAgent отвечающий за данный домен.
            // Найдем его
            HostAgent theHost = this.GetDomainHost();
            // есть связь с сервером?
            if( theHost != null )
            {
                // создаем тикет
                Ticket[] tickets = new Ticket[1];
                // The domain name is read fresh from the local host's agent instead of from the
                // cached DomainName.
                tickets[0].Domain = GetHostDomainName(m_hostName);
                tickets[0].Node = hostName;
                tickets[0].Endpoints = "";
                tickets[0].Type = ETicketType.E_ADDING;
                // Ticket time is the current UTC time in POSIX string form, the same form host
                // events carry.
                tickets[0].Timestamp = Utils.ToPosixString(DateTime.UtcNow);
                try
                {
                    // Добавляем хост в домен
                    theHost.GetDomain().DistributeTickets(tickets);
                }
                catch (garvito.ru.InfraServer.Domain_package.Failed ex)
                {
                    MessageBox.Show(this, "Could not add host, transaction failed: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "Exception occured during distribute ticket: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }

            }
            else
            {
                // We've lost connection to CORBA server
                MessageBox.Show(this, "Could not add host because could not find active host agent in domain", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// The menu item's Text is the homeless host's name, as set in domainItem_Opening.
        /// </summary>
        private void addHostItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            AddHost(item.Text);
        }

        /// <summary>
        /// When the local agent cannot be reached, nothing happens and no message is shown.
        /// </summary>
        private void propagateDomainInfoItem_Click(object sender, EventArgs e)
        {
            HostAgent theHost = this.GetDomainHost();
            if (theHost != null)
            {
                theHost.GetDomain().PropagateDomainInfo();
            }
        }
        #endregion /* CallActions */

        #region OtherEvents
        /// <summary>
        /// Host nodes carry a bool Tag. Any other Tag type makes the unboxing cast throw, and a
        /// null Tag throws as well.
        /// </summary>
        private bool IsHostStarted(TreeNode hostNode)
        {
            return (bool)hostNode.Tag;
        }

        /// <summary>
        /// The menu is suppressed for hosts without a domain. For other hosts, Create Object is
        /// enabled only while the host is started (Tag true). The host is taken from the menu's
        /// Create Object item.
        /// </summary>
        public void hostContextMenu_Opening(object sender, CancelEventArgs e)
        {
            string hostName = ((ContextMenuStrip)sender).Items[0].Name;
            bool IsHomelessContextMenu = IsHomelessHost(hostName);
            e.Cancel = IsHomelessContextMenu;
            if(!IsHomelessContextMenu)
            {
                ContextMenuStrip menuStrip = (ContextMenuStrip)sender;
                // Items[hostName] finds the Create Object item because its Name was set to the
                // host name when the menu was built.
                ToolStripMenuItem createObjectItem = (ToolStripMenuItem)menuStrip.Items[hostName];
                if(createObjectItem == null)
                {
                    Utils.Log("Could not find CreateObjectItem in HostContexMenu");
                    return;
                }
                lock (_lockHostsTree)
                {
                    // The item is enabled only for a started host, as read from the node found
                    // under the tree lock.
                    createObjectItem.Enabled = IsHostStarted(FindHostNode(hostName));
               }
            }
        }
        /// <summary>
        /// Sends a removing ticket for the host through the local agent after a Yes/No
        /// confirmation. The node is not removed here; host events do that later. If the agent
        /// cannot be reached, nothing is sent and no message appears.
        /// </summary>
        private void removeHostItem_Click(object sender, System.EventArgs e)
        {
            // Create confirm dialog
            DialogResult confirmResult = MessageBox.Show(this, "Do you really want to remove the selected host from domain?", "Remove", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
            
            if (confirmResult == DialogResult.No)
                return;

            // The host name comes from item 0 of the menu that owns the clicked item, which is the
            // Create Object item.
            TreeNode hostTN = FindHostNode(((ToolStripMenuItem)sender).Owner.Items[0].Name);
            string hostName = hostTN.Text;
            string DomainName;
            lock (_lockHostsTree)
            {
                // The ticket uses the host's current parent domain node text; for a host under the
                // unnamed domain that is "".
                DomainName = GetDomainNameByHostNode(hostTN);
            }
            try
            {
               // создаем тикет
                Ticket[] tickets = new Ticket[1];


                tickets[0].Domain = DomainName;
                tickets[0].Node = hostName;
                tickets[0].Endpoints = "";
                tickets[0].Type = ETicketType.E_REMOVING;
                tickets[0].Timestamp = Utils.ToPosixString(DateTime.UtcNow);

                HostAgent theHost = this.GetDomainHost();
                if (theHost != null)
                {
                    theHost.GetDomain().DistributeTickets(tickets);
                }
            }
            catch (garvito.ru.InfraServer.Domain_package.Failed ex)
            {
                MessageBox.Show(this, "Could not remove host, transaction failed: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                // Walks the inner exceptions, skipping reflection wrappers, and logs the first
                // real cause. For example, ex wrapping a TargetInvocationException that wraps an
                // IOException logs the IOException message. The outer exception itself is never
                // logged, and if the chain holds only wrappers nothing is logged.
                for (Exception ex1 = ex.InnerException; ex1 != null; ex1 = ex1.InnerException)
                {
                    if (ex1.GetType() != typeof(System.Reflection.TargetInvocationException))
                    {
                        Utils.Log("Exception occured: {0}", ex1.Message);
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// A service item sits two levels below the Create Object item: service item, then package
        /// item, then Create Object. So OwnerItem.OwnerItem gives the host or role name (Name) and
        /// its kind (Tag "host" or "role").
        /// </summary>
        private void serviceItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem toolStripTN = (ToolStripMenuItem)sender;
            // Тут нужен полный IOR
            string parentHost = toolStripTN.OwnerItem.OwnerItem.Name;
            string parentTypeService = (string)toolStripTN.OwnerItem.OwnerItem.Tag;
            ServiceInfo service = (ServiceInfo)toolStripTN.Tag; // sId like "PackageId.ServiceId"

            FriendlyNameFormatter friendlyNameFormatter = new FriendlyNameFormatter();
            friendlyNameFormatter.HostName = manager.HostName;
            friendlyNameFormatter.DomainName = manager.GetDomain();
            friendlyNameFormatter.ObjectParent = parentHost;
            friendlyNameFormatter.ObjectType = service.sId;
            friendlyNameFormatter.AccessPointId = "[can't use]";
            friendlyNameFormatter.ObjectHumanReadableName = service.sHumanReadableName;

            // The dialog is placed at the screen position of the right panel's top-left corner.
            CreateObjectDialog dlg = new CreateObjectDialog(splitContainer.Panel2.PointToScreen(new Point(0, 0)), friendlyNameFormatter);
            dlg.Text = service.sHumanReadableName;
            dlg.FriendlyNameShort = friendlyNameFormatter.GetDefault(true);
            dlg.FriendlyNameLong = friendlyNameFormatter.GetDefault(false);
            if (dlg.ShowDialog(this) != DialogResult.OK)
                return;

            string ior;
            // The new object's name is built from its parent and the entered id. For example, host
            // "h1", sId "Pkg.Svc" and id "2" give "hosts/h1/Pkg.Svc.2", and role "ops" gives
            // "roles/ops/Pkg.Svc.2".
            if (parentTypeService == "host")
                ior = "hosts/" + parentHost + "/" + service.sId + "." + dlg.ID;
            else
                ior = "roles/" + parentHost + "/" + service.sId + "." + dlg.ID;

            // The second argument is null for a new object; the clone action passes the source
            // object's name there. A null result means nothing was created, and the tree is left
            // as it is.
            IObjectInfo obj = manager.CreateNewConfiguration( ior, null, dlg.StartupType, dlg.FriendlyNameShort, dlg.FriendlyNameLong);
            if (obj == null)
                return;

            // The host node is looked up again under the lock, because host events may have
            // removed it while the dialog was open.
            if (parentTypeService == "host")
            {
                lock(_lockHostsTree)
                { 
                    TreeNode hostNode = FindHostNode(parentHost);

                    if (hostNode == null)
                        return;

                    // ищем, нет ли такого объекта уже в хосте
                    TreeNode[] find_node_res = hostNode.Nodes.Find(obj.uid, false);
                    // An S_Added event may already have added this node, so an existing
                    // one is selected instead of adding a duplicate.
                    if (find_node_res.Length == 0)
                    {
                        // его нет - создаем
                        TreeNode objNode = CreateObjectNode(obj);
                        hostNode.Nodes.Add(objNode);
                        theTreeView.SelectedNode = objNode;
                    }
                    else  // или выделяем имеющийся объект
                        theTreeView.SelectedNode = find_node_res[0];
                }
            }
            else  // add user object
            {
                // When the role node is missing, nothing is added here; the object can still
                // appear through a later user-object event.
                lock( rolesDomainNode )
                {
                    TreeNode[] find_node_res = rolesDomainNode.Nodes.Find(parentHost, false);
                    if (find_node_res.Length > 0)
                    {
                        TreeNode[] find_obj_res = find_node_res[0].Nodes.Find(obj.uid, false);
                        if (find_obj_res.Length == 0)
                        {
                            // его нет - создаем
                            TreeNode objNode = CreateUserObjectNode(obj);
                            find_node_res[0].Nodes.Add(objNode);
                            treeRoles.SelectedNode = objNode;
                        }
                        else  // или выделяем имеющийся объект
                            treeRoles.SelectedNode = find_obj_res[0];
                    }
                }
            }
        }
        #endregion /* OtherEvents */

        #region Helpers
        /// <summary>
        /// Objects of a host ("hosts/h/T.i") are system objects, handled by OnSystemEvents. A role
        /// name with an empty ObjectType ("roles/r") is the role itself; objects inside a role
        /// ("roles/r/T.i") are user objects, and both of these go to OnGuiEvents. Anything else is
        /// logged and returned as unknown, which both handlers ignore.
        /// </summary>
        private EventProviderType ResolveEventProvider(string name)
        {
            ObjectName objName = ObjectName.Parse(name);
            ENameType type = objName.NameType;
            switch( type )
            {
                case ENameType.NameTypeObject:
                    return EventProviderType.E_EVENT_SYSTEM_OBJECT;
                case ENameType.NameTypeRole:
                case ENameType.NameTypeUser:
                    if (objName.ObjectType.Length == 0)
                        return EventProviderType.E_EVENT_ROLE;
                    else
                        return EventProviderType.E_EVENT_USER_OBJECT;
                default:
                    Utils.Log("Unknown event type: {0}", name);
                    break;
            }
            return EventProviderType.E_EVENT_UNKNOWN_OBJECT;
        }
        #endregion /* Helpers */

        #region Updaters
        /// <summary>
        /// Reads the homeless set under its lock; used to keep host menus closed and to skip object
        /// events for hosts in no domain.
        /// </summary>
        private bool IsHomelessHost(string hostName)
        {
            lock (m_lockHosts)
            {
                return m_homelessHosts.Contains(hostName);
            }
        }

        /// <summary>
        /// Applies a system-object event to the node under its parent host. Events are ignored when
        /// the host node is missing, homeless or not started. Added and status events create the
        /// node when it is absent, removal detaches it, and status events also update the stored
        /// status and icon and tell the manager.
        /// </summary>
        private void UpdateSystemObject(SItemStatus st, string uid)
        {
            ObjectName objName = ObjectName.Parse(st.ItemName);

            lock (_lockHostsTree)
            {
                TreeNode hostNode = FindHostNode(objName.ObjectParent);
                if (hostNode == null)
                    return;

                // Skipping stopped hosts keeps the list that ShowStoppedHostNode cleared empty
                // until the host starts again.
                if (IsHomelessHost(objName.ObjectParent) || !IsHostStarted(hostNode))
                    return;

                switch (st.Status)
                {
                    case EStatus.S_Added:
                        {
                            // S_Added only adds a missing node, so a repeated event leaves the
                            // tree unchanged.
                            TreeNode[] find_res = hostNode.Nodes.Find(uid, false);
                            if (find_res.Length == 0)
                            {
                                // его нет - создаем
                                TreeNode objNode = CreateObjectNode(uid);
                                hostNode.Nodes.Add(objNode);
                            }
                            break;
                        }

                    case EStatus.S_Removed:
                        {
                            // The search covers the whole tree, not just this host, and the first
                            // node whose Name equals the uid is removed.
                            TreeNode[] foundObj = FindObjects(uid);

                            if (foundObj.Length > 0)
                            {
                                RemoveObject(foundObj[0]);
                            }
                            break;
                        }

                    case EStatus.S_Stopped:
                    case EStatus.S_Started:
                    case EStatus.S_Abended:
                        {
                            // A status change for an object not yet shown creates its node first,
                            // so status events do not depend on a prior S_Added.
                            TreeNode objNode = null;
                            TreeNode[] find_node_res = hostNode.Nodes.Find(uid, false);
                            if (find_node_res.Length == 0)
                            {
                                // его нет - создаем
                                objNode = CreateObjectNode(uid);
                                hostNode.Nodes.Add(objNode);
                            }
                            else
                                objNode = find_node_res[0];

                            // update object status status
                            IObjectInfo info = (objNode.Tag as IObjectInfo);
                            // The status is stored on the IObjectInfo in the Tag, which
                            // objectContextMenu_Opening reads to enable Start or Stop. S_Stopped
                            // and S_Abended both lead to StopService below.
                            info.status = st.Status;
                            // The icon depends on both type and status, so started, stopped and
                            // abended objects look different.
                            objNode.ImageKey = objNode.SelectedImageKey = manager.GetImageKey(info.type, info.status);
                            // Try to start/stop object in manager (if it is created)
                            if (st.Status == EStatus.S_Started)
                                manager.StartService(uid);
                            else
                                manager.StopService(uid);
                            break;
                        }
                }
            }
        }
 
        /// <summary>
        /// Applies user-object events to the roles tree. For an added "roles/admins/Pkg.Svc.1", the
        /// role node "admins" is created if missing and the object node is added under it once. A
        /// removal searches every role by uid. Other statuses change nothing here.
        /// </summary>
        private void UpdateUserObject(SItemStatus st, string uid)
        {
            switch (st.Status)
            {
                case EStatus.S_Added:
                    {
                        ObjectName objName = ObjectName.Parse(st.ItemName);
                        lock( rolesDomainNode )
                        {
                            TreeNode[] find_node_res = rolesDomainNode.Nodes.Find(objName.ObjectParent, false);
                            TreeNode objNode = null;
                            
                            if(find_node_res.Length > 0)
                                objNode = find_node_res[0];
                            
                            if (objNode == null)
                            {
                                // его нет - создаем
                                objNode = CreateRoleNode(objName.ObjectParent);
                                rolesDomainNode.Nodes.Add(objNode);
                            }
                            
                            TreeNode[] res = objNode.Nodes.Find(uid, false);
                            if (res.Length == 0)
                            {
                                TreeNode roleNode = CreateUserObjectNode(uid);
                                objNode.Nodes.Add(roleNode);
                            }
                        }
                        break;
                    }

                case EStatus.S_Removed:
                    {
                        lock( rolesDomainNode )
                        {
                            // Recursive search from the root, so the object is found whichever
                            // role holds it.
                            TreeNode[] find_res = rolesDomainNode.Nodes.Find(uid, true);
                            if(find_res.Length > 0)
                                // The object sits under its role node, so it is removed from there.
                                find_res[0].Remove();
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Applies role events, taking the role name from the parsed item name. Added creates the
        /// role node only when none has that name. Removed drops the role node by key and leaves
        /// the tree as it is when no node has that name.
        /// </summary>
        private void UpdateRole(SItemStatus st)
        {
            ObjectName objName = ObjectName.Parse(st.ItemName);
            string roleName = objName.ObjectParent;
            switch (st.Status)
            {
                case EStatus.S_Added:
                    {
                        lock( rolesDomainNode )
                        {
                            TreeNode[] res = rolesDomainNode.Nodes.Find(roleName, false);
                            if (res.Length == 0)
                            {
                                // его нет - создаем
                                TreeNode objNode = CreateRoleNode(roleName);
                                rolesDomainNode.Nodes.Add(objNode);
                            }
                        }
                        break;
                    }

                case EStatus.S_Removed:
                    {
                        lock( rolesDomainNode )
                        {
                            rolesDomainNode.Nodes.RemoveByKey(roleName);
                        }
                        break;
                    }
            }
        }
        #endregion /* Updaters */

        #region FormEvents
        /// <summary>
        /// Picks the node for the object menu, selects it, and enables Start/Stop from the status
        /// stored in its IObjectInfo. Started allows only stopping; stopped, abended and added
        /// allow only starting; removed allows neither. Any other status leaves the items as they
        /// were.
        /// </summary>
        private void objectContextMenu_Opening(object sender, CancelEventArgs e)
        {
            ToolStripMenuItem miStart;
            ToolStripMenuItem miStop;

            miStart = this.startMenuItem;
            miStop = this.stopMenuItem;

            // The cursor is in screen coordinates and is converted to tree coordinates to find the
            // right-clicked node. A hit whose menu is not the object menu falls back to the
            // current selection.
            TreeNode tn = theTreeView.GetNodeAt(theTreeView.PointToClient(Cursor.Position));
            if (tn == null || tn.ContextMenuStrip != objectContextMenu)
                tn = theTreeView.SelectedNode;
            // Selecting the node here matters, because the Start, Stop, Delete and Clone handlers
            // all act on SelectedNode rather than on the clicked point.
            theTreeView.SelectedNode = tn;
            IObjectInfo obj = tn.Tag as IObjectInfo;

            switch( obj.status )
            {
                case EStatus.S_Started:
                    miStart.Enabled = startWithDepItem.Enabled = false;
                    miStop.Enabled = stopWithDepItem.Enabled = true;
                    break;

                case EStatus.S_Stopped:
                    miStart.Enabled = startWithDepItem.Enabled = true;
                    miStop.Enabled = stopWithDepItem.Enabled = false;
                    break;

                case EStatus.S_Abended:
                    miStart.Enabled = startWithDepItem.Enabled = true;
                    miStop.Enabled = stopWithDepItem.Enabled = false;
                    break;
                case EStatus.S_Removed:
                    miStart.Enabled = startWithDepItem.Enabled = false;
                    miStop.Enabled = stopWithDepItem.Enabled = false;
                    break;
                case EStatus.S_Added:
                    miStart.Enabled = startWithDepItem.Enabled = true;
                    miStop.Enabled = stopWithDepItem.Enabled = false;
                    break;
            }
        }

        private void userObjectContextMenu_Opening(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Fills the right panel according to the selected node's Tag: an IObjectInfo gets a
        /// configurator for its uid, a started host (Tag true) gets a host view, a "domain" node
        /// gets a rename form, and a stopped host shows nothing. treeView_BeforSelect has already
        /// emptied the panel.
        /// </summary>
        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNode tn = theTreeView.SelectedNode;

            if ( tn.Tag is IObjectInfo) 
            {
                try
                {
                    configurator = manager.CreateConfiguratorControl(tn.Name);
                    splitContainer.Panel2.Controls.Add(configurator);
                    configurator.Dock = DockStyle.Fill;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "Could not create configurator for object '" + tn.Text + "'", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Utils.Log(ex);
                }
            }
            else
            {
                if (tn.Tag is bool && (bool)tn.Tag)
                {
                    HostViewPanel viewPanel = new HostViewPanel(tn.Name, manager);
                    
                    splitContainer.Panel2.Controls.Add(viewPanel);

                    viewPanel.Dock = DockStyle.Fill;
                }
                else
                    if (tn.Tag is string)
                        if ((string)tn.Tag == "domain")
                        {
                            // Create form with domain name
                            FlowLayoutPanel flow = new FlowLayoutPanel();
                            flow.FlowDirection = FlowDirection.LeftToRight;
                            Label label = new Label();
                            label.Text = "Domain Name:";
                            label.AutoSize = true;
                            label.Anchor = AnchorStyles.Left;
                            TextBox textBox = new TextBox();
                            textBox.Width = 200;
                            textBox.Text = DomainName;
                            textBox.Anchor = AnchorStyles.Left;
                            Button but = new Button();
                            but.Text = "Rename";
                            but.AutoSize = true;
                            // Renames only when the text is non-empty and differs from the current
                            // name. The name is set on the host agent's domain, then Reset
                            // rebuilds the tree using the name the manager reports. Failures are
                            // only logged.
                            but.Click += delegate(System.Object senderThis, System.EventArgs argsThis) {
                                // Name is really changed, so set + reset
                                if (!string.IsNullOrEmpty(textBox.Text) && textBox.Text != DomainName)
                                {
                                    try
                                    {
                                        // Domain Name is actually set on HOST
                                        manager.HostAgent.GetDomain().SetFriendlyName(textBox.Text);
                                        Reset(textBox.Text);
                                    }
                                    catch (Exception ex)
                                    {
                                        Utils.Log(ex);
                                    }
                                }
                            };
                            but.Anchor = AnchorStyles.Left;
                            flow.Controls.Add(label);
                            flow.Controls.Add(textBox);
                            flow.Controls.Add(but);
                            splitContainer.Panel2.Controls.Add(flow);
                            flow.Dock = DockStyle.Fill;
                        }
            }
        }

        // may be needed in case of exception(s) durin configurator creation..
        private void treeView_BeforSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Runs before each selection change: the manager drops its configurator, the shown
            // control is disposed and the panel is emptied, so AfterSelect always starts from a
            // blank panel.
            manager.DisposeConfigurator();
            if(configurator != null && !configurator.IsDisposed)
                configurator.Dispose();
            splitContainer.Panel2.Controls.Clear();
        }

        /// <summary>
        /// Object nodes get a configurator and role nodes a RoleControl; the roles root shows
        /// nothing. For roles, failures are logged without a message box.
        /// </summary>
        private void treeUsers_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNode tn = treeRoles.SelectedNode;
            if (tn.Tag is ConfiguratorInterface.IObjectInfo)
            {
                try
                {
                    user_configurator = manager.CreateConfiguratorControl(tn.Name);
                    splitContainerUsers.Panel2.Controls.Add(user_configurator);
                    user_configurator.Dock = DockStyle.Fill;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "Could not create configurator for object '" + tn.Text + "'", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Utils.Log(ex);
                }
            }
            else if ((tn.Tag as string) == "role")
            {
                try
                {
                    user_configurator = new RoleControl(tn.Name, (ConfiguratorInterface.IManager)manager);
                    splitContainerUsers.Panel2.Controls.Add(user_configurator);
                    user_configurator.Dock = DockStyle.Fill;
                }
                catch (Exception ex)
                {
                    Utils.Log(ex);
                }
            }
        }

        // may be needed in case of exception(s) durin configurator creation..
        private void treeUsers_BeforSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Disposing a control also removes it from its parent, which empties the roles panel
            // before the next selection fills it.
            if (user_configurator != null && !user_configurator.IsDisposed)
                user_configurator.Dispose();
        }

        /// <summary>
        /// The startup type is passed to the manager as one of the plain strings "Automatic",
        /// "Manual" or "Disabled".
        /// </summary>
        private void SetAutomaticStartup(object sender, EventArgs e)
        {
            TreeNode tn = theTreeView.SelectedNode;
            manager.SetObjectStartupType(tn.Name, "Automatic");
        }

        private void SetManualStartup(object sender, EventArgs e)
        {
            TreeNode tn = theTreeView.SelectedNode;
            manager.SetObjectStartupType(tn.Name, "Manual");
        }

        /// <summary>
        /// Stops the object without dependencies before marking it Disabled. If the stop throws,
        /// the startup type is left unchanged.
        /// </summary>
        private void SetDisabledStartup(object sender, EventArgs e)
        {
            TreeNode tn = theTreeView.SelectedNode;
            manager.StopObject(tn.Name, false);
            manager.SetObjectStartupType(tn.Name, "Disabled");
        }

        /// <summary>
        /// The Delete key goes to DeleteObject, which ignores nodes that are not objects, such as
        /// hosts and domains.
        /// </summary>
        private void TreeView_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Delete:
                    {
                        TreeNode tn = theTreeView.SelectedNode;
                        DeleteObject(tn);
                        break;
                    }
            }
        }

        private void DeleteObject(object sender, EventArgs e)
        {
            TreeNode tn = theTreeView.SelectedNode;
            this.DeleteObject(tn);
        }

        /// <summary>
        /// Only nodes whose Tag is IObjectInfo can be deleted. The node is not removed here; it
        /// goes when the S_Removed event reaches UpdateSystemObject.
        /// </summary>
        private void DeleteObject(TreeNode tn)
        {
            IObjectInfo nfo = tn.Tag as IObjectInfo;
            if (nfo != null)
            {
                if (DialogResult.OK == MessageBox.Show(this, "Object '" + tn.Text + "' would be deleted", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning))
                {
                    try
                    {
                        manager.DeleteObject(tn.Name);
                    }
                    catch (Exception ex)
                    {
                        Utils.Log(ex);
                        MessageBox.Show(this, "Could not delete object '" + tn.Text + "'", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
        }

        /// <summary>
        /// Menu entry point; it acts on the roles tree's selection, not on the menu item's Name.
        /// </summary>
        private void DeleteRole(object sender, EventArgs e)
        {
            TreeNode tn = treeRoles.SelectedNode;
            this.DeleteRole(tn);
        }

        /// <summary>
        /// Accepts only nodes tagged "role". Unlike object deletion, the node is removed as soon as
        /// the manager call returns without error.
        /// </summary>
        private void DeleteRole(TreeNode tn)
        {
            if ((tn.Tag as string) == "role")
            {
                if (DialogResult.OK == MessageBox.Show(this, "Role '" + tn.Text + "' would be deleted", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning))
                {
                    try
                    {
                        manager.DeleteRole(tn.Name);
                        RemoveRoleNode(tn);
                    }
                    catch (Exception ex)
                    {
                        Utils.Log(ex);
                        MessageBox.Show(this, "Could not delete role '" + tn.Text + "'", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
        }

        /// <summary>
        /// After the manager deletes the object, the node is removed at once instead of waiting for
        /// an event.
        /// </summary>
        private void DeleteUserObject(TreeNode tn)
        {
            IObjectInfo nfo = tn.Tag as IObjectInfo;
            if (nfo != null)
            {
                if (DialogResult.OK == MessageBox.Show(this, "Object '" + tn.Text + "' would be deleted", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning))
                {
                    try
                    {
                        manager.DeleteObject(tn.Name);
                        RemoveUserObjectNode(tn);
                    }
                    catch (Exception ex)
                    {
                        Utils.Log(ex);
                        MessageBox.Show(this, "Could not delete role '" + tn.Text + "'", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
        }

        /// <summary>
        /// Delete removes roles or user objects depending on the selected node's Tag; the roles
        /// root matches neither and is ignored.
        /// </summary>
        private void treeUsers_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Delete:
                    {
                        TreeNode tn = treeRoles.SelectedNode;
                        if ((tn.Tag as string) == "role")
                            DeleteRole(tn);
                        else if (tn.Tag as IObjectInfo != null)
                            DeleteUserObject(tn);
                        break;
                    }
            }
        }

        private void CreateRole(object sender, EventArgs e)
        {
            // The dialog is placed at the screen position of the roles panel's top-left corner.
            CreateRoleDialog dlg = new CreateRoleDialog(splitContainerUsers.Panel2.PointToScreen(new Point(0, 0)));
            if (dlg.ShowDialog(this) != DialogResult.OK)
                return;

            try
            {
                // The new role node goes under the single roles root. A later role S_Added event
                // finds it by name and adds nothing.
                manager.CreateRole(dlg.RoleName);
                TreeNode tn = CreateRoleNode(dlg.RoleName);
                treeRoles.Nodes[0].Nodes.Add(tn);
                treeRoles.SelectedNode = tn;
            }
            catch (Exception ex)
            {
                Utils.Log(ex);
                MessageBox.Show(this, "Could not create role '" + dlg.RoleName + "'", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void DeleteUserObject(object sender, EventArgs e)
        {
            TreeNode tn = treeRoles.SelectedNode;
            DeleteUserObject(tn);
        }

        /// <summary>
        /// CheckOnClick flips Checked before Click fires, so Checked already holds the new state:
        /// checked sets "Disabled", unchecked sets "Automatic".
        /// </summary>
        private void DisableUserObject(object sender, EventArgs e)
        {
            ToolStripMenuItem miDisable = sender as ToolStripMenuItem;
            TreeNode tn = this.treeRoles.SelectedNode;
            if (miDisable.Checked)
                manager.SetObjectStartupType(tn.Name, "Disabled");
            else
                manager.SetObjectStartupType(tn.Name, "Automatic");
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is never vetoed here.
            e.Cancel = false;
        }

        /// <summary>
        /// Plain start, without dependencies.
        /// </summary>
        private void startMenuItem_Click(object sender, EventArgs e)
        {
            StartService(false);
        }

        /// <summary>
        /// Start that also starts the object's dependencies.
        /// </summary>
        private void startWithDepItem_Click(object sender, EventArgs e)
        {
            StartService(true);
        }

        /// <summary>
        /// Plain stop, without dependants.
        /// </summary>
        private void stopMenuItem_Click(object sender, EventArgs e)
        {
            StopService(false);
        }

        /// <summary>
        /// Stop that also stops the object's dependants.
        /// </summary>
        private void stopWithDepItem_Click(object sender, EventArgs e)
        {
            StopService(true);
        }

        /// <summary>
        /// Creates a copy of the selected object under the same parent with a new id. The
        /// ServiceInfo for the object's type is looked up among the parent host's packages, and the
        /// action ends silently if it is not found. The source name is passed to
        /// CreateNewConfiguration, and the new node is added under the host or, if already there,
        /// selected.
        /// </summary>
        private void cloneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeNode tn = theTreeView.SelectedNode;
            ObjectName obj = ObjectName.Parse( tn.Name );
            ServiceInfo? service = null;
            foreach( PackageInfo package in manager.GetPackagesForHost( obj.ObjectParent )) {
                foreach( ServiceInfo s in package.theServices ) {
                    // The break leaves only the inner loop, so if several packages list the same
                    // sId, the last one scanned wins.
                    if( s.sId == obj.ObjectType ) {
                        service = s;
                        break;
                    }
                }
            }
            if( service == null )
                return;
            FriendlyNameFormatter friendlyNameFormatter = new FriendlyNameFormatter();
            friendlyNameFormatter.HostName = manager.HostName;
            friendlyNameFormatter.DomainName = manager.GetDomain();
            friendlyNameFormatter.ObjectParent = obj.ObjectParent;
            friendlyNameFormatter.ObjectType = obj.ObjectType;
            friendlyNameFormatter.AccessPointId = "[can't use]";
            friendlyNameFormatter.ObjectHumanReadableName = service.Value.sHumanReadableName;
            
            CreateObjectDialog dlg = new CreateObjectDialog(splitContainer.Panel2.PointToScreen(new Point(0, 0)), friendlyNameFormatter);
            dlg.Text = service.Value.sHumanReadableName;

            dlg.FriendlyNameShort = friendlyNameFormatter.GetDefault( true );
            dlg.FriendlyNameLong = friendlyNameFormatter.GetDefault( false );
            if (dlg.ShowDialog(this) != DialogResult.OK)
                return;

            // Keeps the parent and type of the source name and swaps in the id entered in the
            // dialog.
            ObjectName newObj =  obj.ReplaceObjectId( dlg.ID );

            IObjectInfo objInfo = manager.CreateNewConfiguration(newObj.ToString(), tn.Name, dlg.StartupType, dlg.FriendlyNameShort, dlg.FriendlyNameLong);
            if (objInfo == null)
                return;

            lock (_lockHostsTree)
            {
                TreeNode hostNode = FindHostNode( obj.ObjectParent );

                if( hostNode != null )
                {
                    // ищем, нет ли такого объекта уже в хосте
                    TreeNode[] find_node_res = hostNode.Nodes.Find( objInfo.uid, false);
                    if (find_node_res.Length == 0)
                    {
                        // его нет - создаем
                        TreeNode objNode = CreateObjectNode(objInfo);
                        hostNode.Nodes.Add(objNode);
                        theTreeView.SelectedNode = objNode;
                    }
                    else  // или выделяем имеющийся объект
                        theTreeView.SelectedNode = find_node_res[0];
                }
            }
        }
        #endregion /* FormEvents */

        #region Windows Form Designer generated code
        /// <summary>
        /// Container for the context menus. Menus built at runtime with this container, including
        /// each host and role menu, are disposed along with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Shared by every system object node; its Opening handler decides which actions are
        /// enabled for the clicked node.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip objectContextMenu;
        private System.Windows.Forms.ToolStripMenuItem startMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stopMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
        private System.Windows.Forms.ToolStripMenuItem deleteMenuItem;
        /// <summary>
        /// Attached to the roles root by UpdateRoles; offers only role creation.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip roleDomainContextMenu;
        private System.Windows.Forms.ToolStripMenuItem addRoleItem;
        private System.Windows.Forms.ToolStripMenuItem deleteUserObjectMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        /// <summary>
        /// Shared by every user-object node in the roles tree.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip usrObjectContextMenu;
        private System.Windows.Forms.ToolStripMenuItem disabledUserObjectMenuItem;
        private System.Windows.Forms.ToolStripMenuItem startWithDepItem;
        private System.Windows.Forms.ToolStripMenuItem stopWithDepItem;
        private System.Windows.Forms.ToolStripMenuItem cloneToolStripMenuItem;
        private System.Windows.Forms.TabPage tabUser;
        private System.Windows.Forms.SplitContainer splitContainerUsers;
        private System.Windows.Forms.TreeView treeRoles;
        private System.Windows.Forms.TabPage tabSystem;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.TreeView theTreeView;
        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.Panel panel1;

        /// <summary>
        /// Disposes the container, and with it every context menu registered there, before the base
        /// form cleans up its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the two tabs (System, then Roles), each a split view with a tree on the left and
        /// a panel on the right, plus the status bar, and wires the menu and tree handlers. The
        /// constructor calls this before any manager exists, so image lists are assigned later.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.objectContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.startMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.startWithDepItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopWithDepItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.deleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cloneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.roleDomainContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addRoleItem = new System.Windows.Forms.ToolStripMenuItem();
            this.usrObjectContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteUserObjectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.disabledUserObjectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabUser = new System.Windows.Forms.TabPage();
            this.splitContainerUsers = new System.Windows.Forms.SplitContainer();
            this.treeRoles = new System.Windows.Forms.TreeView();
            this.tabSystem = new System.Windows.Forms.TabPage();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.theTreeView = new System.Windows.Forms.TreeView();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.objectContextMenu.SuspendLayout();
            this.roleDomainContextMenu.SuspendLayout();
            this.usrObjectContextMenu.SuspendLayout();
            this.tabUser.SuspendLayout();
            this.splitContainerUsers.Panel1.SuspendLayout();
            this.splitContainerUsers.SuspendLayout();
            this.tabSystem.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.tabMain.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // objectContextMenu
            // 
            this.objectContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.startMenuItem,
            this.startWithDepItem,
            this.stopMenuItem,
            this.stopWithDepItem,
            this.toolStripSeparator,
            this.deleteMenuItem,
            this.cloneToolStripMenuItem});
            this.objectContextMenu.Name = "objectContextMenu";
            this.objectContextMenu.Size = new System.Drawing.Size(201, 142);
            this.objectContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.objectContextMenu_Opening);
            // 
            // startMenuItem
            // 
            this.startMenuItem.Image = (System.Drawing.Image)Properties.Resources.START;
            this.startMenuItem.Name = "startMenuItem";
            this.startMenuItem.Size = new System.Drawing.Size(200, 22);
            this.startMenuItem.Text = "&Start";
            this.startMenuItem.Click += new System.EventHandler(this.startMenuItem_Click);
            // 
            // startWithDepItem
            // 
            this.startWithDepItem.Image = (System.Drawing.Image)Properties.Resources.START_WITH_DEPS;
            this.startWithDepItem.Name = "startWithDepItem";
            this.startWithDepItem.Size = new System.Drawing.Size(200, 22);
            this.startWithDepItem.Text = "Start with dependencies";
            this.startWithDepItem.Click += new System.EventHandler(this.startWithDepItem_Click);
            // 
            // stopMenuItem
            // 
            this.stopMenuItem.Image = (System.Drawing.Image)Properties.Resources.STOP;
            this.stopMenuItem.Name = "stopMenuItem";
            this.stopMenuItem.Size = new System.Drawing.Size(200, 22);
            this.stopMenuItem.Text = "S&top";
            this.stopMenuItem.Click += new System.EventHandler(this.stopMenuItem_Click);
            // 
            // stopWithDepItem
            // 
            this.stopWithDepItem.Image = (System.Drawing.Image)Properties.Resources.STOP_WITH_DEPS;
            this.stopWithDepItem.Name = "stopWithDepItem";
            this.stopWithDepItem.Size = new System.Drawing.Size(200, 22);
            this.stopWithDepItem.Text = "Stop with dependants";
            this.stopWithDepItem.Click += new System.EventHandler(this.stopWithDepItem_Click);
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            this.toolStripSeparator.Size = new System.Drawing.Size(197, 6);
            // 
            // deleteMenuItem
            // 
            this.deleteMenuItem.Image = (System.Drawing.Image)Properties.Resources.DELETE;
            this.deleteMenuItem.Name = "deleteMenuItem";
            this.deleteMenuItem.Size = new System.Drawing.Size(200, 22);
            this.deleteMenuItem.Text = "&Delete";
            this.deleteMenuItem.Click += new System.EventHandler(this.DeleteObject);
            // 
            // cloneToolStripMenuItem
            // 
            this.cloneToolStripMenuItem.Name = "cloneToolStripMenuItem";
            this.cloneToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.cloneToolStripMenuItem.Text = "&Clone";
            this.cloneToolStripMenuItem.Click += new System.EventHandler(this.cloneToolStripMenuItem_Click);
            // 
            // roleDomainContextMenu
            // 
            this.roleDomainContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addRoleItem});
            this.roleDomainContextMenu.Name = "roleDomainContextMenu";
            this.roleDomainContextMenu.Size = new System.Drawing.Size(135, 26);
            // 
            // addRoleItem
            // 
            this.addRoleItem.Name = "addRoleItem";
            this.addRoleItem.Size = new System.Drawing.Size(134, 22);
            this.addRoleItem.Text = "Create Role";
            this.addRoleItem.Click += new System.EventHandler(this.CreateRole);
            // 
            // usrObjectContextMenu
            // 
            this.usrObjectContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteUserObjectMenuItem,
            this.toolStripSeparator1,
            this.disabledUserObjectMenuItem});
            this.usrObjectContextMenu.Name = "usrObjectContextMenu";
            this.usrObjectContextMenu.Size = new System.Drawing.Size(120, 54);
            this.usrObjectContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.userObjectContextMenu_Opening);
            // 
            // deleteUserObjectMenuItem
            // 
            this.deleteUserObjectMenuItem.Image = (System.Drawing.Image)Properties.Resources.DELETE;
            this.deleteUserObjectMenuItem.Name = "deleteUserObjectMenuItem";
            this.deleteUserObjectMenuItem.Size = new System.Drawing.Size(119, 22);
            this.deleteUserObjectMenuItem.Text = "Delete";
            this.deleteUserObjectMenuItem.Click += new System.EventHandler(this.DeleteUserObject);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(116, 6);
            // 
            // disabledUserObjectMenuItem
            // 
            this.disabledUserObjectMenuItem.CheckOnClick = true;
            this.disabledUserObjectMenuItem.Name = "disabledUserObjectMenuItem";
            this.disabledUserObjectMenuItem.Size = new System.Drawing.Size(119, 22);
            this.disabledUserObjectMenuItem.Text = "Disabled";
            this.disabledUserObjectMenuItem.Click += new System.EventHandler(this.DisableUserObject);
            // 
            // tabUser
            // 
            this.tabUser.Controls.Add(this.splitContainerUsers);
            this.tabUser.Location = new System.Drawing.Point(4, 22);
            this.tabUser.Name = "tabUser";
            this.tabUser.Padding = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.tabUser.Size = new System.Drawing.Size(784, 547);
            this.tabUser.TabIndex = 1;
            this.tabUser.Text = "Roles";
            this.tabUser.UseVisualStyleBackColor = true;
            // 
            // splitContainerUsers
            // 
            this.splitContainerUsers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerUsers.Location = new System.Drawing.Point(3, 3);
            this.splitContainerUsers.Name = "splitContainerUsers";
            this.splitContainerUsers.Panel1.Controls.Add(this.treeRoles);
            this.splitContainerUsers.Size = new System.Drawing.Size(778, 541);
            this.splitContainerUsers.SplitterDistance = 247;
            this.splitContainerUsers.TabIndex = 0;
            // 
            // treeRoles
            // 
            this.treeRoles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeRoles.Location = new System.Drawing.Point(0, 0);
            this.treeRoles.Name = "treeRoles";
            this.treeRoles.Size = new System.Drawing.Size(247, 541);
            this.treeRoles.TabIndex = 0;
            this.treeRoles.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeUsers_AfterSelect);
            this.treeRoles.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeUsers_BeforSelect);
            this.treeRoles.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeUsers_KeyDown);
            // 
            // tabSystem
            // 
            this.tabSystem.Controls.Add(this.splitContainer);
            this.tabSystem.Location = new System.Drawing.Point(4, 22);
            this.tabSystem.Name = "tabSystem";
            this.tabSystem.Padding = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.tabSystem.Size = new System.Drawing.Size(784, 525);
            this.tabSystem.TabIndex = 0;
            this.tabSystem.Text = "System";
            this.tabSystem.UseVisualStyleBackColor = true;
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(3, 3);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Panel1.Controls.Add(this.theTreeView);
            this.splitContainer.Panel2.AutoScroll = true;
            this.splitContainer.Size = new System.Drawing.Size(778, 519);
            this.splitContainer.SplitterDistance = 247;
            this.splitContainer.TabIndex = 1;
            // 
            // theTreeView
            // 
            this.theTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.theTreeView.HideSelection = false;
            this.theTreeView.Location = new System.Drawing.Point(0, 0);
            this.theTreeView.Name = "theTreeView";
            this.theTreeView.ShowNodeToolTips = true;
            this.theTreeView.Size = new System.Drawing.Size(247, 519);
            this.theTreeView.TabIndex = 0;
            this.theTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            this.theTreeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView_BeforSelect);
            this.theTreeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TreeView_KeyDown);
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.tabSystem);
            this.tabMain.Controls.Add(this.tabUser);
            this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMain.Location = new System.Drawing.Point(0, 0);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(792, 551);
            this.tabMain.TabIndex = 2;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel});
            this.statusStrip1.Location = new System.Drawing.Point(0, 551);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(792, 22);
            this.statusStrip1.TabIndex = 3;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tabMain);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(792, 551);
            this.panel1.TabIndex = 4;
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(48, 17);
            this.toolStripStatusLabel.Text = "READY?";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(792, 573);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusStrip1);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Management Console";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.objectContextMenu.ResumeLayout(false);
            this.roleDomainContextMenu.ResumeLayout(false);
            this.usrObjectContextMenu.ResumeLayout(false);
            this.tabUser.ResumeLayout(false);
            this.splitContainerUsers.Panel1.ResumeLayout(false);
            this.splitContainerUsers.ResumeLayout(false);
            this.tabSystem.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.tabMain.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
