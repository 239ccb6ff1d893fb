/*
 * Wraps one connected license root for a license utility, so the UI can log in, inspect license
 * status, build activation requests, and apply, delete or save keys. The constructor builds a root
 * collection for a single host node. Login connects that collection, can attach the host to a
 * domain, and caches the domain's node list in _nodes; the request builders later read that list.
 * Most other members forward to MainRoot and block on its async calls through
 * CallHelper.RunSynchronously. Keys and requests move through files as ASCII text, and file errors
 * are rethrown as LocalizedException carrying a user-facing message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Norvivio.Bl.Events;
using Norvivio.Bl.License;
using DRAREREX.Application.Common;
using DRAREREX.Application.LicenseTool.BusinessLayer;
using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.Application.LicenseTool.Pages;
using DRAREREX.Application.LicenseTool.RootCollection;
using DRAREREX.Application.LicenseTool.States;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Model;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Application.LicenseTool.Factory
{
    /// <summary>
    /// This class is a facade for working with the License Utility business logic.
    /// </summary>
    internal class LicenseBusinessLayerProvider : ILicenseBusinessLayerProvider
    {
        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<LicenseBusinessLayerProvider>();
        /// <summary>
        /// ASCII is used for both reading and writing, so any non-ASCII character in a saved key or
        /// request is written as '?'.
        /// </summary>
        private static readonly Encoding DefaultEncoding = Encoding.ASCII;

        private readonly ConnectionNode _hostNode;
        /// <summary>
        /// Not readonly because Dispose sets it to null. After that, every member that reaches
        /// MainRoot or the events dereferences null.
        /// </summary>
        private IBaseRootCollection<ILicenseRootContainer> _rootCollection;
        /// <summary>
        /// Filled once per successful Login from MainRoot.ListNodesAsync. Until then it is empty,
        /// so request builders see no hosts.
        /// </summary>
        private readonly List<HostStatus> _nodes;

        public LicenseBusinessLayerProvider(ConnectionNode hostNode)
        {
            Log.Info(".ctor - Creating root");

            _hostNode = hostNode;
            // The root collection needs CORBA endpoints, so a node without any gets them built
            // from its own data first.
            if (hostNode.CorbaEndpoints.IsNullOrEmpty())
            {
                hostNode.BuildEndpoints();
            }

            // The collection is created over exactly one node, the one passed in.
            _rootCollection = new LicenseRootCollection(_hostNode.Yield());
            _nodes = new List<HostStatus>();
        }

        public void Dispose()
        {
            _rootCollection.Dispose();
            _rootCollection = null;
        }

        public event EventHandler ConnectionToSponsorHostBroken
        {
            // Handlers are attached to the collection itself, so subscribing or unsubscribing
            // after Dispose throws.
            add { _rootCollection.ConnectionBroken += value; }
            remove { _rootCollection.ConnectionBroken -= value; }
        }

        public ILicenseRootContainer MainRoot
        {
            get { return _rootCollection.MainRoot; }
        }

        public bool IsConnected { get; private set; }

        /// <summary>
        /// True only when the license service status is Activated.
        /// </summary>
        public bool IsSystemUpgrade
        {
            get { return isSystemActivated(); }
        }

        public bool IsNoKey
        {
            get { return isNoKey(); }
        }

        public string CurrentHostProductTypeLocalizedString
        {
            get { return MainRoot.License.LicenseStatusDescription; }
        }

        public ProductType ProductType
        {
            get { return MainRoot.License.ProductType; }
        }

        public IBaseSecurityManager MainSecurityManager
        {
            get { return MainRoot.SecurityManager; }
        }
        
        public AuthenticationResult Login(LoginPage loginPage)
        {
            AuthenticationResult loginResult;
            try
            {
                // Blocks the caller until the connect finishes. The last argument is a timeout
                // value passed through as is.
                loginResult = CallHelper.RunSynchronously(() =>
                    _rootCollection.ConnectAsync(loginPage.UserName, loginPage.Password, 30));
            }
            catch (AccessDeniedException exception)
            {
                return new AuthenticationResult(exception.Code);
            }
            // Runs after the connection because it reads MainRoot.DomainName, and before listing
            // nodes so that a host just added to a domain is included.
            addToDomainIfNeeded(loginPage);
            CallHelper.RunSynchronously(async () =>
                {
                    // Appends to whatever _nodes already holds.
                    _nodes.AddRange(await MainRoot.ListNodesAsync());
                }
            );

            // Set only after every step succeeded. A failure in the domain step or in node listing
            // leaves it false.
            IsConnected = true;
            return loginResult;
        }

        public void Logout()
        {
            // The null-conditional skips logout when there is no security manager, but MainRoot
            // itself must be available.
            MainRoot.SecurityManager?.Logout();
        }

        public void UpdateLicense()
        {
            MainRoot.License.Update();
        }

        private void addToDomainIfNeeded(LoginPage loginPage)
        {
            // if hostName is not taken from the domain, we need to process it
            if (!MainRoot.DomainName.IsNullOrEmpty()) return;

            // The dialog is shown on the UI thread with the login page as owner, and the calling
            // thread waits for the answer. Cancel yields null.
            var domainName = CallHelper.RunSynchronously(() =>
                CallHelper.AsyncMarshalToUiIfRequired(() =>
                {
                    using (var dialog = new EnterNewDomainNameDialog(
                        StringResources.HostNotInDomain_DescriptionFormat(_hostNode), null))
                    {
                        return dialog.ShowDialog(loginPage) == DialogResult.OK ? dialog.DomainName : null;
                    }
                }));

            // A cancelled or blank entry skips joining a domain. The result of
            // TryAddNodeToDomainAsync is not checked.
            if (!domainName.IsNullOrEmpty())
            {
                CallHelper.RunSynchronously(() => MainRoot.TryAddNodeToDomainAsync(domainName));
            }
        }

        /// <summary>
        /// True when at least one role of the current user is unrestricted.
        /// </summary>
        public bool IsAdminRole => MainRoot.SecurityManager.CurrentUser.Roles.Any(r => r.IsUnrestricted);

        /// <summary>
        /// Demo products yield an empty id, so the request built from it gets no ProductId
        /// attribute.
        /// </summary>
        public string ProductId => MainRoot.License.ProductType.IsDemo() ? string.Empty : MainRoot.License.SerialNumber;

        public IEnumerable<IDomainRestriction> GetDomainRestrictionsByDomainRestrictions()
        {
            // Builds one fresh restriction object per cached node on every call. ToList
            // materializes them so callers can edit them.
            return _nodes.Select(getDomainRestrictionByDomainRestrictions).ToList();
        }

        public string GetActivationRequest(IEnumerable<IDomainRestriction> enabledDomainRestrictions, string productId,
            bool ignoreAllRestrictions = false)
        {
            // With ignoreAllRestrictions the request carries no restriction entries, but it still
            // names every cached node.
            IDictionary<string, Restrictions> restrictions = ignoreAllRestrictions
                ? new Dictionary<string, Restrictions>()
                : buildRestrictionsForDomains(enabledDomainRestrictions);

            // Host names always come from _nodes, not from the restriction list, so a restriction
            // for a node outside _nodes is sent as an extra key.
            return createLicenseDocumentForSpecificDomain(_nodes.Select(o => o.NodeName).ToArray(), restrictions, productId);
        }

        private string createLicenseDocumentForSpecificDomain(string[] hostNames,
            IDictionary<string, Restrictions> restrictions, string productId)
        {            
            Log.Info("CreateLicenseDocumentForSpecificDomain - start create document");
            try
            {
                // This also covers the case of Login never having filled _nodes. It returns an
                // empty string rather than throwing.
                if (hostNames.Length == 0) return string.Empty;

                // Joining the dictionary prints each pair as "[key, value]", one per line.
                Log.Trace("Create license for product " + productId + " with restrictions: " +
                          string.Join(Environment.NewLine, restrictions));

                var attributes = new Dictionary<string, string>();
                // An empty id adds no ProductId attribute, as in the free-license request and for
                // demo products.
                if (!string.IsNullOrEmpty(productId))
                    attributes.Add("ProductId", productId);
                attributes.Add("generatorId", ((byte) 0).ToString());
                // Obvetix requests carry no NGPVersion or goodsSystemType attributes; every other
                // system type adds both.
                if (ChooseLicenseUtilityModeState.SystemType != SystemType.Obvetix)
                {
                    attributes.Add("NGPVersion", "4.1.0");
                    attributes.Add("goodsSystemType", ChooseLicenseUtilityModeState.SystemType.ToString());
                }

                // The host list, attributes and restrictions are handed to the license service,
                // which produces the request document.
                var licenseDocument = CallHelper.RunSynchronously(() => 
                        MainRoot.License.CreateLicenseDocumentAsync(hostNames, attributes, restrictions));

                Log.Info("CreateLicenseDocumentForSpecificDomain - creating a license document finished");

                return licenseDocument;
            }
            catch (Exception e)
            {
                // Every failure, including the service call, is rewrapped so callers see a single
                // exception type with the cause as inner exception.
                throw new ApplicationException("Error occurred while creating a license document for specific hosts.", e);
            }
        }

        public string GetActivationRequest()
        {
            // Returns an empty string instead of a request when domain info cannot be obtained.
            if (!TryGetDomainInfo())
            {
                return string.Empty;
            }

            // This request covers only the sponsor host, with the fixed free-license restrictions
            // and no product id.
            var hostNames = new[] { MainRoot.SponsorHostName };
            var restrictions = new Dictionary<string, Restrictions>
            {
                { MainRoot.SponsorHostName, getFreeLicenseRestrictions() }
            };
            return createLicenseDocumentForSpecificDomain(hostNames, restrictions, string.Empty);
        }

        private static void addRestr(Restrictions restrictions, LicensedFeatureType featureType, int count)
        {
            restrictions.Restrictions_.Add(new Restriction { Feature = featureType, Count = count });
        }

        /// <summary>
        /// The free set holds two entries: ModuleVdac with count 1 and IpCameras with count 4.
        /// </summary>
        private Restrictions getFreeLicenseRestrictions()
        {
            var restrictions = new Restrictions();
            addRestr(restrictions, LicensedFeatureType.ModuleVdac, 1);
            addRestr(restrictions, LicensedFeatureType.IpCameras, 4);
            return restrictions;
        }

        /// <summary>
        /// Converts a per-node restriction into license features. Some counts are derived. For
        /// example, 10 cameras and 2 NVR16 devices give hwCount 12, so ModuleVmda is 12. In the
        /// corporate case each analytics feature also gets 12.
        /// </summary>
        private static Restrictions getDomainRestrictions(IDomainRestriction restriction)
        {
            var hwCount = restriction.CameraCount + restriction.DeviceNVR16Count;
            var restrictions = new Restrictions();
            addRestr(restrictions, LicensedFeatureType.IpCameras, restriction.CameraCount);
            addRestr(restrictions, LicensedFeatureType.TextChannels, restriction.TextCount);
            addRestr(restrictions, LicensedFeatureType.ModuleVmda, hwCount);
            addRestr(restrictions, LicensedFeatureType.DeviceNvr16, restriction.DeviceNVR16Count);

            // Each system type not named here gets only the four base entries above, plus the ACFA
            // block if its value qualifies.
            switch (ChooseLicenseUtilityModeState.SystemType)
            {
                case SystemType.XProtect:
                    // In this case every analytics feature takes the single MomentQuestCount
                    // instead of the hardware count.
                    addRestr(restrictions, LicensedFeatureType.VideoAnalyticLine, restriction.MomentQuestCount);
                    addRestr(restrictions, LicensedFeatureType.VideoAnalyticField, restriction.MomentQuestCount);
                    addRestr(restrictions, LicensedFeatureType.QuestControlledVideoAnalytics,
                        restriction.MomentQuestCount);
                    addRestr(restrictions, LicensedFeatureType.QuestControlledSmartDetector,
                        restriction.MomentQuestCount);
                    addRestr(restrictions, LicensedFeatureType.Face, restriction.MomentQuestCount);
                    addRestr(restrictions, LicensedFeatureType.LPR, restriction.MomentQuestCount);
                    addRestr(restrictions, LicensedFeatureType.UniversalDetector, restriction.MomentQuestCount);
                    addRestr(restrictions, LicensedFeatureType.Sound, restriction.MomentQuestCount);
                    addRestr(restrictions, LicensedFeatureType.FaceRealTimeCount, restriction.FaceRealtimeCount);
                    addRestr(restrictions, LicensedFeatureType.LprRealTimeCount, restriction.LPRRealtimeCount);
                    break;
                case SystemType.XProtectCorporate:
                    addRestr(restrictions, LicensedFeatureType.VideoAnalyticLine, hwCount);
                    addRestr(restrictions, LicensedFeatureType.VideoAnalyticField, hwCount);
                    addRestr(restrictions, LicensedFeatureType.QuestControlledVideoAnalytics, hwCount);
                    addRestr(restrictions, LicensedFeatureType.QuestControlledSmartDetector, hwCount);
                    addRestr(restrictions, LicensedFeatureType.Face, hwCount);
                    addRestr(restrictions, LicensedFeatureType.LPR, hwCount);
                    addRestr(restrictions, LicensedFeatureType.UniversalDetector, hwCount);
                    addRestr(restrictions, LicensedFeatureType.Sound, hwCount);
                    addRestr(restrictions, LicensedFeatureType.OfflineAnalyticsCount, restriction.OfflineAnalyticsCount);
                    addRestr(restrictions, LicensedFeatureType.FaceRealTimeCount, restriction.FaceRealtimeCount);
                    addRestr(restrictions, LicensedFeatureType.LprRealTimeCount, restriction.LPRRealtimeCount);
                    break;
            }
            // Relies on enum ordering: XProtectCorporate and any value declared after it also get
            // the access-control entries.
            if (ChooseLicenseUtilityModeState.SystemType >= SystemType.XProtectCorporate)
            {
                addRestr(restrictions, LicensedFeatureType.Acfa, restriction.AcfaCount);
                addRestr(restrictions, LicensedFeatureType.AcfaArea, restriction.AcfaAreaCount);
                addRestr(restrictions, LicensedFeatureType.AcfaController, restriction.AcfaControllerCount);
                addRestr(restrictions, LicensedFeatureType.AcfaFence, restriction.AcfaFenceCount);
                addRestr(restrictions, LicensedFeatureType.AcfaGroupArea, restriction.AcfaGroupAreaCount);
                addRestr(restrictions, LicensedFeatureType.AcfaLock, restriction.AcfaLockCount);
                addRestr(restrictions, LicensedFeatureType.AcfaLoop, restriction.AcfaLoopCount);
                addRestr(restrictions, LicensedFeatureType.AcfaReader, restriction.AcfaReaderCount);
                addRestr(restrictions, LicensedFeatureType.AcfaRelay, restriction.AcfaRelayCount);
                addRestr(restrictions, LicensedFeatureType.AcfaSensor, restriction.AcfaSensorCount);
            }
            return restrictions;
        }

        public string GetActivationKey()
        {
            return MainRoot.License.LicenseKey;
        }

        public IEnumerable<NodeLicenseStatus> GetDomainStatus()
        {
            // Reads the root through the service locator, which may be a different provider
            // instance from this one's _rootCollection. A null root yields an empty sequence.
            var licenseRoot = ServiceLocator.GetInstance<ILicenseBusinessLayerProvider>().MainRoot;
            if (licenseRoot == null) return Enumerable.Empty<NodeLicenseStatus>();

            var res = licenseRoot.License.GetDomainLicenseKeyInfo();
            // Nodes that reported an RPC failure are only logged. They are dropped from the result
            // together with every node that has no key info.
            var nonResponsiveNodes = res.Where(i => i.RpcFailure != null).Select(i => i.Node);
            if (nonResponsiveNodes.Any())
                Log.Warn("Not all nodes returned key information: " + nonResponsiveNodes.JoinToString(", "));
            // The returned sequence is lazy, so the filter and projection run when the caller
            // enumerates it.
            return res
                .Where(i => i.KeyInfo != null)
                .Select(item => new NodeLicenseStatus(item.Node, item.KeyInfo));
        }

        public void DistributeActivationKey( string activationKey)
        {
            try
            {
                Log.Info("DistributeActivationKey - start key distribute");
                // As in GetDomainStatus, the root comes from the registered provider, not
                // necessarily from this instance.
                var licenseRoot = ServiceLocator.GetInstance<ILicenseBusinessLayerProvider>().MainRoot;
                if (licenseRoot == null) throw new Exception("Activation key distribution failed.");

                // A false result from the service counts as a failure, just like an exception.
                if (!CallHelper.RunSynchronously(() => licenseRoot.License.DistributeLicenseKeyAsync(activationKey)))
                    throw new Exception("Activation key distribution failed.");

                Log.Info("DistributeActivationKey - key distribute finished");
            }
            catch (Exception e)
            {
                // The original error is logged only. Callers always receive the generic
                // distribution-failed exception.
                Log.Error(e, "Cannot distribute activation key.");
                throw LicenseStatusException.LicenseDistributingFailedError();
            }
        }

        /// <summary>
        /// Returns true only when the drop call succeeds and reports true. Exceptions are logged
        /// and turn into false.
        /// </summary>
        public bool DeleteActivationKey()
        {            
            bool result = false;
            Log.Info("DeleteActivationKey - start key drop");
            try
            {
                result = CallHelper.RunSynchronously(() => MainRoot.License.DropLicenseKeyAsync());
                Log.Info("DeleteActivationKey - key drop finished with result {0}", result);
            }
            catch (Exception e)
            {
                Log.Error(e, "Cannot delete activation key.");
            }
            return result;
        }

        public void RenameDomain(string newDomainName)
        {
            // Blocks until the rename completes. The call cannot be cancelled.
            CallHelper.RunSynchronously(() => 
                MainRoot.DomainManager.RenameDomainAsync(newDomainName, CancellationToken.None));
        }

        public void ExcludeFromDomain()
        {
            // Removes the sponsor host, meaning the connected node, from its domain and blocks
            // until done.
            CallHelper.RunSynchronously(() =>
                MainRoot.DomainManager.DropNodeAsync(MainRoot.SponsorHostName, CancellationToken.None));
        }

        public string DomainName => MainRoot.DomainDisplayName;

        public string GetActivationKeyDataFromFile(string path)
        {
            return loadTextFromFile(path);
        }

        public void SaveActivationKey(string activationKey, string pathToSaveFile)
        {
            saveTextToFile(pathToSaveFile, activationKey);
        }

        public void SaveActivationRequest(string activationRequest, string pathToSaveFile)
        {
            saveTextToFile(pathToSaveFile, activationRequest);
        }

        public bool TryGetDomainInfo()
        {
            return MainRoot.TryGetDomainInfo();
        }

        /// <summary>
        /// A key can be saved while the licence service holds one.
        /// </summary>
        public bool IsSaveableLicenseServiceStatus()
        {
            // Any status other than No counts, including NoMoreLicensesOnService and
            // RestrictionMismatch.
            return MainRoot.License.ServiceStatus != LicenseServiceStatus.No;
        }

        private bool isSystemActivated()
        {
            return MainRoot.License.ServiceStatus == LicenseServiceStatus.Activated;
        }

        private bool isNoKey()
        {
            // Domain info is checked first and short-circuits: without it the result is false and
            // the service status is not read.
            return TryGetDomainInfo() &&
                (MainRoot.License.ServiceStatus == LicenseServiceStatus.No ||
                MainRoot.License.ServiceStatus == LicenseServiceStatus.NoMoreLicensesOnService ||
                MainRoot.License.ServiceStatus == LicenseServiceStatus.RestrictionMismatch);
        }
        
        /// <summary>
        /// Each host gets Active or Initial state from the root's overall activation status, and
        /// module counts from the root-wide licensed features. Entries therefore differ only in
        /// NodeName.
        /// </summary>
        private static IDomainRestriction getDomainRestrictionByDomainRestrictions(HostStatus host)
        {
            var root = ServiceLocator.GetInstance<ILicenseBusinessLayerProvider>().MainRoot;
            var res = new DomainRestriction(root,
                root.License.ServiceStatus == LicenseServiceStatus.Activated
                    ? HostRestrictionState.ActiveRestrictionsState
                    : HostRestrictionState.InitialRestrictionsState)
            {
                NodeName = host.NodeName
            };

            res.SetModuleCount(root.License.GetLicensedFeatures());

            return res;
        }

        private IDictionary<string, Restrictions> buildRestrictionsForDomains(
            IEnumerable<IDomainRestriction> restrictions)
        {
            // Keyed by node name: two entries with the same NodeName make ToDictionary throw, as
            // does a null NodeName.
            return restrictions.ToDictionary(r => r.NodeName, getDomainRestrictions);
        }

        private string getFullFilePath(string filePath)
        {
            Guard.ArgumentNotNull(filePath, nameof(filePath));

            try
            {
                // Relative paths resolve against the process's current directory. Invalid or
                // unsupported paths are rewrapped below with a localized message.
                return Path.GetFullPath(filePath);
            }
            catch (Exception e)
            {
                throw new LocalizedException(
                    "[LicenseBusinessLayerFacade]: The specified file path is incorrect: '" + filePath + "'.",
                    StringResources.Global_IncorrectFilePathFormat(filePath), e);
            }
        }

        private string loadTextFromFile(string filePath)
        {
            Guard.ArgumentNotNull(filePath, nameof(filePath));
            string fullFilePath = getFullFilePath(filePath);

            try
            {
                return File.ReadAllText(fullFilePath, DefaultEncoding);
            }
            catch (Exception e)
            {
                throw new LocalizedException(
                    "[LicenseBusinessLayerFacade]: Error while loading data from file: '" + fullFilePath + "'.",
                    StringResources.Global_ErrorWhileLoadingDataFromFileFormat(fullFilePath), e);
            }
        }

        private void saveTextToFile(string filePath, string textToSave)
        {
            Guard.ArgumentNotNull(filePath, nameof(filePath));
            Guard.ArgumentNotNull(textToSave, nameof(textToSave));
            string fullFilePath = getFullFilePath(filePath);

            try
            {
                // The existing file is deleted before writing. If the write then fails, the old
                // content is already gone.
                if (File.Exists(fullFilePath))
                    File.Delete(fullFilePath);

                File.WriteAllText(fullFilePath, textToSave, DefaultEncoding);
            }
            catch (Exception e)
            {
                throw new LocalizedException(
                    "[LicenseBusinessLayerFacade]: Error while saving data to file: '" + fullFilePath + "'.",
                    StringResources.Global_ErrorWhileSavingDataToFileFormat(fullFilePath), e);
            }
        }
    }
}
