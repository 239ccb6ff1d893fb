using DRAREREX.Application.BackupTool.Contracts;
using DRAREREX.Application.BackupTool.Restore;
using DRAREREX.Application.BackupTool.RootCollection;
using DRAREREX.Application.Common;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Model;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DRAREREX.Application.BackupTool.Factory
{
    /// <summary>
    /// Provides a set of methods/properties and to access to the business layer
    /// </summary>
    internal class BackupBusinessLayerProvider : IBackupBusinessLayerProvider
    {
        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<BackupBusinessLayerProvider>();

        #region Fields

        private readonly ConnectionNode _hostNode;
        private readonly IBaseRootCollection<IBackupRootContainer> _rootCollection;
        private readonly List<Norvivio.Bl.Events.HostStatus> _nodes;

        #endregion

        public BackupBusinessLayerProvider(ConnectionNode hostNode)
        {
            // Endpoints are filled in before the root collection is created because the collection
            // and the processors read them from the same node.
            Log.Info("ctor - Creating root");

            // The host node that connected from the backup tool
            _hostNode = hostNode;

            // Sometimes from configuration panel we can have a connection node, that has Domain name but doesn't has the corba Endpoints.
            // Just make sure that the hostNode contains endpoints information
            if (hostNode.CorbaEndpoints.IsNullOrEmpty())
            {
                // Corba endpoints are not assigned
                hostNode.BuildEndpoints();
            }

            // The entity that encapsulate business logic
            _rootCollection = new BackupRootCollection(_hostNode.Yield());

            _nodes = new List<Norvivio.Bl.Events.HostStatus>();
        }

        #region Implementation of IBackupBusinessLayerProvider

        /// <summary>
        /// The root collection is owned here and disposed with this provider.
        /// </summary>
        public void Dispose()
        {
            _rootCollection.Dispose();
        }

        public IBackupRootContainer MainRoot
        {
            get { return _rootCollection.MainRoot; }
        }

        /// <summary>
        /// Returns true if login is done.
        /// </summary>
        public bool IsConnected { private set; get;}

        /// <summary>
        /// Returns the corba endpoints
        /// </summary>
        public string CorbaEndpoints
        {
            get { return _hostNode.CorbaEndpoints; }
        }

        /// <summary>
        /// Returns the connected domain name
        /// </summary>
        public string DomainName
        {
            get { return MainRoot.DomainDisplayName; }
        }

        /// <summary>
        /// Returns the product type of the connected host
        /// </summary>
        public ProductType ProductType
        {
            get { return MainRoot.License.ProductType; }
        }

        /// <summary>
        /// Returns the implementation of the security manager
        /// </summary>
        public IBaseSecurityManager MainSecurityManager
        {
            get { return MainRoot.SecurityManager; }
        }

        /// <summary>
        /// Returns list of node that in domain
        /// </summary>
        public IList<string> HostNames
        {
            get
            {
                // Filters on every call, so only nodes reported Online at login time are returned.
                // The list is empty until a successful Login.
                return _nodes
                    .Where(node => node.Status == Norvivio.Bl.Events.HostStatus.Types.EHostState.HostStarted)
                    .Select(o => o.NodeName)
                    .ToList();
            }
        }

        /// <summary>
        /// Returns the license status description of the current host
        /// </summary>
        public string CurrentHostProductTypeLocalizedString
        {
            get {return MainRoot.License.LicenseStatusDescription; }
        }

        /// <summary>
        /// Try to login to the server
        /// </summary>
        public AuthenticationResult Login(string userName, string password, IWin32Window owner)
        {
            try
            {
                // Runs the async connect to completion on this thread, with 30 passed as the last
                // argument. An AccessDeniedException thrown here is turned into an
                // AuthenticationResult carrying its code instead of propagating.
                var auth = CallHelper.RunSynchronously(() => _rootCollection.ConnectAsync(userName, password, 30));
                // Connecting alone does not count as logged in. If the host has no domain and the
                // user cancels the dialog or the join fails, the authentication result is still
                // returned but IsConnected stays false and no nodes are listed.
                if (!addToDomainIfNeeded(owner))
                {
                    IsConnected = false;
                    return auth;
                }

                // Nodes are appended, never cleared, so calling Login again on the same instance
                // adds the domain's nodes a second time and HostNames can then hold duplicates.
                CallHelper.RunSynchronously(async () =>
                {
                    _nodes.AddRange((await MainRoot.Grpc.ExecuteAsync<Norvivio.Bl.Domain.DomainService.DomainServiceClient, Norvivio.Bl.Domain.ListNodesResponse>(
                        c => c.ListNodesAsync(new Norvivio.Bl.Domain.ListNodesRequest(), deadline: MainRoot.DeadlineService.Deadline(c)))).Nodes);
                });

                // Set only after the domain check and node listing both finish. An exception other
                // than AccessDeniedException leaves it unchanged.
                IsConnected = true;
                return auth;
            }
            catch (AccessDeniedException ex)
            {
                return new AuthenticationResult(ex.Code);
            }
        }

        private bool addToDomainIfNeeded(IWin32Window owner)
        {
            // A host that already has a domain name needs no dialog and counts as joined.
            if (!MainRoot.DomainName.IsNullOrEmpty())
                return true;

            Log.Info($"Adding node {_hostNode} to domain.");
            // The dialog has to be created and shown on the UI thread, so it is marshalled there
            // and Login blocks until the user answers. Cancel yields null.
            string domainName = null;
            CallHelper.SyncMarshalToUiIfRequired(() =>
            {
                using (var dialog = new EnterNewDomainNameDialog(StringResources.HostNotInDomain_DescriptionFormat(_hostNode), null))
                {
                    domainName = dialog.ShowDialog(owner) == DialogResult.OK ? dialog.DomainName : null;
                }
            });
            // An empty or null name short-circuits, so the domain join is only attempted when the
            // user entered a name.
            return !domainName.IsNullOrEmpty() && CallHelper.RunSynchronously(() => MainRoot.TryAddNodeToDomainAsync(domainName));
        }

        /// <summary>
        /// Creates backup processor
        /// </summary>
        public IBackupProcessor CreateBackupProcessor(BackupParameters backupParameters)
        {
            // Uses the endpoints ensured by the constructor and the same main root that Login
            // connected.
            return new BackupProcessor(backupParameters, _hostNode.CorbaEndpoints, MainRoot);
        }

        /// <summary>
        /// Creates restore processor
        /// </summary>
        public IRestoreProcessor CreateRestoreProcessor(RestoreParameters parameters)
        {
            return new RestoreProcessor(parameters, _hostNode.CorbaEndpoints, MainRoot);
        }
        #endregion
    }
}
