/*
 * Edits one automatic rule that switches a relay for a set duration, backed by a relay drop-down
 * and a duration field. The constructor fills the relay list from the restriction controller, then
 * loads the relay and duration from an existing SwitchRelay or picks defaults, and only then
 * subscribes to business-layer change events. Each later change to IP devices, relays, relay
 * activation or relay names rebuilds the list through Reinitialize, which keeps the chosen relay
 * by its name. ApplyCurrentValuesToRule hands the result to the collector, and Dispose removes
 * every handler the class added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog.RuleProperties;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using static garvito.ngp.BusinessLayer.RuleAction;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules.ConcreteRules;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace DRAREREX.System.Configuration.Controllers.Detectors.AutomaticRules.ConcreteRules
{
    public class RelayRule : RuleBase, IRelayRule
    {
        private readonly IBusinessLayerProvider _businessLayerProvider;
        private readonly RulesContainerOwner _ownerObject;

        /// <summary>
        /// Null for a new rule. ApplyCurrentValuesToRule replaces it whenever the rule has been
        /// edited.
        /// </summary>
        private SwitchRelay? _switchRelay;
        private readonly ComboRulePropertyView<IRelay> _relayProperty;
        private readonly TimeRulePropertyView _durationProperty;

        /// <summary>
        /// Name of the last selected relay, used to find the same relay again after the list is
        /// rebuilt, because the rebuilt list may hold different relay objects.
        /// </summary>
        private string _currentRelayName;
        /// <summary>
        /// First relay of the owner's parent IP device, set by RefillBusinessObjects and read only
        /// when choosing the default relay for a new rule.
        /// </summary>
        private IRelay _fistRelayOfOwner;

        /// <summary>
        /// The duration field accepts 1 second to 23:59:59, and a new rule starts at 1 minute.
        /// </summary>
        private readonly TimeSpan defaultDuration = TimeSpan.FromMinutes(1);
        private readonly TimeSpan minimumDuration = TimeSpan.FromSeconds(1);
        private readonly TimeSpan maximumDuration = new TimeSpan(23, 59, 59);

        public RelayRule(IBusinessLayerProvider provider, IRulesRestrictionController restrictionController, SwitchRelay? rule, RulesContainerOwner ownerObject)
            : base(restrictionController)
        {
            _businessLayerProvider = Guard.ArgumentNotNull(provider, "domain");
            _ownerObject = Guard.ArgumentNotNull(ownerObject, "ownerObject");
            _switchRelay = rule;
            _fistRelayOfOwner = null;
            Name = StringResources.AutomaticRule_SwitchingRelay;

            // Relay 
            _relayProperty = AutomaticRulesControlsFactory.CreateComboPropertyView<IRelay>(false);
            _relayProperty.Description = StringResources.AutomaticRule_SwitchingRelay_SwitchRelayFieldName;
            AddAndSubscribeProperty(_relayProperty);
            _relayProperty.PropertyValueChanged += relayProperty_PropertyValueChanged;

            // DURATION
            _durationProperty = AutomaticRulesControlsFactory.CreateTimeRulePropertyView(minimumDuration, maximumDuration, false, null);
            _durationProperty.Description = StringResources.AutomaticRule_SwitchingRelay_AtTheTimeFieldName;
            AddAndSubscribeProperty(_durationProperty);

            // Must run before selectDefaultRelay, which reads the _fistRelayOfOwner value this
            // call sets.
            RefillBusinessObjects();

            if (_switchRelay.HasValue)
            {
                _relayProperty.Value = _switchRelay.Value.Relay;
                _currentRelayName = _switchRelay.Value.Relay.Name;
                _durationProperty.Value = new ValueContainer<TimeSpan>(_switchRelay.Value.Duration);
            }
            else
            {
                selectDefaultRelay();
                _durationProperty.Value = new ValueContainer<TimeSpan>(defaultDuration);
            }

            // Subscribing only after the initial values are set means the business-layer events
            // can't call Reinitialize on a half-built rule.
            subscribeToChangeEvents();

            IsFullyCreated = true;
        }

        #region Properties

        public IRelay Relay
        {
            get
            {
                return _relayProperty.Value;
            }
        }

        #endregion

        #region IRule Members

        public override void Dispose()
        {
            // The provider's observers hold delegates to this rule, so without this an undisposed
            // rule would keep calling Reinitialize.
            unsubscribeFromChangeEvents();
            _relayProperty.PropertyValueChanged -= relayProperty_PropertyValueChanged;
            base.Dispose();
        }

        public override RuleType Type
        {
            get
            {
                return RuleType.SwitchRelayRule;
            }
        }

        protected override void ApplyCurrentValuesToRule(IAutomaticRulesCollector collector)
        {
            // An untouched rule passes its original value, which may be null, back to the
            // collector unchanged instead of rebuilding it from the fields.
            if (EditingStatus == EditingStatus.Unchanged)
            {
                collector.CollectSwitchRelayRule(_switchRelay);
                return;
            }
            _switchRelay = collector.CollectSwitchRelayRule(_relayProperty.Value, _durationProperty.Value.Value);
        }

        public override void Reinitialize()
        {
            IsReinitializing = true;
            // If nothing is selected, the earlier name is kept, so a relay that briefly left the
            // list can be selected again when it comes back.
            _currentRelayName = _relayProperty.Value == null ? _currentRelayName : _relayProperty.Value.Name;
            
            base.Reinitialize();

            if (!String.IsNullOrEmpty(_currentRelayName))
            {
                // Matches by display name. If no relay has that name, FirstOrDefault yields null
                // and the selection is cleared.
                _relayProperty.Value = _relayProperty.Values.FirstOrDefault(value => value.Name == _currentRelayName);
            }

            IsReinitializing = false;
        }

        /// <summary>
        /// Host relays are labelled by host and IP-device relays by camera or device. Union drops
        /// pairs equal in both label and relay.
        /// </summary>
        protected sealed override void RefillBusinessObjects()
        {
            var relaysOfIpDevices = RestrictionController.GetAvailableRelaysOfIpDevices(this);
            var relaysOfHosts = RestrictionController.GetAvailableRelaysOfHosts(this)
                .Select(pair => new KeyValuePair<string, IRelay>(getRelayLongName(pair.Key, pair.Value), pair.Value));

            var availableRelays =
                relaysOfHosts.Union(relaysOfIpDevices.Select(pair => new KeyValuePair<string, IRelay>(getRelayLongName(_businessLayerProvider, pair.Key, pair.Value), pair.Value)));

            _relayProperty.UpdateList(availableRelays.ToList());
            // When the owner's parent has no relays, FirstOrDefault returns a default pair whose
            // Value is null, so no default relay is chosen.
            _fistRelayOfOwner = relaysOfIpDevices.FirstOrDefault(pair => pair.Key == _ownerObject.Parent).Value;
        }

        private void selectDefaultRelay()
        {
            if (_fistRelayOfOwner != null)
            {
                _relayProperty.Value = _fistRelayOfOwner;
            }
        }

        #endregion

        /// <summary>
        /// Labels a relay by the first camera on any host that uses this IP device, or by the
        /// device itself if no camera does. Without the naming service, a device "Gate" with relay
        /// "R1" gives "Gate/R1".
        /// </summary>
        private string getRelayLongName(IBusinessLayerProvider provider, IIpDevice ipDevice, IRelay relay)
        {
            var camera = provider.Domain.Hosts.SelectMany(host => host.Cameras, (host, camera) => new {host, camera})
                .Where(c => c.camera.IpDevice == ipDevice).Select(c => c.camera).FirstOrDefault();
            if (camera == null)
            {
                return IsNamingServiceAvailable ? NamingService.GetLongDisplayName(relay, ipDevice) : String.Format("{0}/{1}", ipDevice.DisplayName, relay.Name);
            }
            return IsNamingServiceAvailable ? NamingService.GetLongDisplayName(relay, camera) : String.Format("{0}/{1}", camera.DisplayName, relay.Name);
        }

        private string getRelayLongName(IHost host, IRelay relay)
        {
            // Without the naming service this variant uses the host's Name, not a display name, so
            // host "Server" with relay "R2" gives "Server/R2".
            return IsNamingServiceAvailable ? NamingService.GetLongDisplayName(relay, host) : String.Format("{0}/{1}", host.Name, relay.Name);
        }

        #region Modifications 

        private void subscribeToChangeEvents()
        {
            var collectionChangedNotifier = _businessLayerProvider.ComponentCollectionChangedObserver;
            var propertiesChangedNotifier = _businessLayerProvider.ComponentPropertiesChangedObserver;

            collectionChangedNotifier.IpDeviceCollectionChanged += collectionChangedEvents_IpDeviceCollectionChanged;
            collectionChangedNotifier.RelayCollectionChanged += collectionChangedEvents_RelayCollectionChanged;
            propertiesChangedNotifier.IsActivatedChanged += componentPropertiesChangedObserver_IsActivatedChanged;
			propertiesChangedNotifier.DisplayNameChanged += componentPropertiesChangedObserver_DisplayNameChanged;
        }

        private void unsubscribeFromChangeEvents()
        {
            var collectionChangedNotifier = _businessLayerProvider.ComponentCollectionChangedObserver;
            var propertiesChangedNotifier = _businessLayerProvider.ComponentPropertiesChangedObserver;

            collectionChangedNotifier.IpDeviceCollectionChanged -= collectionChangedEvents_IpDeviceCollectionChanged;
            collectionChangedNotifier.RelayCollectionChanged -= collectionChangedEvents_RelayCollectionChanged;
            propertiesChangedNotifier.IsActivatedChanged -= componentPropertiesChangedObserver_IsActivatedChanged;
			propertiesChangedNotifier.DisplayNameChanged -= componentPropertiesChangedObserver_DisplayNameChanged;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Any change of the selected relay marks the rule as changed.
        /// </summary>
        private void relayProperty_PropertyValueChanged(object sender, EventArgs e)
        {
            ProcessRuleChanged();
        }

        private void collectionChangedEvents_IpDeviceCollectionChanged(object sender, ComponentCollectionChangedEventArgs<IIpDevice> e)
        {
            // A deleted rule ignores device changes, so it doesn't rebuild a list nobody will use.
            if (!IsDeleted)
            {
                Reinitialize();
            }
        }

        private void collectionChangedEvents_RelayCollectionChanged(object sender, ComponentCollectionChangedEventArgs<IRelay> e)
        {
            if (!IsDeleted)
            {
                Reinitialize();
            }
        }

        private void componentPropertiesChangedObserver_IsActivatedChanged(object sender, DataEventArgs<IActivatedComponent> e)
        {
            // Activation changes of other components are ignored, because only relays appear in
            // this rule's list.
            if (e.Data is IRelay && !IsDeleted)
            {
                Reinitialize();
            }
        }

        private void componentPropertiesChangedObserver_DisplayNameChanged(object sender, DataEventArgs<IFriendlyNamedComponent> e)
        {
            // Renaming a relay rebuilds the list so its label stays current, but the selection is
            // restored by the old name, so the renamed relay itself may be deselected.
            if (e.Data is IRelay && !IsDeleted)
            {
                Reinitialize();
            }
        }

        #endregion
    }
}
