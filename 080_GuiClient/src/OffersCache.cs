/*
 * Builds, for each host, a lookup from offer type name to the offers of that type or of any of its
 * supertypes, using configuration packets fetched from a repository. OffersManager hands out one
 * HostOffersManager per host name, or a shared empty stub once offers are disabled. A
 * HostOffersManager syncs lazily: the first SelectByType after construction or ClearCache loads
 * the offer type hierarchy once, asks the repository only for packets that changed against the
 * cached versions, and rebuilds its OffersCache. OffersCache rewrites service reference properties
 * relative to the host and files each offer under its own type and all ancestor types.
 */
using ConfiguratorInterface;
using System.Collections.Generic;
using garvito.ngp.Common.Logging;
using System;
using System.Diagnostics;
using omg.org.CosTrading;
using garvito.ngp.Common;
using System.Linq;
using garvito.ru.InfraServer;
using garvito.ru.InfraServer._New;
using ConfigRepository = garvito.ru.InfraServer._New.ConfigRepository;

namespace GuiClient
{
	class OffersCache
	{
		/// <summary>
		/// Keyed by type name. An offer is added under its own type and under every type reached
		/// through the supertypes, so one offer can sit in several lists.
		/// </summary>
		private Dictionary<string, CachedOfferType> _offersMap;

		public OffersCache(Dictionary<string, SConfigPacket> packetsCache, RelativeNamesConverter nameConverter, Dictionary<string, List<string>> traderTypesInfo)
		{
			_offersMap = new Dictionary<string, CachedOfferType>();
			foreach (SConfigPacket p in packetsCache.Values)
			{
				// Regular offers and meta offers are cached the same way.
				foreach (var o in p.Offers.Concat(p.MetaOffers))
				{
					var offer = new Offer(null, o.Properties);
					Qualify(ref offer.properties, nameConverter);
					AddOfferTypeRecursive(o.Name, offer, traderTypesInfo);
				}
			}

			// Returned by SelectByType for any type that has no offers, so callers never get null.
			_dummy = new CachedOfferType();
		}

		private void AddOffersToMap(string type, Offer tradingOffer)
		{
			CachedOfferType offers;
			if (!_offersMap.TryGetValue(type, out offers))
			{
				offers = new CachedOfferType();
				_offersMap[type] = offers;
			}
			offers.offersList.Add(tradingOffer);
		}

		/// <summary>
		/// For example, if type A has supertypes [B] and B has [], the offer is stored under A and
		/// B. If a type is missing from traderTypesInfo, the offer is still stored under that type
		/// before the error is logged. There is no duplicate check, so a type reached along two
		/// paths gets the offer twice.
		/// </summary>
		private void AddOfferTypeRecursive(string typeName, Offer tradingOffer, Dictionary<string, List<string>> traderTypesInfo)
		{
			AddOffersToMap(typeName, tradingOffer);
			List<string> superTypes;
			if (!traderTypesInfo.TryGetValue(typeName, out superTypes))
			{
				Log.Error("Can't find description of offer type: {0}", typeName);
				return;
			}
			foreach (string name in superTypes)
				AddOfferTypeRecursive(name, tradingOffer, traderTypesInfo);
		}

		public IUnitypeOffers SelectByType(string typeName)
		{
			CachedOfferType offers;
			if (_offersMap.TryGetValue(typeName, out offers))
				return offers;
			return _dummy;
		}

		private CachedOfferType _dummy;

		/// <summary>
		/// Only alias-typed values whose type id is the ServiceReference or ServiceReferenceSeq id
		/// are rewritten through the converter, keeping the original type code. An
		/// IndexOutOfRangeException from the converter is logged, and that property keeps its old
		/// value.
		/// </summary>
		private static void Qualify(ref _Property[] props, RelativeNamesConverter cvt)
		{
			for (int i = 0; i < props.Length; i++)
				if (props[i].value.Type.kind() == omg.org.CORBA.TCKind.tk_alias)
				{
					try
					{
						if (props[i].value.Type.id() == "IDL:garvito.ru/InfraServer/ServiceReference:1.0")
							props[i].value = new omg.org.CORBA.Any(cvt.Qualify((string)props[i].value.Value), props[i].value.Type);
						else if (props[i].value.Type.id() == "IDL:garvito.ru/InfraServer/ServiceReferenceSeq:1.0")
							props[i].value = new omg.org.CORBA.Any(cvt.Qualify((string[])props[i].value.Value), props[i].value.Type);
					}
					catch (IndexOutOfRangeException err)
					{
						if (props[i].value.Type.id() == "IDL:garvito.ru/InfraServer/ServiceReference:1.0")
							Log.Error("Can't qualify: {0}, {1}", (string)props[i].value.Value, err);
						else
							Log.Error("Can't qualify property {0}", err);
					}
				}
		}
	}

	class DummyHostOffers : IHostOffers
	{
		CachedOfferType _dummy = new CachedOfferType();
		public IUnitypeOffers SelectByType(string type)
		{
			return _dummy;
		}
	}

	class OffersManager : IOffersManager
	{
		Robust<ConfigRepository> _configRepository;
		Robust<Dictionary> _dictionary;
		DummyHostOffers _dummy = new DummyHostOffers();

