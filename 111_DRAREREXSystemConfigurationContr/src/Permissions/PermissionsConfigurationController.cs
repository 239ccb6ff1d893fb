/*
 * Drives the permissions configuration dialog. On the first Start it subscribes to the business
 * layer's root containers and builds one DomainPermissionsTreeBuilder per permitted root, keyed by
 * domain name. View requests to create, delete, drag or LDAP-sync objects are routed to the
 * builder for the object's domain. Selecting a node swaps in a controller for that node type.
 * Applying wraps the base apply in a transaction on every builder, with begin and end save calls
 * on each security manager. Cancelling is forwarded to all builders.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.PermissionsConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.System.Configuration.Controllers.Devices;
using DynamicData;

namespace DRAREREX.System.Configuration.Controllers.Permissions
{
    public class PermissionsConfigurationController : BaseConfigurationController<IPermissionsConfigurationDialog>
    {
        #region Fields

        /// <summary>
        /// Holds the builder for each domain name. It is filled by the root subscription created
        /// inside Task.Run and read by the view handlers.
        /// </summary>
        private readonly ConcurrentDictionary<string, DomainPermissionsTreeBuilder> _builders = new ConcurrentDictionary<string, DomainPermissionsTreeBuilder>();
        private DragDropPresenter _dragDropPresenter;
        /// <summary>
        /// Controller for the selected node, disposed and replaced on each configurable selection.
        /// It stays null for root, domain and unassigned-group nodes, and for Role nodes that are
        /// not RoleConfigurableObject.
        /// </summary>
        private SelectedSecurityObjectController _selectedObjectController;

        #endregion

        #region Ctor

        public PermissionsConfigurationController(IBusinessLayerProvider businessLayerProvider, IPermissionsConfigurationDialog permissionsConfigurationDialog)
            : base(businessLayerProvider, permissionsConfigurationDialog, true)
        {
            // The view is disabled during the LDAP search and re-enabled in finally, so a failed
            // search still leaves it usable.
            permissionsConfigurationDialog.SyncLdapForRoleRequested += async (s, e) =>
            {
                View.IsEnabled = false;
                try
                {
                    var ldap = e.Value;
                    // The event key is the role node and the value is the LDAP object. The role's
                    // domain selects the builder.
                    var role = e.Key.As<IConfigurableObject>().BusinessObject.As<IRoleTypeDescriptor>();
                    var domain = role.Domain;

                    // With no builder for that domain, the request is silently ignored.
                    if (_builders.TryGetValue(domain, out DomainPermissionsTreeBuilder builder))
                    {
                        // The search result becomes a username-to-DN map. A duplicate username
                        // makes ToDictionary throw, and the catch below logs it.
                        var ldapUsers = (await role.SecurityManager.SearchLdapAsync(ldap.Uid)).
                            ToDictionary(item => item.Username, item => item.Dn);
                        builder.SyncLdapUsersForRole(e.Key, ldap, ldapUsers, View);
                    }
                }
                catch (Exception exc)
                {
                    Log.Error(exc, "Get ldap logins failed.");
                }
                finally
                {
                    View.IsEnabled = true;
                }
            };
        }

        #endregion

        #region Public operations

        /// <summary>
        /// Этот контроллер "замирает" до тех пор, пока не будет вызван данный метод.
        /// </summary>
        public override async void Start()
        {
            // Repeated Start calls while started do nothing.
            if (IsStarted)
                return;

            // The root node is connected on every start. The configuration is loaded and the
            // drag-drop presenter is created only the first time.
            ConnectRootConfigurableObject();

            if (!IsLoadInitialized)
            {
                await loadConfigurationAsync();
                createDraggablePresenter();
            }

            base.Start();
            // View events are subscribed after base.Start. Stop unsubscribes them before
            // base.Stop, which mirrors this order.
            subscribeToViewEvents();
        }

        public override void Stop()
        {
            if (!IsStarted)
                return;

            unsubscribeFromViewEvents();
            base.Stop();
        }

        #endregion

        #region Load initialization

        private async Task loadConfigurationAsync()
        {
            // The subscription is built on a thread-pool task and registered in Cleanup. Disposing
            // it ends the subscription, and through SubscribeMany this disposes every builder.
            await Task.Run(() =>
            {
                // Only roots that pass the rights-setup access check are kept. SubscribeMany
                // builds a tree per root and disposes it when the root leaves the collection.
                Cleanup.Add(BusinessLayerProvider.RootCollection.Roots.Connect(root => 
                    SecurityPermissionChecker.CheckUserRightsSetupAccess(Norvivio.Bl.Security.EUserRightsSetupAccess.ActivityRightsSetup)).
                        SubscribeMany(buildDomainPermissionsTree).
                        Subscribe());
            });

            // This is set only after the subscription exists, so later starts skip loading.
            IsLoadInitialized = true;
        }

        private IDisposable buildDomainPermissionsTree(IRootContainer root)
        {
            // Every builder receives the same root configurable object.
            var builder = new DomainPermissionsTreeBuilder(root, RootConfigurableObject);
            var progress = builder.InProgress.Subscribe(DoProgress);

            var domain = root.DomainName;

            // A root whose domain name is already present replaces the previous builder in the
            // map.
            _builders[root.DomainName] = builder;

            IDisposable removeController = Disposable.Create(() =>
            {
                _builders.TryRemove(domain, out _);
            });

            // Disposing this removes the map entry, disposes the builder and stops progress
            // forwarding, in that order.
            return new CompositeDisposable(removeController, builder, progress);
        }

        #endregion

        #region Перекрываемые методы BaseConfigurationController

        protected override void CancelChanges()
        {
            // Every domain's builder rolls back. Then editing status and the selected-node
            // controller are refreshed.
            foreach (var buider in _builders)
                buider.Value.CancelChanges();

            UpdateEditingStatus();
            _selectedObjectController?.Update();
        }

        protected override async Task ApplyChangesForRootObject(IApplyChangesProgressTracker progressTracker)
        {
            // Each builder opens a transaction. commitChanges runs only if the base apply
            // completes without throwing, and the using block disposes the transactions in either
            // case.
            using (beginTransaction())
            {
                await base.ApplyChangesForRootObject(progressTracker);
                commitChanges();
            }
        }

        private IDisposable beginTransaction()
        {
            // Select is lazy, but the CompositeDisposable constructor enumerates it, so every
            // BeginTransaction call happens here.
            return new CompositeDisposable(_builders.Values.Select(builder => builder.BeginTransaction()));
        }

        private void commitChanges()
        {
            _builders.Values.ForEach(builder => builder.CommitChanges());
        }


        protected override void OnDisplayableObjectSelected(IDisplayableObject selectedDisplayableObject)
        {
            // A non-configurable selection is ignored and keeps the current node controller.
            var configurableDisplayableObject = selectedDisplayableObject as IConfigurableObject;

            if (configurableDisplayableObject == null)
                return;

            if (_selectedObjectController != null)
            {
                _selectedObjectController.Dispose();
                _selectedObjectController = null;
            }

            switch (selectedDisplayableObject.Type)
            {
                case DisplayableObjectType.Ldap:
                    _selectedObjectController = new SelectedLdapController(RootConfigurableObject, View, configurableDisplayableObject);
                    break;
                case DisplayableObjectType.Role:
                    // A Role node gets a controller only if the item found by its Guid is a
                    // RoleConfigurableObject. Otherwise the method returns before base handling.
                    var securityObject = RootConfigurableObject.GetItemByGuid(selectedDisplayableObject.Guid);
                    if (!(securityObject is ConfigurableObjects.RoleConfigurableObject))
                        return;
                    _selectedObjectController = new SelectedRoleController(RootConfigurableObject, View, configurableDisplayableObject);
                    break;
                case DisplayableObjectType.LdapSynchronization:
                    _selectedObjectController = new SelectetLdapAutoSynchronizationController(RootConfigurableObject, View, configurableDisplayableObject);
                    break;
                case DisplayableObjectType.User:
                    _selectedObjectController = new SelectedUserController(RootConfigurableObject, View, configurableDisplayableObject);
                    break;
                case DisplayableObjectType.Root:
                case DisplayableObjectType.Domain:
                case DisplayableObjectType.UnassignedUserGroup:
                    // Structural nodes get no controller, and command availability is reset with
                    // the default parameter object.
                    View.UpdateCommandsAvailability(default(CommandAvailabilityParameterObject));
                    View.ShowControlsIfUnassignedUserGroupSelected();
                    break;
                default:
                    // An unknown type is logged, and base handling still runs.
                    Log.Error(string.Format("Unexpected Displayable object type: {0}", selectedDisplayableObject.Type));
                    break;
            }

            base.OnDisplayableObjectSelected(selectedDisplayableObject);
        }

        private void subscribeToViewEvents()
        {
            View.NewDisplayableObjectRequested += view_NewDisplayableObjectRequested;
            View.DisplayableObjectsCollectionDeleted += view_DisplayableObjectsCollectionDeleted;
            // The drag-drop presenter starts and stops together with the view subscriptions.
            _dragDropPresenter.Start();
        }

        private void unsubscribeFromViewEvents()
        {
            View.NewDisplayableObjectRequested -= view_NewDisplayableObjectRequested;
            View.DisplayableObjectsCollectionDeleted -= view_DisplayableObjectsCollectionDeleted;
            _dragDropPresenter.Stop();
        }

        private void view_NewDisplayableObjectRequested(object sender, NewDisplayableObjectRequestedEventArgs e)
        {
            Log.Debug(string.Format("Request for creating displayable object with type '{0}'", e.Type));

            var configurableParent = e.Parent as IConfigurableObject;
            if (configurableParent == null)
                return;

            // A domain node is its own domain. Any other parent is resolved to its Domain
            // ancestor, which may be null.
            var domain = configurableParent.Type != DisplayableObjectType.Domain ?
                configurableParent.GetParentOfType(DisplayableObjectType.Domain) :
                configurableParent;

            // The domain node's business object is used as the key when it is a string. Otherwise,
            // or with no domain, the main root's domain name is used.
            var domainKey = domain?.BusinessObject as string ??
                BusinessLayerProvider.RootCollection.MainRoot.DomainName;

            // With no builder for the key, the create request is dropped.
            if (_builders.TryGetValue(domainKey, out DomainPermissionsTreeBuilder builder))
                builder.CreateNewObject(e.Type, configurableParent, e.Selected.As<IConfigurableObject>());
        }

        private void view_DisplayableObjectsCollectionDeleted(object sender, DataEventArgs<IEnumerable<IDisplayableObject>> e)
        {
            Log.Debug(string.Format("Deleting displayable object '{0}'", e.Data));

            // Objects are grouped by their descriptor's Domain. Objects without a security
            // descriptor fall into a null-keyed group, which is skipped below.
            var groupedByDomain = e.Data.Cast<IConfigurableObject>().
                GroupBy(o => o.BusinessObject.As<ISecurityObjectTypeDescriptor>()?.Domain);

            foreach (var domainGroup in groupedByDomain)
            {
                if (domainGroup.Key != null && _builders.TryGetValue(domainGroup.Key, out DomainPermissionsTreeBuilder builder))
                    builder.RemoveObjects(domainGroup);
            }
        }

        protected override bool CheckNodeTextUpdateRequired(PropertyName changedObjectProperty)
        {
            // Only Name changes require the node text to be refreshed.
            return changedObjectProperty == PropertyName.Name;
        }

        protected override async Task ExecuteApplyChanges(CancelEventArgs eventArgs)
        {
            // Every security manager is told a save is beginning before changes are applied.
            // AfterApply makes the matching end call.
            foreach (var manager in BusinessLayerProvider.SecurityManagers)
            {
                manager.BeginSaveConfigurationChanges();
            }

            await ApplyChanges(eventArgs);
        }

        public override void AfterApply(AsyncCompletedEventArgs args)
        {
            // The save is ended on every manager whatever the completion args say.
            foreach (var manager in BusinessLayerProvider.SecurityManagers)
            {
                manager.EndSaveConfigurationChanges();
            }
        }

        private void createDraggablePresenter()
        {
            // The factory reads _builders on each call, so the presenter sees domains added or
            // removed later.
            _dragDropPresenter = new DragDropPresenter(View, () => _builders.Values);
        }

        #endregion
    }
}
