/*
 * Wraps the business-layer connection for the license tool: logging in, building and registering
 * the business-layer provider, and turning per-node restriction counts into activation request
 * text. The constructor only prepares endpoints and a root collection. Login must succeed before
 * most members are used, since they read _businessLayerProvider, which Login creates and registers
 * in ServiceLocator, where several methods fetch it again. Restriction text follows the static
 * ChooseLicenseUtilityModeState.SystemType, and keys and requests move to and from files as ASCII
 * text.
 */
using Norvivio.Bl.License;
using DynamicData.Kernel;
using DRAREREX.Application.Common;
using DRAREREX.Application.LicenseTool.BusinessLayer;
using DRAREREX.Application.LicenseTool.BusinessLayer.Commands;
using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.Application.LicenseTool.Pages;
using DRAREREX.Application.LicenseTool.States;
using DRAREREX.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Model;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using garvito.ngp.BusinessLayer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace DRAREREX.Application.LicenseTool.Factory
{
    public class LicenseBusinessLayerFacade : ILicenseBusinessLayerFacade, IDisposable
    {
        /// <summary>
        /// Used for every file read and write here; Encoding.ASCII writes characters outside ASCII
        /// as '?'.
        /// </summary>
        public static readonly Encoding DefaultEncoding = Encoding.ASCII;
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<LicenseBusinessLayerFacade>();
        private readonly ConnectionNode _hostNode;

        /// <summary>
        /// Stays null until Login succeeds, so members that dereference it throw
        /// NullReferenceException before then.
        /// </summary>
        private IBusinessLayerProvider _businessLayerProvider;
        private IRootCollection _rootCollection;
        private IRoot _root;

        /// <summary>
        /// Builds CORBA endpoints only when the node has none, so endpoints already present are
        /// kept. It registers a new CameraConfigurationRepository in ServiceLocator and creates the
        /// root collection without connecting; the connection is made in Login.
        /// </summary>
        public LicenseBusinessLayerFacade(ConnectionNode hostNode)
        {
            Log.Info(".ctor - Creating root");

            _hostNode = hostNode;
            if (hostNode.CorbaEndpoints.IsNullOrEmpty())
            {
                hostNode.BuildEndpoints();
            }

            ServiceLocator.RegisterInstance<ICameraConfigurationRepository>(new CameraConfigurationRepository());
            _rootCollection = new RootCollection(_hostNode);
        }

        public void Dispose()
        {
            ServiceLocator.UnregisterAndDispose(_businessLayerProvider);

            if (_root != null)
            {
                _root.Dispose();
                _root = null;
            }
        }

        /// <summary>
        /// Forwards subscriptions to the provider, so subscribing before Login has created it
        /// throws.
        /// </summary>
        public event EventHandler ConnectionToSponsorHostBroken
        {
            add { _businessLayerProvider.ConnectionToSponsorHostBroken += value; }
            remove { _businessLayerProvider.ConnectionToSponsorHostBroken -= value; }
        }

        public bool IsConnected { get; private set; }

        /// <summary>
        /// IsSystemUpgrade is true exactly when the license service status is Activated.
        /// </summary>
        public bool IsSystemUpgrade => isSystemActivated();
        public bool IsNoKey => isNoKey();

        public string CurrentHostProductTypeLocalizedString
        {
            get
            {
                // Returns the license status description only when a sponsor host is found,
                // otherwise an empty string.
                if (_businessLayerProvider.RootCollection.MainRoot.GetSponsorHost() != null) {
                    return _businessLayerProvider.RootCollection.MainRoot.License.LicenseStatusDescription;
                }
                return string.Empty;
            }
        }

        public ProductType ProductType => _businessLayerProvider.GetProductType();

        public ISecurityManager MainSecurityManager => _businessLayerProvider.MainSecurityManager;

        /// <summary>
        /// The order matters: connect, offer to join a domain, create and register the provider,
        /// then mark the facade connected. An AccessDeniedException returns a result carrying its
        /// code before any later step, so IsConnected stays false and no provider is created; other
        /// exceptions from Connect propagate to the caller.
        /// </summary>
        public AuthenticationResult Login(LoginPage loginPage)
        {
            AuthenticationResult result;
            try
            {
                result = CallHelper.RunSynchronously(() => _rootCollection.Connect(loginPage.UserName, loginPage.Password));
            }
            catch (AccessDeniedException e)
            {
                return new AuthenticationResult(e.Code);
            }

            // Runs before the provider exists, so it works on the root collection's main root
            // directly.
            addToDomainIfNeeded(_rootCollection.MainRoot, loginPage);

            createBusinessLayerProvider();

            IsConnected = true;

            return result;
        }

        private void createBusinessLayerProvider()
        {
            Log.Info("[LicenseBusinessLayerFacade]: ctor - Root created");

            // The provider is constructed through the UI-thread marshaller and registered only
            // afterwards, so the ServiceLocator lookups elsewhere in this class return this
            // instance.
            ServiceLocator.GetInstance<ISynchronizeInvoke>()
                .SyncMarshalToUIThreadIfRequired(() => { _businessLayerProvider = new BusinessLayerProvider(_rootCollection); });

            ServiceLocator.RegisterInstance(_businessLayerProvider);
        }

        public void Logout()
        {
            // The null-conditional call makes Logout do nothing when the main root has no security
            // manager.
            _rootCollection.MainRoot.SecurityManager?.Logout();
        }

        public void AfterLoginInitialization()
        {
            _businessLayerProvider.AfterLoginInitialization();
        }

        public void UpdateLicense()
        {
            _rootCollection.MainRoot.License.Update();
        }

        /// <summary>
        /// Does nothing when the root already reports a domain name. Otherwise it shows the
        /// new-domain dialog on the UI thread, owned by the login page, and waits for it. Any
        /// result other than OK yields null, and a null or empty name skips the add.
        /// </summary>
        private void addToDomainIfNeeded(IRootContainer root, LoginPage loginPage)
        {
            if (!root.DomainName.IsNullOrEmpty())
            {
                return;
            }

            var domainName = CallHelper.RunSynchronously(() =>
                CallHelper.AsyncMarshalToUiIfRequired(
                    () =>
                    {
                        using (var dialog =
                            new EnterNewDomainNameDialog(StringResources.HostNotInDomain_DescriptionFormat(_hostNode)))
                        {
                            return dialog.ShowDialog(loginPage) == DialogResult.OK ? dialog.DomainName : null;
                        }
                    }));

            if (!domainName.IsNullOrEmpty())
            {
                CallHelper.RunSynchronously(() => root.TryAddNodeToDomainAsync(domainName));
            }
        }

        /// <summary>
        /// True when any role of the current user is unrestricted; a user with no roles gives
        /// false.
        /// </summary>
        public bool IsAdminRole => _businessLayerProvider.MainSecurityManager.CurrentUser.Roles.Any(r => r.IsUnrestricted);

        public string GetCurrentProductId() => _businessLayerProvider.RootCollection.MainRoot.License.SerialNumber;

        /// <summary>
        /// Builds one DomainRestriction per node of the main root's domain; ToList builds each one
        /// once instead of on every enumeration.
        /// </summary>
        public IEnumerable<IDomainRestriction> GetDomainRestrictionsByDomainRestrictions() =>
            _businessLayerProvider.RootCollection.MainRoot
                .DomainComponentCollections.Nodes.Items
                .Select(getDomainRestrictionByDomainRestrictions).ToList();

        /// <summary>
        /// True as soon as one camera on any node reports VMDA recording available; no nodes or no
        /// cameras give false.
        /// </summary>
        public bool IsVmdaRecordingAvailable() =>
            _businessLayerProvider.RootCollection.MainRoot
                .DomainComponentCollections.Nodes.Items.Any(isVmdaRecordingAvailable);

        private static bool isVmdaRecordingAvailable(IHost host) => host.Cameras.Any(camera => camera.CheckVmdaRecordingAvailable());

        /// <summary>
        /// The restrictions text is the same in both branches, and isAutoGeneration only picks the
        /// document builder. The manual path passes every node name of the domain explicitly, while
        /// the automatic path targets all domain hosts without names. With ignoreAllRestrictions
        /// the restrictions text holds only spaces, one per entry.
        /// </summary>
        public string GetActivationRequest(
            IEnumerable<IDomainRestriction> enabledDomainRestrictions,
            string productId,
            bool isAutoGeneration,
            bool ignoreAllRestrictions = false)
        {
            var restrictionsString = buildRestrictionsStringForSpecifiedDomain(enabledDomainRestrictions, ignoreAllRestrictions);

            if (!isAutoGeneration)
            {
                return LSToolFacade.CreateLicenseDocumentForSpecificDomain(
                    _businessLayerProvider.RootCollection.MainRoot.DomainComponentCollections.Nodes.Items
                        .Select(o => o.Name).ToArray(),
                    buildAdressesString(_businessLayerProvider.RootCollection.MainRoot),
                    restrictionsString, productId);
            }

            return LSToolFacade.CreateLicenseDocumentForAllDomainHosts(
                buildAdressesString(_businessLayerProvider.RootCollection.MainRoot), restrictionsString, productId);
        }

        /// <summary>
        /// Needs the current host to be found among the domain nodes and otherwise returns an empty
        /// string. The request names only that host, uses a fixed restriction set and passes an
        /// empty product id.
        /// </summary>
        public string GetActivationRequestForObvetixStartActivation()
        {
            var currentHost = GetCurrentHost();
            if (currentHost == null)
            {
                return string.Empty;
            }

            var restrictionsString = getObvetixStartHostRestrictionsString(currentHost);

            return LSToolFacade.CreateLicenseDocumentForSpecificDomain(new[] { currentHost.Name },
            buildAdressesString(_businessLayerProvider.RootCollection.MainRoot), restrictionsString, string.Empty);
        }

        /// <summary>
        /// Joins the node's CORBA endpoints and the root connection's host name with a single
        /// comma.
        /// </summary>
        private string buildAdressesString(IRootContainer root)
        {
            return _hostNode.CorbaEndpoints + "," + root.ConnectionNode.HostName;
        }

        /// <summary>
        /// Fixed set of ALWAYS_PUSH 1 and CAMERA 4, so for a host named H the text is
        /// hosts.H.restr= followed by these two pairs separated by a comma.
        /// </summary>
        private string getObvetixStartHostRestrictionsString(IHost host)
        {
            return convertRestrictionsToString(new Dictionary<LicensedFeatureType, int>
            {
                {LicensedFeatureType.ALWAYS_PUSH, 1},
                {LicensedFeatureType.CAMERA, 4}
            }, host.Name);
        }

        /// <summary>
        /// Every SystemType gets CAMERA, ABANDONED_DEVICE (taken from TextCount), DEVICE_NVR and
        /// DEVICE_NVR_16. DEVICE_NVR is the sum of cameras and NVR16 devices, so 10 cameras and 2
        /// NVR16 give 12. The keys added in each path are all different, so Dictionary.Add never
        /// meets a duplicate.
        /// </summary>
        private static string convertDomainRestrictionToString(IDomainRestriction restriction)
        {
            var deviceNVRCount = restriction.CameraCount + restriction.DeviceNVR16Count;
            var restrictions = new Dictionary<LicensedFeatureType, int>
            {
                {LicensedFeatureType.CAMERA, restriction.CameraCount},
                {LicensedFeatureType.ABANDONED_DEVICE, restriction.TextCount},
                {LicensedFeatureType.DEVICE_NVR, deviceNVRCount},
                {LicensedFeatureType.DEVICE_NVR_16, restriction.DeviceNVR16Count}
            };
            // Standard adds nothing more. Full repeats the DEVICE_NVR sum under eight analytics
            // keys and adds the offline file, face and LPR counts. MomentQuest uses
            // MomentQuestCount for the eight keys and adds only the face and LPR counts.
            if (ChooseLicenseUtilityModeState.SystemType != SystemType.Standard)
            {
                if (ChooseLicenseUtilityModeState.SystemType == SystemType.Full)
                {
                    restrictions.Add(LicensedFeatureType.FACE_RECOGNITION_FACEVIDEOTRUCK, deviceNVRCount);
                    restrictions.Add(LicensedFeatureType.LPR_US8STATE, deviceNVRCount);
                    restrictions.Add(LicensedFeatureType.LPR_RUSSIA, deviceNVRCount);
                    restrictions.Add(LicensedFeatureType.LPR_RUSSIA_DEV, deviceNVRCount);
                    restrictions.Add(LicensedFeatureType.LPR_EUROPE, deviceNVRCount);
                    restrictions.Add(LicensedFeatureType.SMART_DETECTION, deviceNVRCount);
                    restrictions.Add(LicensedFeatureType.OFFLINE_ANALYTICS, deviceNVRCount);
                    restrictions.Add(LicensedFeatureType.NEUROTRACKER, deviceNVRCount);

                    restrictions.Add(LicensedFeatureType.OFFLINE_ANALYTICS_VIDEO_FILES_PROCESSING,
                        restriction.OfflineAnalyticsCount);
                    restrictions.Add(LicensedFeatureType.FACE_RECOGNITION_FACE_COUNT, restriction.FaceRealtimeCount);
                    restrictions.Add(LicensedFeatureType.LPR_RECOGNITION_NUMBER_COUNT, restriction.LPRRealtimeCount);
                }
                else if (ChooseLicenseUtilityModeState.SystemType == SystemType.MomentQuest)
                {
                    restrictions.Add(LicensedFeatureType.FACE_RECOGNITION_FACEVIDEOTRUCK,
                        restriction.MomentQuestCount);
                    restrictions.Add(LicensedFeatureType.LPR_US8STATE, restriction.MomentQuestCount);
                    restrictions.Add(LicensedFeatureType.LPR_RUSSIA, restriction.MomentQuestCount);
                    restrictions.Add(LicensedFeatureType.LPR_RUSSIA_DEV, restriction.MomentQuestCount);
                    restrictions.Add(LicensedFeatureType.LPR_EUROPE, restriction.MomentQuestCount);
                    restrictions.Add(LicensedFeatureType.SMART_DETECTION, restriction.MomentQuestCount);
                    restrictions.Add(LicensedFeatureType.OFFLINE_ANALYTICS, restriction.MomentQuestCount);
                    restrictions.Add(LicensedFeatureType.NEUROTRACKER, restriction.MomentQuestCount);

                    restrictions.Add(LicensedFeatureType.FACE_RECOGNITION_FACE_COUNT, restriction.FaceRealtimeCount);
                    restrictions.Add(LicensedFeatureType.LPR_RECOGNITION_NUMBER_COUNT, restriction.LPRRealtimeCount);
                }
            }

            // Separate from the branch above: the ten ACFA counts are added for every SystemType
            // ordered at or after Full in the enum, Full included.
            if (ChooseLicenseUtilityModeState.SystemType >= SystemType.Full)
            {
                restrictions.Add(LicensedFeatureType.ACFA, restriction.AcfaCount);
                restrictions.Add(LicensedFeatureType.ACFA_AREA, restriction.AcfaAreaCount);
                restrictions.Add(LicensedFeatureType.ACFA_CONTROLLER, restriction.AcfaControllerCount);
                restrictions.Add(LicensedFeatureType.ACFA_FENCE, restriction.AcfaFenceCount);
                restrictions.Add(LicensedFeatureType.ACFA_GROUP_AREA, restriction.AcfaGroupAreaCount);
                restrictions.Add(LicensedFeatureType.ACFA_LOCK, restriction.AcfaLockCount);
                restrictions.Add(LicensedFeatureType.ACFA_LOOP, restriction.AcfaLoopCount);
                restrictions.Add(LicensedFeatureType.ACFA_READER, restriction.AcfaReaderCount);
                restrictions.Add(LicensedFeatureType.ACFA_RELAY, restriction.AcfaRelayCount);
                restrictions.Add(LicensedFeatureType.ACFA_SENSOR, restriction.AcfaSensorCount);
            }

            return convertRestrictionsToString(restrictions, restriction.NodeName);
        }

        /// <summary>
        /// Puts hosts.&lt;host&gt;.restr= before the first pair and commas between later pairs,
        /// writing keys by their enum names. For host A with CAMERA 4 and ABANDONED_DEVICE 1, the
        /// text is hosts.A.restr= followed by CAMERA=4 and ABANDONED_DEVICE=1 joined by a comma. An
        /// empty dictionary yields an empty string with no prefix, so the host name is then unused.
        /// </summary>
        private static string convertRestrictionsToString(
            Dictionary<LicensedFeatureType, int> restrictions, string hostName)
        {
            var sb = new StringBuilder();
            foreach (var pair in restrictions)
            {
                // The length check also marks the first pair, because the prefix leaves the
                // builder non-empty after the first pass.
                if (sb.Length > 0)
                {
                    sb.Append(",");
                }
                else
                {
                    sb.AppendFormat("hosts.{0}.restr=", hostName);
                }

                sb.AppendFormat("{0}={1}", pair.Key, pair.Value);
            }

            return sb.ToString();
        }

        public string GetActivationKey() => _businessLayerProvider.RootCollection.MainRoot.License.LicenseKey;

        /// <summary>
        /// Uses the provider registered in ServiceLocator, not the field. Nodes whose RPC failed
        /// are only logged, and the result keeps just the entries that returned key info. The
        /// returned sequence is lazy, so the filter and the NodeLicenseStatus creation run when the
        /// caller enumerates it.
        /// </summary>
        public IEnumerable<NodeLicenseStatus> GetDomainStatus()
        {
            var root = ServiceLocator
                .GetInstance<IBusinessLayerProvider>()
                .RootCollection.MainRoot;

            if (root == null)
            {
                return Enumerable.Empty<NodeLicenseStatus>();
            }

            var domainStatus = root.License.GetDomainLicenseKeyInfo();
            // badNodes is deferred as well, so Any and JoinToString each enumerate domainStatus
            // again.
            var badNodes = domainStatus.Where(i => i.RpcFailure.IsNotNull()).Select(i => i.Node);
            if (badNodes.Any())
            {
                Log.Warn("Not all nodes returned key information: " + badNodes.JoinToString(", "));
            }

            return domainStatus.Where(i => i.KeyInfo.IsNotNull()).Select(item => new NodeLicenseStatus(item.Node, item.KeyInfo));
        }

        /// <summary>
        /// A null root or a false distribution result throws a plain Exception, which the
        /// LicenseFailedException handler does not catch, so it reaches the caller unchanged. Only
        /// a LicenseFailedException is logged and replaced by the exception from
        /// LicenseDistributingFailedError.
        /// </summary>
        public void DistributeActivationKey(string activationKey)
        {
            IRootContainer root;

            try
            {
                Log.Info("DistributeActivationKey - start key distribute");
                root = ServiceLocator
                    .GetInstance<IBusinessLayerProvider>()
                    .RootCollection.MainRoot;

                if (root == null)
                {
                    throw new Exception("Activation key distribution failed.");
                }

                var distributeResult = CallHelper.RunSynchronously(() => root.License.DistributeLicenseKeyAsync(activationKey));

                if (!distributeResult)
                {
                    throw new Exception("Activation key distribution failed.");
                }
                Log.Info("DistributeActivationKey - key distribute finished");
            }
            catch (LicenseFailedException e)
            {
                Log.Error(e, "Cannot distribute activation key.");
                throw LicenseStatusException.LicenseDistributingFailedError();
            }
        }

        /// <summary>
        /// The drop itself never throws out of this method: any exception is logged and false is
        /// returned, the same value as a drop that reports failure.
        /// </summary>
        public bool DeleteActivationKey()
        {
            var result = false;

            Log.Info("DeleteActivationKey - start key drop");
            
            try
            {
                result = CallHelper.RunSynchronously(() => _businessLayerProvider.RootCollection.MainRoot.License.DropLicenseKeyAsync());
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
            _businessLayerProvider.RootCollection.MainRoot.SetDomainDisplayName(newDomainName);
        }

        public void ExcludeFromDomain()
        {
            _businessLayerProvider.RootCollection.MainRoot.ExcludeHostFromDomain();
        }

        public string DomainName => _businessLayerProvider.RootCollection.MainRoot.DomainDisplayName;

        public string GetActivationKeyDataFromFile(string path) => loadTextFromFile(path);

        public void SaveActivationKey(string activationKey, string pathToSaveFile) =>
            saveTextToFile(pathToSaveFile, activationKey);

        public void SaveActivationRequest(string activationRequest, string pathToSaveFile) =>
            saveTextToFile(pathToSaveFile, activationRequest);

        /// <summary>
        /// ValueOrDefault gives null when no domain node has the current host name.
        /// </summary>
        public IHost GetCurrentHost()
        {
            var currentHostName = getCurrentHostName();

            return _businessLayerProvider.RootCollection.MainRoot.DomainComponentCollections.Nodes.Lookup(currentHostName).ValueOrDefault();
        }

        /// <summary>
        /// Returns an empty string before Login has created the provider. A sponsor host of
        /// LOCALHOST, in any letter case, is replaced by this machine's name, so the node lookup is
        /// keyed by a real host name; any other sponsor name is used as is.
        /// </summary>
        private string getCurrentHostName()
        {
            if (_businessLayerProvider != null)
            {
                string currentHostName;
                if ("LOCALHOST"
                    .Equals(_businessLayerProvider.RootCollection.MainRoot.SponsorHostName, StringComparison.OrdinalIgnoreCase)
                )
                {
                    currentHostName = Environment.MachineName;
                }
                else
                {
                    currentHostName =
                        _businessLayerProvider.RootCollection.MainRoot.SponsorHostName;
                }

                return currentHostName;
            }

            return string.Empty;
        }

        private bool isSystemActivated() => _rootCollection.MainRoot.License.ServiceStatus == LicenseServiceStatus.Activated;

        /// <summary>
        /// False whenever the current host is not among the domain nodes; otherwise true only for
        /// the NoKey, ExpiredSoftwareProtection and InvalidSoftwareKey statuses.
        /// </summary>
        private bool isNoKey() => GetCurrentHost() != null && (_rootCollection.MainRoot.License.ServiceStatus == LicenseServiceStatus.NoKey ||
                                                               _rootCollection.MainRoot.License.ServiceStatus == LicenseServiceStatus.ExpiredSoftwareProtection ||
                                                               _rootCollection.MainRoot.License.ServiceStatus == LicenseServiceStatus.InvalidSoftwareKey
            );

        /// <summary>
        /// Static, so it reaches the root through ServiceLocator. The host supplies only NodeName,
        /// and the counts come from the root license's feature list, so every node gets the same
        /// counts. The state is Activated only for an Activated license status and NoKey for any
        /// other status.
        /// </summary>
        private static IDomainRestriction getDomainRestrictionByDomainRestrictions(IHost host)
        {
            var root = ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.MainRoot;
            var restriction = new DomainRestriction(root,
                (root.License.ServiceStatus == LicenseServiceStatus.Activated)
                ? HostRestrictionState.Activated
                : HostRestrictionState.NoKey) { NodeName = host.Name };
            restriction.SetModuleCount(root.License.GetLicensedFeatures());

            return restriction;
        }

        /// <summary>
        /// Each entry is preceded by a space, so a non-empty result starts with one and an empty
        /// sequence gives an empty string. Normal entries use NodeName as the host label.
        /// </summary>
        private string buildRestrictionsStringForSpecifiedDomain(IEnumerable<IDomainRestriction> domainRestrictions, bool ignoreAllRestrictions)
        {
            var builder = new StringBuilder();
            foreach (var restrictions in domainRestrictions)
            {
                builder.Append(" ");
                if (ignoreAllRestrictions)
                {
                    builder.Append(convertRestrictionsToString(new Dictionary<LicensedFeatureType, int>(),
                        restrictions.DomainName));
                }
                else
                {
                    builder.Append(convertDomainRestrictionToString(restrictions));
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Relative paths resolve against the process's current directory. Any failure, such as
        /// invalid characters, is wrapped in a LocalizedException that keeps the original as its
        /// inner exception.
        /// </summary>
        private string getFullFilePath(string filePath)
        {
            Guard.ArgumentNotNull(filePath, nameof(filePath));

            try
            {
                return System.IO.Path.GetFullPath(filePath);
            }
            catch (Exception e)
            {
                throw new LocalizedException($"[LicenseBusinessLayerFacade]: The specified file path is incorrect: '{filePath}'.",
                    StringResources.Global_IncorrectFilePathFormat(filePath), e);
            }
        }

        /// <summary>
        /// Path errors come from getFullFilePath; read errors such as a missing file are wrapped
        /// with the resolved path.
        /// </summary>
        private string loadTextFromFile(string filePath)
        {
            Guard.ArgumentNotNull(filePath, nameof(filePath));

            var file = getFullFilePath(filePath);
            try
            {
                return System.IO.File.ReadAllText(file, DefaultEncoding);
            }
            catch (Exception e)
            {
                throw new LocalizedException($"[LicenseBusinessLayerFacade]: Error while loading data from file: '{file}'.", 
                    StringResources.Global_ErrorWhileLoadingDataFromFileFormat(file), e);
            }
        }

        private void saveTextToFile(string filePath, string textToSave)
        {
            Guard.ArgumentNotNull(filePath, nameof(filePath));
            Guard.ArgumentNotNull(textToSave, nameof(textToSave));

            var file = getFullFilePath(filePath);

            try
            {
                // Deletes any existing file before writing, so if the write then fails the earlier
                // file is already gone and the error is wrapped like any other.
                if (System.IO.File.Exists(file))
                {
                    System.IO.File.Delete(file);
                }

                System.IO.File.WriteAllText(file, textToSave, DefaultEncoding);
            }
            catch (Exception e)
            {
                throw new LocalizedException($"[LicenseBusinessLayerFacade]: Error while saving data to file: '{file}'.", 
                    StringResources.Global_ErrorWhileSavingDataToFileFormat(file), e);
            }
        }
    }
}
