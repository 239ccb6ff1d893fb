/*
 * Works out which kinds of automatic rule can still be created and which devices are still free
 * for them. It reads hosts from the business layer domain and active rules from the auto rules
 * controller. Each Is...Available check reduces to Any() over a matching GetAvailable... query.
 * Those queries list activated devices and drop any that another active rule of the same kind
 * already holds. The optional rule argument leaves that rule out of the "used" set, so a rule
 * being edited still sees its own device as available. ProcessRuleChanged asks the other active
 * rules of the changed rule's type to reinitialize.
 */
namespace DRAREREX.System.Configuration.Controllers.Detectors.AutomaticRules
{
    using global::System.Linq;
    using global::System.Collections.Generic;

    using garvito.ngp.BusinessLayer;

    using DRAREREX.System.Configuration.Contracts.Detectors;
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules.ConcreteRules;
    using IRule = DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules.IRule;
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.Utility;
    using DRAREREX.BusinessLayer.Contracts.Domain.Component;

    public class RulesRestrictionController : IRulesRestrictionController
    {
        private readonly IBusinessLayerProvider _businessLayerProvider;
        private readonly IAutoRulesController _autoRulesController;
        #region Ctor

        public RulesRestrictionController(IBusinessLayerProvider businessLayerProvider, IAutoRulesController autoRulesController)
        {
            _businessLayerProvider = Guard.ArgumentNotNull(businessLayerProvider, "businessLayerProvider");
            _autoRulesController = Guard.ArgumentNotNull(autoRulesController, "autoRulesController");
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read anew on each access, so every query works on the controller's current rule list
        /// rather than a snapshot.
        /// </summary>
        private IEnumerable<IRule> activeRules => _autoRulesController.ActiveRules;

        #endregion

        #region Private method

        private IEnumerable<T> getRulesOfType<T>()
        {
            // OfType filters by runtime type, so a rule object implementing several rule
            // interfaces is counted under each of them.
            return activeRules.OfType<T>();
        }
        
        #endregion

        #region IRulesRestrictionController

        public void ProcessRuleChanged(IRule changedRule)
        {
            // A null argument is ignored and nothing is reinitialized.
            if (changedRule == null) return;

            // Comparison is by reference and by Type, so only the other rules of the same type are
            // touched, never the changed rule itself.
            foreach (var rule in activeRules.Where(rule => rule != changedRule && rule.Type == changedRule.Type))
            {
                rule.Reinitialize();
            }
        }

        public bool IsEmailRuleCreationAvailable()
        {
            return GetAvailableEmailNotifiers().Any();
        }

        public bool IsLayoutRuleCreationAvailable(IHost host)
        {
            // At most one layout rule: this is false as soon as any active layout rule exists,
            // even if the host has activated cameras.
            return !getRulesOfType<ILayoutRule>().Any() && GetAvailableCameras(host).Any();
        }

        public bool IsRecordToArchiveRuleCreationAvailable(IHost host)
        {
            // No rule is passed, so every existing record rule counts as occupying its camera and
            // archive pair.
            return GetAvailableCamerasWithArchives(host).Any();
        }

        public bool IsRelayRuleCreationAvailable()
        {
            // Free relays on either hosts or IP devices are enough to allow a relay rule.
            return GetAvailableRelaysOfHosts().Any() || GetAvailableRelaysOfIpDevices().Any();
        }

        public bool IsSmsRuleCreationAvailable()
        {
            return GetAvailableSmsNotifiers().Any();
        }

        public bool IsTelemetryRuleCreationAvailable()
        {
            return GetAvailableTelemetries().Any();
        }

        public bool IsVoiceRuleCreationAvailable()
        {
            return GetAvailableAudioNotifiers().Any();
        }

        public IEnumerable<KeyValuePair<IHost, INotifier>> GetAvailableEmailNotifiers()
        {
            // Flattens hosts into (host, notifier) pairs of activated mail notifiers; unlike
            // relays, existing rules do not remove any of them.
            var result = from host in _businessLayerProvider.Domain.Hosts
                         from mailNotifier in host.MailNotifiers
                         where mailNotifier.IsActivated
                         select new { host, mailNotifier };

            return result.Select(c => new KeyValuePair<IHost, INotifier>(c.host, c.mailNotifier));
        }

        public IEnumerable<KeyValuePair<IHost, INotifier>> GetAvailableSmsNotifiers()
        {
            var result = from host in _businessLayerProvider.Domain.Hosts
                         from smsNotifier in host.GsmNotifiers
                         where smsNotifier.IsActivated
                         select new { host, smsNotifier };

            return result.Select(c => new KeyValuePair<IHost, INotifier>(c.host, c.smsNotifier));
        }

        public IEnumerable<ICamera> GetAvailableCameras(IHost host)
        {
            // The host must be non-null, since its Cameras are enumerated directly.
            IEnumerable<ICamera> result = from camera in host.Cameras
                                          where camera.IsActivated
                                          select camera;
            return result;
        }

        public IEnumerable<ICamera> GetAvailableCamerasWithArchives(IHost host, IRecordToArchiveRule rule = null)
        {
            // A camera qualifies if at least one of its archives is still free. For example, with
            // archives A and B and a rule already recording the camera to A, the camera stays
            // listed through B. If both are taken, it is dropped unless one of them belongs to the
            // rule passed in.
            IEnumerable<ICamera> result = from camera in GetAvailableCameras(host)
                                          where (from archive in camera.Archives
                                                 where !isCameraAndArchiveUsed(camera, archive, rule)
                                                 select archive).Any()
                                          select camera;
            return result;
        }

        public IEnumerable<IArchive> GetAvailableArchiveForCamera(ICamera camera, IRecordToArchiveRule rule = null)
        {
            // Same per-archive test as above, listing the free archives of one camera rather than
            // filtering cameras.
            return from archive in camera.Archives
                   where !isCameraAndArchiveUsed(camera, archive, rule)
                   select archive;
        }
        public IEnumerable<KeyValuePair<IHost, IRelay>> GetAvailableRelaysOfHosts(IRelayRule rule = null)
        {
            // Passing the edited rule keeps its own relay selectable. The used set is lazy, so
            // active rules are scanned again for each relay checked.
            IEnumerable<IRelay> usedRelays = getUsedRelays(rule);

            var result = from host in _businessLayerProvider.Domain.Hosts
                         from relay in host.Equipment.Relays
                         where relay.IsActivated && !usedRelays.Contains(relay)
                         select new { host, relay };

            return result.Select(c => new KeyValuePair<IHost, IRelay>(c.host, c.relay));
        }

        public IEnumerable<KeyValuePair<IIpDevice, IRelay>> GetAvailableRelaysOfIpDevices(IRelayRule rule = null)
        {
            IEnumerable<IRelay> usedRelays = getUsedRelays(rule);

            // Same exclusion as for host relays, but pairs are keyed by the IP device that owns
            // the relay.
            var result = from host in _businessLayerProvider.Domain.Hosts
                         from ipDevice in host.IpDevices
                         from relay in ipDevice.Equipment.Relays
                         where relay.IsActivated && !usedRelays.Contains(relay)
                         select new { ipDevice, relay };

            return result.Select(c => new KeyValuePair<IIpDevice, IRelay>(c.ipDevice, c.relay));
        }

        public IEnumerable<KeyValuePair<IIpDevice, ITelemetry>> GetAvailableTelemetries(ITelemetryRule rule = null)
        {
            IEnumerable<ITelemetry> usedTelemetries = getUsedTelemetries(rule);

            // A PTZ is listed only if it has at least one preset. Its presets are fetched by
            // blocking on the async call for each PTZ while the result is enumerated.
            var result = from host in _businessLayerProvider.Domain.Hosts
                         from ipDevice in host.IpDevices
                         from ptz in ipDevice.Equipment.PTZs
                         where ptz.IsActivated && !usedTelemetries.Contains(ptz) && ptz.GetPresetsInfoAsync().Result.Any()
                         select new { ipDevice, ptz };

            return result.Select(c => new KeyValuePair<IIpDevice, ITelemetry>(c.ipDevice, c.ptz));
        }

        public IEnumerable<KeyValuePair<IHost, INotifier>> GetAvailableAudioNotifiers(IVoiceRule rule = null)
        {
            IEnumerable<INotifier> usedNotifiers = getUsedSpeakers(rule);

            // Camera speakers are taken only from activated cameras and are cast to INotifier so
            // they can be compared with the notifiers held by voice rules.
            var speakersOfCameras = from host in _businessLayerProvider.Domain.Hosts
                                    from camera in GetAvailableCameras(host)
                                    from speaker in camera.Equipment.Speakers
                                    where speaker.IsActivated && !usedNotifiers.Contains((INotifier)speaker)
                                    select new { host, speaker };

            var result = speakersOfCameras.Select(c => new KeyValuePair<IHost, INotifier>(c.host, (INotifier)c.speaker));

            var speakersOfHosts = from host in _businessLayerProvider.Domain.Hosts
                                  from speaker in host.AudioNotifiers
                                  where speaker.IsActivated && !usedNotifiers.Contains(speaker)
                                  select new { host, speaker };

            // Union puts host audio notifiers first, then camera speakers, and drops pairs equal
            // to one already yielded.
            result = speakersOfHosts.Select(c => new KeyValuePair<IHost, INotifier>(c.host, c.speaker)).Union(result);

           return result;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// True when some other record rule, not the one passed, already pairs this exact camera
        /// and archive by reference.
        /// </summary>
        private bool isCameraAndArchiveUsed(ICamera camera, IArchive archive, IRecordToArchiveRule recordRule)
        {
            return getRulesOfType<IRecordToArchiveRule>()
                   .Any(rule => rule != recordRule && rule.Camera == camera && rule.Archive == archive);
        }

        private IEnumerable<IRelay> getUsedRelays(IRelayRule relayRule)
        {
            // Rules with no relay chosen yet block nothing. The rule being edited is skipped so
            // its relay is not counted as used.
            return getRulesOfType<IRelayRule>()
                   .Where(rule => rule != relayRule && rule.Relay != null)
                   .Select(rule => rule.Relay);
        }

        private IEnumerable<ITelemetry> getUsedTelemetries(ITelemetryRule telemetryRule)
        {
            return getRulesOfType<ITelemetryRule>()
                   .Where(rule => rule != telemetryRule && rule.Telemetry != null)
                   .Select(rule => rule.Telemetry);
        }

        private IEnumerable<INotifier> getUsedSpeakers(IVoiceRule voiceRule)
        {
            // Same pattern for voice rules: the notifiers of other voice rules that have one set.
            return getRulesOfType<IVoiceRule>()
                   .Where(rule => rule != voiceRule && rule.Notifier != null)
                   .Select(rule => rule.Notifier);
        }

        #endregion

    }
}