		Object _syncObject = new Object();
		Dictionary<string, HostOffersManager> _hostsMap = new Dictionary<string, HostOffersManager>();
		/// <summary>
		/// Once set this is never cleared, but managers registered before it was set keep serving
		/// offers.
		/// </summary>
		bool _disabled = false;
		public OffersManager(Robust<ConfigRepository> configRepository, Robust<Dictionary> dictionary)
		{
			_configRepository = configRepository;
			_dictionary = dictionary;
		}

		/// <summary>
		/// The same host name always yields the same manager instance, so its cache is shared by
		/// all callers.
		/// </summary>
		public IHostOffers RegisterHost(string hostName)
		{
			lock (_syncObject)
			{
				if (_disabled)
					return _dummy;

				HostOffersManager host;
				if (!_hostsMap.TryGetValue(hostName, out host))
				{
					host = new HostOffersManager(_configRepository, _dictionary, hostName);
					_hostsMap[hostName] = host;
				}

				return host;
			}
		}

		/// <summary>
		/// Only marks each host stale; the reload happens on that host's next SelectByType.
		/// </summary>
		public void ClearCache()
		{
			lock (_syncObject)
			{
				foreach (var host in _hostsMap.Values)
					host.ClearCache();
			}
		}

		public void DisableOffers()
		{
			lock(_syncObject)
				_disabled = true;
		}
	}

	class HostOffersManager : IHostOffers
	{
		Robust<ConfigRepository> _configRepository;
		Robust<Dictionary> _dictionary;
		string _hostName;
		OffersCache _cache;
		RelativeNamesConverter _nameConverter;
		/// <summary>
		/// Keyed by the normalized ObjectName string. It persists across syncs, so its versions let
		/// the repository return only what changed.
		/// </summary>
		Dictionary<string, SConfigPacket> _packetsCache = new Dictionary<string, SConfigPacket>();
		Dictionary<string, List<string>> _traderTypesInfo = new Dictionary<string, List<string>>();

		public HostOffersManager(Robust<ConfigRepository> configRepository, Robust<Dictionary> dictionary, string host)
		{
			_configRepository = configRepository;
			_hostName = host;
			_dictionary = dictionary;
			// Service references in offers are qualified relative to this host.
			_nameConverter = new RelativeNamesConverter(new ObjectName(ENameType.NameTypeHost, string.Empty, _hostName));
		}

		public IUnitypeOffers SelectByType(string typeName)
		{
			lock (_lock)
			{
				// Syncing and reading happen under one lock, so concurrent callers trigger at most
				// one rebuild and never see a half-built cache.
				sync();
				return _cache.SelectByType(typeName);
			}
		}

		bool _inSync = false;
		public void ClearCache()
		{
			lock (_lock)
			{
				Log.Info("[OffersCache] mark sync false for {0}", _hostName);
				_inSync = false;
			}
		}

		readonly object _lock = new object();
		/// <summary>
		/// Must be called under _lock.
		/// </summary>
		void sync()
		{
			if (_inSync)
				return;

			Log.Info("[OffersCache] Loading offers for node {0}", _hostName);
			loadTraderTypes();
			Stopwatch timer = Stopwatch.StartNew();
			_configRepository.ExecuteMethod((ConfigRepository repo) =>
			{
				// Lists every cached packet with its version, plus every repository name not yet
				// cached with an empty version so that it comes back in full. Both sides use
				// ObjectName.Parse(...).ToString() keys so that they match.
				var fakeInfo = new Dictionary<string, SConfigPacketInfo>();

				foreach (var p in _packetsCache)
					fakeInfo[p.Key] = new SConfigPacketInfo(p.Value.Version, p.Value.ServiceName);

				foreach (var name in repo.GetAllNames())
				{
					var service = ObjectName.Parse(name).ToString();
					if (!fakeInfo.ContainsKey(service))
						fakeInfo[service] = new SConfigPacketInfo(new SPacketVersion(""), name);
				}
				var changed = repo.GetChangedConfig(fakeInfo.Values.ToArray(), 12);
				foreach (var p in changed)
				{
					var serviceName = ObjectName.Parse(p.ServiceName).ToString();

					// A zero Mask removes the packet from the cache; any other value replaces it.
					if ((int)(p.Mask) != 0)
						_packetsCache[serviceName] = p;
					else
						_packetsCache.Remove(serviceName);
				}

				// The cache is rebuilt from all cached packets, not just the changed ones.
				_cache = new OffersCache(_packetsCache, _nameConverter, _traderTypesInfo);
			}, (Exception e) =>
			{
				Log.Error("Can't sync with host name: {0} error {1}", _hostName, e);
				// If this exception escapes ExecuteMethod, the lines after it are skipped and
				// _inSync stays false, so the next call retries.
				throw e;
			});

			timer.Stop();
			Log.Info("[OffersCache] Offers cached for node {0}. Took {1} ms this:{2}", _hostName, timer.ElapsedMilliseconds, this.GetHashCode());
			_inSync = true;
		}

		private void loadTraderTypes()
		{
			// The hierarchy is loaded only while empty, so an empty result from the dictionary
			// makes the next sync try again.
			if (_traderTypesInfo.Count != 0)
				return; // load once for application lifetime

			_dictionary.ExecuteMethod((Dictionary d) =>
			{
				foreach (var info in d.DescribeOfferTypes())
					_traderTypesInfo[info.TypeName] = info.SuperTypes.ToList();
			});
		}
	}
}
