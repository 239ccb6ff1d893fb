/*
 * Wraps a gRPC license service and exposes the license key, its status, its restrictions and
 * per-node constraints as cached, lazily fetched responses. The constructor subscribes to license
 * service events and calls Update, so every cached response exists before any property is read.
 * Each refresh replaces the Lazy holders, and the change checks force them at once, so the RPCs
 * run during the refresh and not on first property access. A change event is raised only when the
 * new response differs from the stored snapshot. Node queries fall back to figures computed from
 * the global restrictions when the server answers Unimplemented.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Norvivio.Bl.Events;
using Norvivio.Bl.License;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.NblServices.Iterators;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Contracts;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.Utility;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts.Connection;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;

namespace DRAREREX.BusinessLayer.NblServices;

public class License : ILicense, IDisposable
{
	/// <summary>
	/// Rx Throttle forwards an event only after 100 ms with no newer event, so in a burst only the
	/// last event is handled.
	/// </summary>
	private const int LICENSE_EVENT_THROTTLE_MS = 100;

	private readonly IBaseRootContainer _root;

	private readonly CancellationDisposable _defaultCancellation;

	private readonly CompositeDisposable _cleanup = new CompositeDisposable();

	private Lazy<LicenseKeyResponse> _keyResponse;

	private Lazy<LicenseKeyInfoResponse> _keyInfo;

	private Lazy<RestrictionsResponse> _restrictionsInfo;

	private Lazy<LicenseConstraintAttributes> _constraintAttributes;

	/// <summary>
	/// Snapshots of the last responses seen by the change checks; they start null, so the first
	/// refresh always counts as a change.
	/// </summary>
	private RestrictionsResponse _lastRestrictionsInfo;

	private LicenseKeyInfoResponse _lastKeyInfo;

	private LicenseKeyResponse _lastKeyResponse;

	private static readonly Type _featureTypeValue = typeof(LicensedFeatureType);

	private ILogger Log => Framework.BaseUtils.Logging.Log.WithContext<License>();

	public string LicenseKey => _keyResponse.Value.LicenseKey;

	public ValidPeriod ValidPeriod => _keyInfo.Value.ValidPeriod;

	/// <summary>
	/// TillTime takes precedence and is converted to local time; the older Till value is used only
	/// when TillTime is null, and DateTime.MinValue is returned when both are missing.
	/// </summary>
	public DateTime EndsAt
	{
		get
		{
			if (ValidPeriod?.TillTime != null)
			{
				return ValidPeriod.TillTime.ToDateTime().ToLocalTime();
			}
			if (ValidPeriod?.Till == null)
			{
				return DateTime.MinValue;
			}
			return MathHelper.ToLocalTime(Convert.ToDouble(ValidPeriod.Till));
		}
	}

	public bool IsDemo => ProductType.IsDemo();

	public ProductType ProductType
	{
		get
		{
			// A nonzero Type wins over the ProductType field; for example Type 0 with ProductType
			// 3 gives 3. Any value with no matching enum member maps to Unknown.
			int num = ((_keyInfo.Value.Type != 0) ? ((int)_keyInfo.Value.Type) : _keyInfo.Value.ProductType);
			if (!Enum.IsDefined(typeof(ProductType), num))
			{
				return ProductType.Unknown;
			}
			return (ProductType)num;
		}
	}

	public IList<Restriction> Restrictions => _restrictionsInfo.Value.Restrictions.Restrictions_;

	public IList<Restriction> AvailableRestrictions
	{
		get
		{
			// On the 4.60 branch an empty collection is returned, so callers that look up
			// available counts find nothing there.
			if (!NgpVersion.Is460Branch(_root))
			{
				return _restrictionsInfo.Value?.AvailableRestrictions.Restrictions_;
			}
			return new Google.Protobuf.Collections.RepeatedField<Restriction>();
		}
	}

	public string SerialNumber => _keyInfo.Value.SerialNumber;

	public bool IsExpiring => _keyInfo.Value.IsLicenseExpiring;

	public bool IsUnavailable => _keyInfo.Value.LsStatus == LicenseServiceStatus.Error;

	public LicenseServiceStatus ServiceStatus => _keyInfo.Value.LsStatus;

	public string LicenseStatusDescription
	{
		get
		{
			string text = ProductType.ToLocalizedString();
			// Falls back to the OEM name when the product type has no localized text.
			string text2 = (string.IsNullOrEmpty(text) ? _keyInfo.Value.OemName : text);
			// Demo licenses show either the name alone (when a status customization is set) or the
			// status alone; other licenses show "name - status".
			if (IsDemo)
			{
				if (!string.IsNullOrWhiteSpace(ManagementConsoleLicenseStatusOemCustomization.Customization))
				{
					return text2;
				}
				return ServiceStatus.ToLocalizedString();
			}
			return text2 + " - " + ServiceStatus.ToLocalizedString();
		}
	}

	/// <summary>
	/// Returns an empty attribute set when no status refresh has built the lazy holder yet.
	/// </summary>
	public LicenseConstraintAttributes ConstraintAttributes => _constraintAttributes?.Value ?? new LicenseConstraintAttributes(new Dictionary<string, LicenseFeatureAttributes>());

	/// <summary>
	/// Builds LicenseConstraintAttributes from protobuf ConstraintAttributes field.
	/// </summary>
	private LicenseConstraintAttributes buildConstraintAttributes()
	{
		// Reads the _keyInfo field when the lazy value is first evaluated, so it uses whichever
		// key info is current at that moment.
		Google.Protobuf.Collections.MapField<string, AttributesMap> constraintAttrs = _keyInfo?.Value?.ConstraintAttributes;
		if (constraintAttrs == null || constraintAttrs.Count == 0)
		{
			return new LicenseConstraintAttributes(new Dictionary<string, LicenseFeatureAttributes>());
		}
		Dictionary<string, LicenseFeatureAttributes> features = new Dictionary<string, LicenseFeatureAttributes>();
		constraintAttrs.ForEach(delegate(KeyValuePair<string, AttributesMap> kvp)
		{
			Dictionary<string, string> attributesDict = new Dictionary<string, string>();
			// A null attribute map still yields an entry for the feature, with an empty attribute
			// dictionary.
			kvp.Value?.Attributes?.ForEach(delegate(KeyValuePair<string, string> attr)
			{
				attributesDict[attr.Key] = attr.Value;
			});
			features[kvp.Key] = new LicenseFeatureAttributes(attributesDict);
		});
		return new LicenseConstraintAttributes(features);
	}

	public bool IsViewer => IsDemo && OemSpecialVendors.IsLorrifen;

	public event EventHandler LicenseRestrictionsChanged;

	public event DataEventHandler<(LicenseServiceEvent.Types.Status info, LicenseServiceEvent.ValueOneofCase? restriction)> LicenseStatusChanged;

	public License(IBaseRootContainer root)
	{
		_root = root;
		_defaultCancellation = new CancellationDisposable();
		_cleanup.Add(_defaultCancellation);
		// The try/catch inside the handler keeps exceptions out of the Rx subscriber callback; RPC
		// failures are logged at debug level and anything else as an error.
		_cleanup.Add(_root.NotificationService.LicenseServiceEvent.Connect().Throttle(TimeSpan.FromMilliseconds(LICENSE_EVENT_THROTTLE_MS)).Subscribe<LicenseServiceEvent>(delegate(LicenseServiceEvent e)
			{
				try
				{
					switch (e.ValueCase)
					{
						case LicenseServiceEvent.ValueOneofCase.RestrictionsUpdated:
							updateRestrictions();
							break;
						case LicenseServiceEvent.ValueOneofCase.Status:
							updateStatus(e.Status, e.ValueCase);
							break;
						default:
							// Event kinds other than the two above still refresh the status,
							// passing an empty Status and the event kind as the reason.
							updateStatus(new LicenseServiceEvent.Types.Status(), e.ValueCase);
							break;
					}
				}
				catch (RpcException ex2)
				{
					Log.Debug(ex2, "License service event handling skipped after a transient RPC failure.");
				}
				catch (Exception ex)
				{
					Log.Error(ex, "License service event handling failed.");
				}
			}));
		// Runs after the subscription is in place, so the first refresh raises both change events,
		// because the snapshots are still null.
		Update();
	}

	public async Task<bool> DropLicenseKeyAsync()
	{
		return (await _root.Grpc.ExecuteAsync(delegate(LicenseService.LicenseServiceClient client)
		{
			IBaseRootContainer root = _root;
			// Uses the Manage deadline; RPC errors propagate to the caller.
			return client.DropLicenseKeyAsync(new DropLicenseKeyRequest(), null, root.DeadlineService.Deadline(client, EServiceOpertions.Manage), _defaultCancellation.Token);
		}).ConfigureAwait(continueOnCapturedContext: false)).Dropped;
	}

	public async Task<string> CreateLicenseDocumentAsync(IList<string> nodes, IDictionary<string, string> attributes, IDictionary<string, Restrictions> nodeConstraints)
	{
		try
		{
			using IStreamCall<CreateLicenseDocumentResponse> call = _root.Grpc.GetStreamingCall(delegate(IGrpcClient<LicenseService.LicenseServiceClient> grpc)
			{
				LicenseService.LicenseServiceClient client = grpc.Client;
				IList<string> nodes2 = nodes;
				IDictionary<string, string> attributes2 = attributes;
				CreateLicenseDocumentRequest createLicenseDocumentRequest = new CreateLicenseDocumentRequest
				{
					Nodes =
					{
						nodes2
					},
					AssignAttributes =
					{
						attributes2
					}
				};
				createLicenseDocumentRequest.NodeConstraints.Add(nodeConstraints);
				// Asks the server to stream the document in 64 KB chunks, which are decoded and
				// appended in arrival order.
				createLicenseDocumentRequest.ChunkSizeKb = 64u;
				return client.CreateLicenseDocument(createLicenseDocumentRequest, null, grpc.Deadline, _defaultCancellation.Token);
			}, _root.DeadlineService, _defaultCancellation.Token, out var channelId);
			global::System.Text.StringBuilder stringBuilder = new global::System.Text.StringBuilder();
			while (await _root.Grpc.MoveNext(channelId, call).ConfigureAwait(continueOnCapturedContext: false))
			{
				CreateLicenseDocumentResponse current = call.ResponseStream.Current;
				stringBuilder.Append(global::System.Text.Encoding.UTF8.GetString(current.ChunkData.ToByteArray()));
			}
			return stringBuilder.ToString();
		}
		catch (RpcException ex)
		{
			// A cancelled call (for example after Dispose) discards any partial text and yields an
			// empty string; every other RPC error is rethrown.
			if (ex.Status.StatusCode != StatusCode.Cancelled)
			{
				throw;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// For each restriction, adds the available count minus the restriction's count, clamped to the
	/// range 0 to the available count. Example: available 10 and count 3 give 7; count 12 gives 0.
	/// Entries sharing a feature across vendors are summed.
	/// </summary>
	public Dictionary<LicensedFeatureType, int> GetLicensedFeatures()
	{
		Dictionary<LicensedFeatureType, int> result = new Dictionary<LicensedFeatureType, int>();
		foreach (Restriction rest in Restrictions)
		{
			int num = 0;
			// Unlimited entries (int.MaxValue) contribute 0.
			if (rest.Count != int.MaxValue)
			{
				int value = 0;
				// The available entry must match both feature and vendor; with no match the
				// available count is 0, so the entry contributes 0.
				Restriction restriction = AvailableRestrictions.FirstOrDefault((Restriction o) => o.Feature == rest.Feature && o.Vendor == rest.Vendor);
				if (restriction != null)
				{
					value = restriction.Count;
				}
				num = value - rest.Count;
				// Only reached when rest.Count is negative; for example available 10 and count -5
				// give 15, which is clamped to 10.
				if (num > value)
				{
					num = value;
				}
				else if (num < 0)
				{
					num = 0;
				}
			}
			if (result.ContainsKey(rest.Feature))
			{
				result[rest.Feature] += num;
			}
			else
			{
				result.Add(rest.Feature, num);
			}
		}
		return result;
	}

	public async Task<bool> DistributeLicenseKeyAsync(string activationKey)
	{
		try
		{
			// Any exception, including RPC failures, is swallowed and reported as false.
			return (await _root.Grpc.ExecuteAsync(delegate(LicenseService.LicenseServiceClient client)
			{
				DistributeLicenseKeyRequest distributeLicenseKeyRequest = new DistributeLicenseKeyRequest
				{
					Key = activationKey
				};
				IBaseRootContainer root = _root;
				return client.DistributeLicenseKeyAsync(distributeLicenseKeyRequest, null, root.DeadlineService.Deadline(client, EServiceOpertions.Manage), _defaultCancellation.Token);
			}).ConfigureAwait(continueOnCapturedContext: false)).Distributed;
		}
		catch (Exception)
		{
		}
		return false;
	}

	public IEnumerable<GetDomainLicenseKeyInfoResponse.Types.NodeResponse> GetDomainLicenseKeyInfo()
	{
		// Synchronous call; returns null on the 4.60 branch instead of querying the server.
		if (!NgpVersion.Is460Branch(_root))
		{
			return _root.Grpc.Execute((LicenseService.LicenseServiceClient client) => client.GetDomainLicenseKeyInfo(new GetDomainLicenseKeyInfoRequest(), null, _root.DeadlineService.Deadline(client, EServiceOpertions.Get), _defaultCancellation.Token)).Responses;
		}
		return null;
	}

	public async Task<Constraints> GetGlobalRestrictionsAsync()
	{
		try
		{
			return (await _root.Grpc.ExecuteAsync(delegate(LicenseService.LicenseServiceClient client)
			{
				IBaseRootContainer root = _root;
				return client.GetGlobalRestrictionsAsync(new GetGlobalRestrictionsRequest(), null, root.DeadlineService.Deadline(client, EServiceOpertions.Get), _defaultCancellation.Token);
			}).ConfigureAwait(continueOnCapturedContext: false)).Constraints;
		}
		catch (RpcException ex)
		{
			// Servers without this RPC answer Unimplemented, which maps to null; other errors are
			// rethrown.
			if (ex.StatusCode == StatusCode.Unimplemented)
			{
				return null;
			}
			throw;
		}
	}

	public async Task<NodeRestriction> GetNodeRestrictionAsync(string node)
	{
		GetNodeRestrictionsRequest getNodeRestrictions = new GetNodeRestrictionsRequest();
		getNodeRestrictions.Nodes.Add(new Node
		{
			Name = node
		});
		try
		{
			GetNodeRestrictionsIterator root = new GetNodeRestrictionsIterator(_root, _defaultCancellation.Token, getNodeRestrictions);
			try
			{
				// Only the first batch from the iterator is read, then searched for the requested
				// node name.
				IReadOnlyList<NodeRestriction> restrictions = await root.FirstOrDefaultAsync(_defaultCancellation.Token).ConfigureAwait(continueOnCapturedContext: false);
				return restrictions.FirstOrDefault((NodeRestriction r) => r.Node == node);
			}
			finally
			{
				// Disposes the iterator on every path, including exceptions and cancellation.
				if (root != null)
				{
					await root.DisposeAsync();
				}
			}
		}
		catch (RpcException ex)
		{
			if (ex.StatusCode != StatusCode.Unimplemented)
			{
				throw;
			}
			// Servers lacking per-node restrictions get an entry computed from the global
			// restriction lists instead.
			return createObsoleteRestriction(node);
		}
	}

	public async Task<Constraints> GetNodeConstraintsAsync(string node)
	{
		// Null when no entry matches the node or the entry has no restrictions.
		return (await GetNodeRestrictionAsync(node).ConfigureAwait(continueOnCapturedContext: false))?.Restrictions?.Total;
	}

	private NodeRestriction createObsoleteRestriction(string node)
	{
		// Starts with empty Total and Acquired lists, so a failure below still returns a
		// well-formed, possibly partial, entry.
		NodeRestriction nodeRestriction = new NodeRestriction
		{
			Node = node,
			Restrictions = new NodeRestrictions
			{
				Total = new Constraints(),
				Acquired = new LeasesInfo()
			}
		};
		try
		{
			List<Restriction> restrictionsTotal = Restrictions.ToList();
			List<Restriction> availableRestrictions = AvailableRestrictions.ToList();
			// Per distinct feature, counts are summed across vendors. Total gets the available sum
			// and Acquired gets available minus restricted; for example available 10+5 and
			// restricted 4 give Total 15 and Acquired 11. Features missing from either list are
			// skipped.
			restrictionsTotal.Select((Restriction r) => r.Feature).Distinct().ForEach(delegate(LicensedFeatureType feature)
			{
				List<Restriction> totalRestrictions = restrictionsTotal.Where((Restriction r) => r.Feature == feature).ToList();
				List<Restriction> availableRestrictions2 = availableRestrictions.Where((Restriction r) => r.Feature == feature).ToList();
				if (!totalRestrictions.IsNullOrEmpty() && !availableRestrictions2.IsNullOrEmpty())
				{
					string text = originalName(feature);
					int restrictionCount = getRestrictionCount(totalRestrictions);
					int restrictionCount2 = getRestrictionCount(availableRestrictions2);
					nodeRestriction.Restrictions.Total.Constraints_.Add(new Constraint
					{
						Feature = text,
						Count = restrictionCount2
					});
					nodeRestriction.Restrictions.Acquired.LeasesInfo_.Add(new LeaseInfo
					{
						Feature = text,
						Count = restrictionCount2 - restrictionCount
					});
				}
			});
		}
		catch (Exception ex)
		{
			// Errors, such as a feature without an original-name attribute, are logged and the
			// partial result is returned.
			Log.Error(ex, "Can't create Obsolete restriction for node: " + node);
		}
		return nodeRestriction;
	}

	internal static string originalName(LicensedFeatureType feature)
	{
		// Reads the protobuf original name of the enum member by reflection and lowercases it;
		// First throws if the member has no such attribute.
		return ((Google.Protobuf.Reflection.OriginalNameAttribute)_featureTypeValue.GetMember(feature.ToString()).First().GetCustomAttributes(typeof(Google.Protobuf.Reflection.OriginalNameAttribute), inherit: false)
			.First())
			.Name.ToLowerInvariant();
	}

	private static int getRestrictionCount(IEnumerable<Restriction> restrictions)
	{
		long val;
		try
		{
			// Summing as long avoids int overflow; for example two unlimited entries give
			// 4294967294.
			val = restrictions.Sum((Restriction r) => (long)r.Count);
		}
		catch (OverflowException)
		{
			val = int.MaxValue;
		}
		// Clamps to int.MaxValue, so the example above yields 2147483647.
		return (int)Math.Min(2147483647L, val);
	}

	public void Update()
	{
		// Restrictions are refreshed before the status, so the restrictions event is raised first.
		updateRestrictions();
		updateStatus();
	}

	private void updateRestrictions()
	{
		// A new Lazy replaces the old one, and the check below forces it at once. If the RPC
		// throws, Lazy caches that exception and every later read of Restrictions rethrows it
		// until the next refresh.
		_restrictionsInfo = new Lazy<RestrictionsResponse>(() => _root.Grpc.Execute(delegate(LicenseService.LicenseServiceClient client)
		{
			RestrictionsRequest request = new RestrictionsRequest();
			IBaseRootContainer root = _root;
			return client.Restrictions(request, null, root.DeadlineService.Deadline(client, EServiceOpertions.Get), _defaultCancellation.Token);
		}));
		// Protobuf messages compare by value, so an identical response raises no event.
		if (checkRestrictionChanges())
		{
			CallHelper.AsyncCall(this, this.LicenseRestrictionsChanged);
		}
	}

	private void updateStatus(LicenseServiceEvent.Types.Status status = null, LicenseServiceEvent.ValueOneofCase? reason = null)
	{
		_keyInfo = new Lazy<LicenseKeyInfoResponse>(() => _root.Grpc.Execute(delegate(LicenseService.LicenseServiceClient client)
		{
			LicenseKeyInfoRequest request = new LicenseKeyInfoRequest();
			IBaseRootContainer root = _root;
			return client.LicenseKeyInfo(request, null, root.DeadlineService.Deadline(client, EServiceOpertions.Get), _defaultCancellation.Token);
		}));
		_keyResponse = new Lazy<LicenseKeyResponse>(() => _root.Grpc.Execute(delegate(LicenseService.LicenseServiceClient client)
		{
			LicenseKeyRequest request = new LicenseKeyRequest();
			IBaseRootContainer root = _root;
			return client.LicenseKey(request, null, root.DeadlineService.Deadline(client, EServiceOpertions.Get), _defaultCancellation.Token);
		}));
		// Bridge: build typed LicenseConstraintAttributes from protobuf constraint_attributes field
		_constraintAttributes = new Lazy<LicenseConstraintAttributes>(buildConstraintAttributes);
		if (checkStatusChanges())
		{
			// The status and reason travel with the event; the constructor's call passes both as
			// null.
			CallHelper.AsyncCall(this, this.LicenseStatusChanged, (status, reason));
		}
	}

	private bool checkRestrictionChanges()
	{
		RestrictionsResponse newResult = _restrictionsInfo?.Value;
		if (_lastRestrictionsInfo != null && _lastRestrictionsInfo.Equals(newResult))
		{
			return false;
		}
		_lastRestrictionsInfo = newResult;
		return true;
	}

	private bool checkStatusChanges()
	{
		LicenseKeyInfoResponse newKeyInfo = _keyInfo?.Value;
		LicenseKeyResponse newKeyResponse = _keyResponse?.Value;
		// Both responses must match their snapshots for the refresh to count as unchanged; a
		// change in either updates both snapshots.
		if (_lastKeyInfo != null && _lastKeyResponse != null && _lastKeyInfo.Equals(newKeyInfo) && _lastKeyResponse.Equals(newKeyResponse))
		{
			return false;
		}
		_lastKeyInfo = newKeyInfo;
		_lastKeyResponse = newKeyResponse;
		return true;
	}

	public void Dispose()
	{
		// Ends the event subscription and cancels the shared token, which aborts in-flight calls
		// that were started with it.
		_cleanup.Dispose();
	}
}
