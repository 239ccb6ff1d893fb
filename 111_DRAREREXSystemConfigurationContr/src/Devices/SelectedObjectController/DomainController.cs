/*
 * Runs the domain page of a device configuration dialog. It shows a tree whose first root node is
 * the domain and whose other root nodes are its hosts, and each of those nodes lists license
 * features with their allowed and acquired counts. The constructor prepares the tree icons and
 * refreshes the domain name when the object updates. Start subscribes to license restriction and
 * status events, batches them and queues them, and each event runs updateKeyTreeAsync. That method
 * rebuilds host nodes when the host set changes, fetches domain and host restrictions, turns them
 * into keyed virtual trees and redraws a node only when its tree differs from the cached one.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using System;
using System.Threading.Tasks;
using Norvivio.Bl.License;
using System.Reactive.Linq;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using garvito.ngp.BusinessLayer;
using DRAREREX.Framework.BaseUtils.Extensions;


using static DRAREREX.Framework.UI.LocalizableResources.StringResources;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
	public class DomainController : SelectedObjectController
	{
		/// <summary>
		/// Image key for the placeholder child shown under each host until its restrictions arrive;
		/// updateKeyTreeAsync repeats the same text as a literal, so both must change together.
		/// </summary>
		public const string LOADING_NODE_KEY = "LOADING_NODE";
		private const string FEATURE_DEVICE_IPINT = "DeviceIpint";
		private const string FEATURE_TAG_AND_TRACK_PRO = "TagAndTrackPro";
		private const string HIDE_ATTRIBUTE = "hide";
		private const int LICENSE_UPDATE_THROTTLE_MS = 100;
		/// <summary>
		/// Resource group passed to EnumExtensions.ToLocalizedString when the license attributes
		/// give no localized feature name.
		/// </summary>
		private const string LICENSE_FEATURE_TYPE = "LicenseFeatureType";
		private const string DEFAULT_LANGUAGE = "en";
		/// <summary>
		/// Fallback filter used by shouldShowFeature only when the license has no constraint
		/// attributes or they list no features; matching uses the default ordinal, case-sensitive
		/// string compare.
		/// </summary>
		private readonly List<string> _whiteFeatureList = new List<string>()
		{
			"AbandonedObject_norvivio",
			"AbandonedObjectStreet_vi",
			"AbandonedObject_vi",
			"ACFAAccessManager",
			"ACFAFence",
			"ACFAReader",
			"ACFASensor",
			"AgentOfControl",
			"ATMMonitoring",
			"AudioDetector_iv",
			"BarcodeDetector_vms",
			"CrowdDetector_tv",
			"DeviceIpint",
			"DeviceNVR16",
			"FaceRealtime",
			"FaceRealtimeExternal",
			"FaceRealtimeExternal_facecubeplus",
			"FaceRecognizerChannelBinding",
			"FaceTemperatureDetector_tevian",
			"FaceTracker_tevian",
			"FaceTracker_visionlabs",
			"FightDetector_vl",
			"FightDetector_roadar",
			"FireDetector",
			"GlobalTracking_vms",
			"Glowdetector_vms",
			"LineCrossing_norvivio",
			"LPRDetector_bioiris",
			"LPRDetector_intellivision",
			"LPRDetector_roadar",
			"LPRDetector_roadararchive",
			"LPRDetector_roadarparking",
			"LPRDetector_vit",
			"LPRRealtime",
			"MedicalMaskDetector_tevian",
			"MedicalMaskDetector_visionlabs",
			"MultimediaStorage_Space",
			"NeuralCounter",
			"NeuralFilter",
			"NeuralTracker",
			"ObjectFeaturesExtractor",
			"ObjectPresenceDetector",
			"ObjectStorageVolumeEncryption",
			"ObjectTracker",
			"ObjectTracker_vl",
			"PeopleCounter",
			"PoseDetector",
			"PPEDetector_norvivio",
			"PPEDetector_visionlabs",
			"PrivacyShield_norvivio",
			"QueueDetector",
			"SmokeDetector",
			"StoppedObject_vms",
			"TagAndTrackPro",
			"TextChannel",
			"TrafficAnalysis_roadar",
			"VehicleRecognition_iv",
			"VehicleRecognition_roadar",
			"VehicleSpeedCalculation_roadar",
			"VmdaChannelBinding",
			"VMDA_DB",
			"WaterLevelDetector",
			"VehicleRecognition_xr",
			"FloatingObjectsDetector",
			"CrowdDetector_va",
			"FaceTracker_va",
			"FaceTemperatureDetector_va",
			"MedicalMaskDetector_va",
			"DeviceNVR",
			"FaceTracker_thinkforce",
			"ObjectStorageVolumeProtection",
			"Linecrossing_vi",
			"Areacrossing_vi",
			"MotionDetector_vi",
			"AtypicalchangesDetector_vi",
			"FaceTracker_vi",
			"MedicalMaskDetector_vi",
			"CustomAlgorithm_vms",
			"MetaDetector",
			"AreaOccupancy_vms",
			"Plugin",
			"Scripts"
		};

		private readonly DomainControl _view;

		private readonly global::DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.IDeviceConfigurationDialog _dialog;

		private readonly IBusinessLayerProvider _businessLayerProvider;

		/// <summary>
		/// Root of the shown domain, set in Start; while it is null updateKeyTreeAsync returns at
		/// once. The localization and visibility lookups also read it.
		/// </summary>
		private IRootContainer _selectedRoot;

		/// <summary>
		/// Last drawn restriction tree per host, keyed by host name; entries are dropped when host
		/// nodes are rebuilt, so a re-added host counts as new and is always redrawn.
		/// </summary>
		private readonly Dictionary<string, CachedNodeData> _cachedNodeData = new Dictionary<string, CachedNodeData>();

		/// <summary>
		/// Last restriction tree drawn under the domain node; it is replaced rather than changed in
		/// place, and it starts empty so the first non-empty tree always differs.
		/// </summary>
		private Dictionary<string, CachedRestrictionData> _cachedDomainRestrictions = new Dictionary<string, CachedRestrictionData>();

		public DomainController(IRootConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog dialog, IDisplayableObject selectedObject, IBusinessLayerProvider bl) : base(rootConfigurableObject, dialog, selectedObject)
		{
			// This controller accepts only domain objects.
			CheckSelectedObject(DisplayableObjectType.Domain);
			_dialog = dialog;
			// Direct cast, so a dialog whose DomainControl is another type throws here.
			_view = (DomainControl)dialog.DomainControl;
			_businessLayerProvider = bl;
			// The tree refers to these images by key: "LicenseFeature", "LicenseFeatureError",
			// "Host" (the enum member name from ToString) and LOADING_NODE_KEY.
			ImageList imageList = new ImageList
			{
				ColorDepth = ColorDepth.Depth32Bit,
				ImageSize = _dialog.BaseStyle.TreeIconSize
			};
			imageList.Images.Add("LicenseFeature", _dialog.LicenseFeatureTypeIcon);
			imageList.Images.Add("LicenseFeatureError", _dialog.LicenseFeatureTypeErrorIcon);
			imageList.Images.Add(DisplayableObjectType.Host.ToString(), _dialog.HostIcon);
			IResourceManager instance = ServiceLocator.GetInstance<IResourceManager>();
			// Only the first listed resource is used; an empty list would throw when indexed at
			// zero.
			List<string> listOfComponentResources = new List<string>(instance.GetListOfComponentResources("WaitingLogoSmall"));
			Bitmap resource = instance.GetResource(listOfComponentResources[0]);
			imageList.Images.Add(LOADING_NODE_KEY, resource);
			_view.HIDTreeView.ItemHeight = _dialog.BaseStyle.TreeItemHeight;
			_view.HIDTreeView.ImageList = imageList;
			if (SelectedConfigurableObject != null)
			{
				// On each update the name box is refreshed, then domain info is requested again
				// for the root of the object's domain; a null domain or a missing root skips that
				// request.
				Cleanup.Add(SelectedConfigurableObject.Updated.Subscribe(delegate
				{
					setDomainName();
					IUnitTypeDescriptor unitTypeDescriptor = SelectedConfigurableObject.BusinessObject as IUnitTypeDescriptor;
					string domain = unitTypeDescriptor?.Domain;
					if (domain != null)
					{
						_businessLayerProvider.RootCollection.GetRoot(domain)?.TryGetDomainInfo();
					}
				}));
			}
		}

		public override void Start()
		{
			base.Start();
			_dialog.UpdateCommandAvailability(CommandAvailabilityParameterObject.AllDisabled);
			setDomainName();
			// Must be set before the event observables below are subscribed, because their add and
			// remove delegates read _selectedRoot at that time.
			_selectedRoot = _businessLayerProvider.RootCollection.GetRoot(SelectedConfigurableObject.BusinessObject.As<IUnitTypeDescriptor>().Domain);
			// Both license events are reduced to Unit so the two streams can be merged.
			IObservable<Unit> observable = from _ in Observable.FromEventPattern(delegate(EventHandler h)
				{
					_selectedRoot.License.LicenseRestrictionsChanged += h;
				}, delegate(EventHandler h)
				{
					_selectedRoot.License.LicenseRestrictionsChanged -= h;
				})
				select Unit.Default;
			IObservable<Unit> observable2 = from _ in Observable.FromEventPattern<DataEventHandler<(Norvivio.Bl.Events.LicenseServiceEvent.Types.Status status, Norvivio.Bl.Events.LicenseServiceEvent.ValueOneofCase? valueType)>, DataEventArgs<(Norvivio.Bl.Events.LicenseServiceEvent.Types.Status status, Norvivio.Bl.Events.LicenseServiceEvent.ValueOneofCase? valueType)>>(delegate(DataEventHandler<(Norvivio.Bl.Events.LicenseServiceEvent.Types.Status status, Norvivio.Bl.Events.LicenseServiceEvent.ValueOneofCase? valueType)> h)
				{
					_selectedRoot.License.LicenseStatusChanged += h;
				}, delegate(DataEventHandler<(Norvivio.Bl.Events.LicenseServiceEvent.Types.Status status, Norvivio.Bl.Events.LicenseServiceEvent.ValueOneofCase? valueType)> h)
				{
					_selectedRoot.License.LicenseStatusChanged -= h;
				})
				select Unit.Default;
			// Throttle emits only after 100 ms with no new event, so events at 0, 40 and 90 ms
			// cause one refresh at about 190 ms. FromAsync plus Concat runs the refreshes one
			// after another, so runs from this stream never overlap.
			Cleanup.Add(observable.Merge(observable2).Throttle(TimeSpan.FromMilliseconds(100.0)).ObserveOnMain()
				.Select(_ => Observable.FromAsync(updateKeyTreeAsync, CallHelper.MainScheduler))
				.Concat()
				.Subscribe());
			// Initial fill, started without awaiting so Start returns at once.
			updateKeyTreeAsync().ConfigureAwait(continueOnCapturedContext: false);
		}

		public override void Stop()
		{
			// Detaching the handler, clearing the nodes and emptying both caches lets a later
			// Start rebuild everything from scratch.
			_view.DomainName.TextChanged -= domainName_TextChanged;
			_view.HIDTreeView.Nodes.Clear();
			_cachedNodeData.Clear();
			_cachedDomainRestrictions.Clear();
			base.Stop();
		}

		private async Task updateKeyTreeAsync()
		{
			if (_selectedRoot == null)
			{
				return;
			}
			// Captured once so the whole run, including its awaited parts, uses the same root.
			IRootContainer root = _selectedRoot;
			IHost[] hostItems = _selectedRoot.DomainComponentCollections.Nodes.Items.ToArray();
			// Only host names are compared, not order or display text. For example, hosts {A, B}
			// against tree nodes {domain, A} differ, so every host node is rebuilt.
			HashSet<string> model = new HashSet<string>(hostItems.Select((IHost h) => h.Name));
			HashSet<string> source = new HashSet<string>(_view.HIDTreeView.Nodes.Cast<TreeNode>().Where((TreeNode n) => n.Name != root.DomainName)
				.Select((TreeNode n) => n.Name));
			if (!model.SetEquals(source))
			{
				_view.HIDTreeView.BeginUpdate();
				// The domain node is created only if it is missing and is always put at index 0,
				// because updateDomainRootNode treats the first root node as the domain.
				TreeNode treeNode = _view.HIDTreeView.Nodes.Find(root.DomainName, searchAllChildren: false).FirstOrDefault();
				if (treeNode == null)
				{
					treeNode = new TreeNode(root.DomainDisplayName)
					{
						ImageKey = "LicenseFeature",
						SelectedImageKey = "LicenseFeature",
						Name = root.DomainName
					};
					_view.HIDTreeView.Nodes.Insert(0, treeNode);
				}
				// ToList copies the matches so nodes can be removed while iterating; each removed
				// host also loses its cache entry.
				foreach (TreeNode item in _view.HIDTreeView.Nodes.Cast<TreeNode>().Where((TreeNode n) => n.Name != root.DomainName).ToList())
				{
					_view.HIDTreeView.Nodes.Remove(item);
					_cachedNodeData.Remove(item.Name);
				}
				IHost[] array = hostItems;
				// Hosts are added again in display-name order, each with a loading child that
				// stays until updateNodeRestrictions replaces it.
				foreach (IHost item2 in array.OrderBy((IHost h) => h.DisplayName))
				{
					TreeNode node = new TreeNode(item2.DisplayName)
					{
						ImageKey = "Host",
						SelectedImageKey = "Host",
						Name = item2.Name
					};
					TreeNode node2 = new TreeNode(Global_Loading)
					{
						ImageKey = "LOADING_NODE",
						SelectedImageKey = "LOADING_NODE"
					};
					node.Nodes.Add(node2);
					_view.HIDTreeView.Nodes.Add(node);
				}
				_view.HIDTreeView.EndUpdate();
				_view.HIDTreeView.ExpandAll();
			}
			ILicense license = root.License;
			_view.SerialNumber.Text = license.SerialNumber;
			// Demo licenses show no expiry text; other licenses show the end date in long date
			// format.
			_view.KeyExpiredText = (license.IsDemo ? "" : string.Format(DomainController_KeyExpired, license.EndsAt.ToLongDateString()));
			// On failure the helper returns null after logging, so the run continues with host
			// data only.
			Constraints domainConstraints = await getGlobalRestrictionsAsync(root);
			List<string> hostNames = hostItems.Select((IHost h) => h.Name).ToList();
			List<NodeRestriction> list = await getHostRestrictionsAsync(root, hostNames);
			// The domain node uses the domain constraints if they have entries; otherwise it uses
			// the first host Total with entries. For example, domain null, host A empty, host B
			// with 3 entries means B's Total is used, and hosts with empty totals fall back to it
			// too.
			Constraints constraints = ((domainConstraints?.Constraints_?.Count > 0) ? domainConstraints : list.Select((NodeRestriction r) => r.Restrictions?.Total).FirstOrDefault((Constraints c) => c?.Constraints_ != null && c.Constraints_.Count > 0));
			if (constraints != null)
			{
				// Leases of all hosts are pooled, so the domain node shows feature usage summed
				// across hosts.
				List<LeaseInfo> acquiredLeases = list.SelectMany(getAcquiredLeases).ToList();
				updateDomainRestrictions(constraints, root.DomainName, acquiredLeases, license.IsDemo);
			}
			foreach (NodeRestriction item3 in list)
			{
				updateNodeRestrictions(item3, license.IsDemo, constraints);
			}
		}

		private async Task<Constraints> getGlobalRestrictionsAsync(IRootContainer root)
		{
			try
			{
				// Any exception is logged and turned into null, which callers treat as no domain
				// constraints.
				return await root.License.GetGlobalRestrictionsAsync();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Failed loading global restrictions.");
				return null;
			}
		}

		private async Task<List<NodeRestriction>> getHostRestrictionsAsync(IRootContainer root, IEnumerable<string> hostNames)
		{
			// Hosts are queried at the same time. Failed lookups and null results are dropped, so
			// the list may be shorter than hostNames while keeping their order.
			return (await Task.WhenAll(hostNames.Select(async (string hostName) =>
			{
				try
				{
					return await root.License.GetNodeRestrictionAsync(hostName);
				}
				catch (Exception ex)
				{
					Log.Error(ex, "Failed loading restrictions for " + hostName + ".");
					return null;
				}
			}))).Where((NodeRestriction r) => r != null).ToList();
		}

		private static IEnumerable<LeaseInfo> getAcquiredLeases(NodeRestriction restriction)
		{
			// A missing Restrictions, Acquired or lease list yields an empty sequence instead of
			// null.
			IEnumerable<LeaseInfo> enumerable = restriction.Restrictions?.Acquired?.LeasesInfo_;
			return enumerable ?? Enumerable.Empty<LeaseInfo>();
		}

		private void updateNodeRestrictions(NodeRestriction restriction, bool isDemo, Constraints domainConstraints)
		{
			// Only top-level nodes are searched; a host without a node is skipped.
			TreeNode treeNode = _view.HIDTreeView.Nodes.Find(restriction.Node, searchAllChildren: false).FirstOrDefault();
			if (treeNode == null)
			{
				return;
			}
			try
			{
				// A host with no constraints of its own falls back to the constraints chosen for
				// the domain. A null Restrictions or Total throws here, and the catch below logs
				// it.
				Constraints constraints = ((restriction.Restrictions.Total.Constraints_.Count > 0) ? restriction.Restrictions.Total : domainConstraints);
				if (constraints == null)
				{
					return;
				}
				Dictionary<string, CachedRestrictionData> newVirtualTree = buildRestrictionsVirtualTree(constraints.Constraints_, getAcquiredLeases(restriction), isDemo);
				bool isNew = !_cachedNodeData.TryGetValue(restriction.Node, out CachedNodeData value);
				// A host's first update always draws, even an empty tree, so the loading
				// placeholder is replaced; later updates draw only when the tree changed.
				if (isNew)
				{
					value = new CachedNodeData();
					_cachedNodeData[restriction.Node] = value;
				}
				if (!isNew && !isTreeDifferent(newVirtualTree, value.Restrictions))
				{
					return;
				}
				applyRestrictionsToTreeNode(treeNode, newVirtualTree);
				value.Restrictions = newVirtualTree;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Failed updating host restrictions tree.");
			}
		}

		private void updateDomainRestrictions(Constraints constraints, string domainName, IEnumerable<LeaseInfo> acquiredLeases, bool isDemo)
		{
			TreeNode treeNode = _view.HIDTreeView.Nodes.Find(domainName, searchAllChildren: false).FirstOrDefault();
			if (treeNode == null)
			{
				return;
			}
			try
			{
				// Unlike hosts, the domain node is redrawn only on a difference from its cache,
				// which starts empty.
				Dictionary<string, CachedRestrictionData> dictionary = buildRestrictionsVirtualTree(constraints.Constraints_, acquiredLeases, isDemo);
				if (isTreeDifferent(dictionary, _cachedDomainRestrictions))
				{
					applyRestrictionsToTreeNode(treeNode, dictionary);
					_cachedDomainRestrictions = dictionary;
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Failed updating domain restrictions tree.");
			}
		}

		private Dictionary<string, CachedRestrictionData> buildRestrictionsVirtualTree(IEnumerable<Constraint> constraints, IEnumerable<LeaseInfo> acquiredLeases, bool isDemo)
		{
			Dictionary<string, CachedRestrictionData> dictionary = new Dictionary<string, CachedRestrictionData>();
			// Constraints with a count of zero or less, and features that shouldShowFeature
			// rejects, are left out of the tree.
			foreach (Constraint item in from c in constraints
				where c.Count > 0 && shouldShowFeature(c.Feature)
				select c)
			{
				// Acquired count is the sum of all lease counts for this feature, clamped to
				// int.MaxValue.
				int restrictionCount = getRestrictionCount(acquiredLeases, (LeaseInfo l) => l.Feature == item.Feature, (LeaseInfo r) => r.Count);
				int num = item.Count;
				string text;
				bool flag = restrictionCount > num;
				// Counts of modern features are hidden, and such features never show as exceeded.
				if (shouldHideCount(item))
				{
					text = "";
					flag = false;
				}
				else if (num == int.MaxValue)
				{
					flag = false;
					text = DomainControl_Restriction_Unlimited;
				}
				else
				{
					// Demo shows only the allowed count; otherwise actual against allowed. For
					// example, acquired 5 against allowed 4 adds the exceeded suffix and picks the
					// error icon.
					text = (isDemo ? $"{num}" : (string.Format(DomainControl_ActualVsAllowed, restrictionCount, num) + (flag ? (" (" + DomainControl_Exceeded + ")") : "")));
				}
				string imageKey = (isDemo || !flag) ? "LicenseFeature" : "LicenseFeatureError";
				string value = featureTypeText(item.Feature);
				// The feature name alone when there is no count text, otherwise "name: text".
				string displayText = (string.IsNullOrEmpty(text) ? value : (value + ": " + text));
				// Keyed by feature, so a repeated feature keeps only its last constraint.
				dictionary[item.Feature] = new CachedRestrictionData
				{
					Feature = item.Feature,
					TotalCount = num,
					AcquiredCount = restrictionCount,
					DisplayText = displayText,
					ImageKey = imageKey
				};
			}
			return dictionary;
		}

		private void applyRestrictionsToTreeNode(TreeNode treeNode, Dictionary<string, CachedRestrictionData> virtualTree)
		{
			// Children are replaced as a whole, sorted by display text, and each child is named by
			// its feature key.
			_view.HIDTreeView.BeginUpdate();
			treeNode.Nodes.Clear();
			treeNode.Nodes.AddRange(virtualTree.OrderBy((KeyValuePair<string, CachedRestrictionData> kv) => kv.Value.DisplayText).Select((KeyValuePair<string, CachedRestrictionData> kv) => new TreeNode(kv.Value.DisplayText)
			{
				Name = kv.Key,
				ImageKey = kv.Value.ImageKey,
				SelectedImageKey = kv.Value.ImageKey
			}).ToArray());
			_view.HIDTreeView.EndUpdate();
		}

		private void setDomainName()
		{
			// Updated notifications may come from another thread, so the call is sent back to the
			// control's thread.
			if (_view.DomainName.InvokeRequired)
			{
				_view.DomainName.BeginInvoke(new Action(setDomainName));
				return;
			}
			// The handler is detached while the text is set in code, so this assignment does not
			// write back to DisplayName; "Default" is shown as the localized default domain name.
			_view.DomainName.TextChanged -= domainName_TextChanged;
			_view.DomainName.Text = ((SelectedConfigurableObject.DisplayName == "Default") ? NGPObject_Domain_DefaultDisplayName : SelectedConfigurableObject.DisplayName);
			updateDomainRootNode(_view.DomainName.Text);
			_view.DomainName.TextChanged += domainName_TextChanged;
		}

		private void domainName_TextChanged(object sender, EventArgs e)
		{
			// User edits rename the object and retitle the domain node at once.
			SelectedConfigurableObject.DisplayName = _view.DomainName.Text;
			updateDomainRootNode(SelectedConfigurableObject.DisplayName);
		}

		private void updateDomainRootNode(string displayName)
		{
			if (_view.HIDTreeView.InvokeRequired)
			{
				_view.HIDTreeView.BeginInvoke(new Action(delegate
				{
					updateDomainRootNode(displayName);
				}));
				return;
			}
			// Assumes the first root node is the domain node, which updateKeyTreeAsync inserts at
			// index 0.
			TreeNode treeNode = _view.HIDTreeView.Nodes.Cast<TreeNode>().FirstOrDefault();
			if (treeNode != null)
			{
				treeNode.Text = displayName;
			}
		}

		private bool isTreeDifferent(Dictionary<string, CachedRestrictionData> virtualTree, Dictionary<string, CachedRestrictionData> cachedTree)
		{
			// With equal counts, finding every new key in the cache with an equal value proves
			// both trees hold the same entries.
			if (virtualTree.Count != cachedTree.Count)
			{
				return true;
			}
			foreach (KeyValuePair<string, CachedRestrictionData> item in virtualTree)
			{
				if (!cachedTree.TryGetValue(item.Key, out var value))
				{
					return true;
				}
				if (!item.Value.Equals(value))
				{
					return true;
				}
			}
			return false;
		}

		private static bool shouldHideCount(Constraint constraint)
		{
			// Modern features show only their name, with no counts.
			return LicenseFeatureProvider.IsModernFeature(constraint.Feature);
		}

		private static int getRestrictionCount<T>(IEnumerable<T> restrictions, Func<T, bool> where, Func<T, int> count)
		{
			long val;
			try
			{
				// The int Sum is checked and throws OverflowException. For example, leases of
				// 2,000,000,000 and 1,000,000,000 overflow and give int.MaxValue, which exceeds
				// any finite allowed count.
				val = restrictions.Where(where).Sum(count);
			}
			catch (OverflowException)
			{
				val = int.MaxValue;
			}
			return (int)Math.Min(int.MaxValue, val);
		}

		private string featureTypeText(string feature)
		{
			return getLocalizedFeatureName(feature);
		}

		private string getLocalizedFeatureName(string featureName)
		{
			if (string.IsNullOrEmpty(featureName))
			{
				return featureName;
			}
			// Names from the license's own attributes win; otherwise the name is looked up as a
			// localized resource.
			LicenseFeatureAttributes featureAttributes = _selectedRoot.License.ConstraintAttributes?.GetFeatureAttributes(featureName);
			if (featureAttributes != null)
			{
				string attributesLocalization = getLocalizationFromAttributes(featureAttributes);
				if (!string.IsNullOrEmpty(attributesLocalization))
				{
					return attributesLocalization;
				}
			}
			return EnumExtensions.ToLocalizedString(LICENSE_FEATURE_TYPE, featureName);
		}

		private string getLocalizationFromAttributes(LicenseFeatureAttributes featureAttributes)
		{
			if (featureAttributes?.Attributes == null)
			{
				return null;
			}
			// Lookup order is full culture name (e.g. "de-DE"), then its language ("de"), then
			// "en"; an empty value moves on to the next step.
			global::System.Globalization.CultureInfo culture = Culture;
			string name = culture.Name;
            if (!name.IsNullOrEmpty() && featureAttributes.HasAttribute(name, out var value) && !value.IsNullOrEmpty())
			{
				return value;
			}
			string twoLetterISOLanguageName = culture.TwoLetterISOLanguageName;
			if (!twoLetterISOLanguageName.IsNullOrEmpty() && featureAttributes.HasAttribute(twoLetterISOLanguageName, out value) && !value.IsNullOrEmpty())
			{
				return value;
			}
			if (featureAttributes.HasAttribute("en", out value) && !value.IsNullOrEmpty())
			{
				return value;
			}
			return null;
		}

		private bool shouldShowFeature(string featureName)
		{
			if (string.IsNullOrEmpty(featureName))
			{
				return false;
			}
			// Without license feature attributes the fixed list decides. With them, only features
			// that have attributes and are not marked hidden are shown.
			LicenseConstraintAttributes constraintAttributes = _selectedRoot?.License?.ConstraintAttributes;
			if (constraintAttributes == null || constraintAttributes.Features.Count == 0)
			{
				return _whiteFeatureList.Contains(featureName);
			}
			LicenseFeatureAttributes featureAttributes = constraintAttributes.GetFeatureAttributes(featureName);
			if (featureAttributes == null)
			{
				return false;
			}
			// A "hide" attribute hides the feature only when it parses as true; unparsable values
			// count as false.
			if (featureAttributes.HasAttribute("hide", out var value) && value.ParseFlagOrDefault(defaultValue: false))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Holds the restriction tree last drawn under one host node.
		/// </summary>
		private class CachedNodeData
		{
			public Dictionary<string, CachedRestrictionData> Restrictions { get; set; } = new Dictionary<string, CachedRestrictionData>();

		}

		/// <summary>
		/// Value compared by isTreeDifferent; a change in any field redraws the node.
		/// </summary>
		private class CachedRestrictionData
		{
			public string Feature { get; set; }

			public int TotalCount { get; set; }

			public int AcquiredCount { get; set; }

			public string DisplayText { get; set; }

			public string ImageKey { get; set; }

			public override bool Equals(object obj)
			{
				return obj is CachedRestrictionData cachedRestrictionData && Feature == cachedRestrictionData.Feature && TotalCount == cachedRestrictionData.TotalCount && AcquiredCount == cachedRestrictionData.AcquiredCount && DisplayText == cachedRestrictionData.DisplayText && ImageKey == cachedRestrictionData.ImageKey;
			}

			/// <summary>
			/// Built from the same five fields as Equals, so equal items hash alike.
			/// </summary>
			public override int GetHashCode()
			{
				return new object[5] { Feature, TotalCount, AcquiredCount, DisplayText, ImageKey }.GetHashForObjects();
			}
		}
	}
}
