/*
 * Models a go-to-preset automatic rule as two linked combo boxes: one lists the telemetries the
 * restriction controller allows, the other lists the presets of the chosen telemetry. A change of
 * telemetry refills and resets the preset combo. Presets are fetched from the telemetry and cached
 * per telemetry in _presets. Reinitialize rebuilds the lists and keeps the selection by telemetry
 * name and preset number. It runs whenever the shared business-layer observers report an IP device
 * or telemetry collection change, or a change to a telemetry's activation or display name.
 * ApplyCurrentValuesToRule hands the selection to the collector and keeps the rule it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules.ConcreteRules;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog.RuleProperties;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using static garvito.ngp.BusinessLayer.RuleAction;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace DRAREREX.System.Configuration.Controllers.Detectors.AutomaticRules.ConcreteRules
{
    public class TelemetryRule : RuleBase, ITelemetryRule
    {
        /// <summary>
        /// Fallback preset number used when the selected telemetry reports no presets.
        /// </summary>
        private const int PRESET_NUMBER_BY_DEFAULT = 0;

        private readonly RulesContainerOwner _ownerObject;
        private Nullable<GotoPreset> _gotoPreset;
        /// <summary>
        /// Per-telemetry cache of (preset number, label) pairs. Each fetch overwrites the entry,
        /// and the telemetry change handler reads it instead of fetching again.
        /// </summary>
        private readonly Dictionary<ITelemetry, IList<KeyValuePair<int, string>>> _presets;
        private readonly IBusinessLayerProvider _businessLayerProvider;

        private readonly ComboRulePropertyView<ITelemetry> _telemetryProperty;
        private readonly ComboRulePropertyView<ValueContainer<int>> _presetProperty;

        /// <summary>
        /// Remembered across Reinitialize so the selection can be found again by name in the
        /// refilled list.
        /// </summary>
        private string _currentTelemetryName;
        private ValueContainer<int> _currentPresentNumber;
        /// <summary>
        /// Telemetry of the IP device that owns this rule, used as the initial choice for a new
        /// rule. It is null when the owner has none available.
        /// </summary>
        private ITelemetry _firstTelemetryOfOwner;

        public TelemetryRule(IBusinessLayerProvider provider, IRulesRestrictionController restrictionController,
                             Nullable<GotoPreset> rule, RulesContainerOwner ownerObject)
            : base(restrictionController)
        {
            _businessLayerProvider = Guard.ArgumentNotNull(provider, "domain");
            _ownerObject = Guard.ArgumentNotNull(ownerObject, "ownerObject");

            _gotoPreset = rule;
            _firstTelemetryOfOwner = null;

            Name = StringResources.AutomaticRule_GoToPreset;

            _presets = new Dictionary<ITelemetry, IList<KeyValuePair<int, string>>>();

            _telemetryProperty = AutomaticRulesControlsFactory.CreateComboPropertyView<ITelemetry>(false);
            _telemetryProperty.Description = StringResources.AutomaticRule_GoToPreset_TelemetryNameFieldName;
            AddAndSubscribeProperty(_telemetryProperty);
            _telemetryProperty.PropertyValueChanged += telemetry_PropertyValueChanged;

            _presetProperty = AutomaticRulesControlsFactory.CreateComboPropertyView<ValueContainer<int>>(false);
            _presetProperty.Description = StringResources.AutomaticRule_GoToPreset_PresetNumberFieldName;
            AddAndSubscribeProperty(_presetProperty);

            // The telemetry list must be filled before a stored or default telemetry can be
            // selected from it.
            RefillBusinessObjects();

            // An existing rule restores its telemetry and keeps its preset only if the telemetry
            // still reports that number. Otherwise the first reported preset, or 0, is used. A new
            // rule gets the owner's telemetry, if any.
            if (_gotoPreset != null)
            {
                _telemetryProperty.Value = _gotoPreset.Value.Telemetry;
                _currentTelemetryName = _gotoPreset.Value.Telemetry.Name;

                int presetNumber = _gotoPreset.Value.PresetIndex;
                _presetProperty.Value = isValidPreset(presetNumber)
                                            ? new ValueContainer<int>(presetNumber)
                                            : new ValueContainer<int>(getDefaultPresetNumber());

                _currentPresentNumber = _presetProperty.Value;
            }
            else
            {
                selectDefaultTelemetry();
            }

            // Subscribed only after the combos hold their initial values, so an observer event
            // cannot reinitialize a half-built rule.
            subscribeToChangeEvents();

            IsFullyCreated = true;
        }

        public ITelemetry Telemetry
        {
            get { return _telemetryProperty.Value; }
        }

        public override void Dispose()
        {
            // Detaches from the shared business-layer observers, which would otherwise keep
            // calling Reinitialize on this rule.
            unsubscribeFromChangeEvents();
            _telemetryProperty.PropertyValueChanged -= telemetry_PropertyValueChanged;
            base.Dispose();
        }

        public override RuleType Type
        {
            get { return RuleType.TelemetryDirectionRule; }
        }

        protected override void ApplyCurrentValuesToRule(IAutomaticRulesCollector collector)
        {
            // An untouched rule is passed to the collector as it was loaded. Only an edited rule
            // is rebuilt from the combo values, and the returned rule replaces the stored one.
            if (EditingStatus == EditingStatus.Unchanged)
            {
                collector.CollectTelemetryDirectionRule(_gotoPreset);
                return;
            }

            _gotoPreset = collector.CollectTelemetryDirectionRule(_telemetryProperty.Value, _presetProperty.Value.Value);
        }

        public override void Reinitialize()
        {
            IsReinitializing = true;

            // With no telemetry selected, the name saved earlier is kept, so that telemetry can
            // still be reselected if it is listed again.
            _currentTelemetryName = _telemetryProperty.Value == null
                                        ? _currentTelemetryName
                                        : _telemetryProperty.Value.Name;
            _currentPresentNumber = _presetProperty.Value;

            base.Reinitialize();

            // Reselects by name. If no listed telemetry has that name, FirstOrDefault leaves the
            // combo empty and the preset step below is skipped.
            if (!String.IsNullOrEmpty(_currentTelemetryName))
                _telemetryProperty.Value = _telemetryProperty.Values.FirstOrDefault(value => value.Name == _currentTelemetryName);

            if (_telemetryProperty.Value != null)
            {
                // _currentPresentNumber is taken from the combo before base.Reinitialize. When no
                // preset was selected, the default preset is used.
                _presetProperty.Value = _currentPresentNumber != null && isValidPreset(_currentPresentNumber.Value)
                                            ? _currentPresentNumber
                                            : new ValueContainer<int>(getDefaultPresetNumber());
            }

            IsReinitializing = false;
        }

        protected sealed override void RefillBusinessObjects()
        {
            // Each pair holds an IP device as its key and one of its telemetries as its value. The
            // device is used for the display name and to find the owner's telemetry.
            var telemetries = RestrictionController.GetAvailableTelemetries(this);

            var telemetryWithNames = telemetries.Select(pair => new KeyValuePair<string, ITelemetry>(
                                                                    getPtzLongName(_businessLayerProvider, pair.Key, pair.Value),
                                                                    pair.Value));

            _telemetryProperty.UpdateList(telemetryWithNames.ToList());

            // When no pair matches, FirstOrDefault returns a default pair whose Value is null.
            _firstTelemetryOfOwner = telemetries.FirstOrDefault(pair => pair.Key == _ownerObject.Parent).Value; // Parent of owning IpDevice container is the owner IpDevice
        }

        private IList<KeyValuePair<int, string>> getAvailablePresetsFor(ITelemetry telemetry)
        {
            if (telemetry == null)
                return new List<KeyValuePair<int, string>>();

            return cachingPresetNumbers(telemetry);
        }

        private void selectDefaultTelemetry()
        {
            if (_firstTelemetryOfOwner != null)
            {
                _telemetryProperty.Value = _firstTelemetryOfOwner;
            }
        }

        /// <summary>
        /// For example, if presets 5 and 7 are reported the result is 5; if none are reported it is
        /// PRESET_NUMBER_BY_DEFAULT (0). The call also fills the _presets cache for the selected
        /// telemetry.
        /// </summary>
        private int getDefaultPresetNumber()
        {
            IList<KeyValuePair<int, string>> presets = getAvailablePresetsFor(_telemetryProperty.Value);

            return presets.Count > 0
                       ? presets[0].Key
                       : PRESET_NUMBER_BY_DEFAULT;
        }

        private IList<KeyValuePair<int, string>> cachingPresetNumbers(ITelemetry telemetry)
        {
            // Blocks until the telemetry's asynchronous preset query completes. Each call queries
            // again, even when the cache already has an entry.
            var presetPairs = telemetry.GetPresetsInfoAsync().Result;

            var presets = new List<KeyValuePair<int, string>>();

            foreach (var pair in presetPairs)
            {
                // The label is the number and name joined by a dot; for example, key 3 with name
                // Gate gives 3.Gate.
                presets.Add(new KeyValuePair<int, string>(pair.Key, String.Format("{0}.{1}", pair.Key, pair.Value)));
            }

            _presets[telemetry] = presets;

            return presets;
        }

        private bool isValidPreset(int presetNumber)
        {
            var selectedTelemetry = _telemetryProperty.Value;
            if (selectedTelemetry == null)
                return false;

            // A preset is valid when the selected telemetry currently reports that number. With no
            // telemetry selected, no number is valid.
            return cachingPresetNumbers(selectedTelemetry).Where(pair => pair.Key == presetNumber).Any();
        }

        private string getPtzLongName(IBusinessLayerProvider provider, IIpDevice ipDevice, ITelemetry telemetry)
        {
            // Searches every host's cameras for one built on this IP device. When one is found,
            // its name is used instead of the device's.
            var deviceCamera = (from host in provider.Domain.Hosts
                                from camera in host.Cameras
                                where camera.IpDevice == ipDevice
                                select camera).FirstOrDefault();

            if (deviceCamera == null)
            {
                // Without a naming service, the label is the device or camera display name and the
                // telemetry name joined by a slash, for example Cam1/PTZ.
                return IsNamingServiceAvailable
                           ? NamingService.GetLongDisplayName(telemetry, ipDevice)
                           : String.Format("{0}/{1}", ipDevice.DisplayName, telemetry.Name);
            }
            else
            {
                return IsNamingServiceAvailable
                           ? NamingService.GetLongDisplayName(telemetry, deviceCamera)
                           : String.Format("{0}/{1}", deviceCamera.DisplayName, telemetry.Name);
            }
        }

        void telemetry_PropertyValueChanged(object sender, EventArgs e)
        {
            if (_telemetryProperty.Value == null)
            {
                _presetProperty.Value = null;
                _presetProperty.UpdateList(new List<KeyValuePair<string, ValueContainer<int>>>());
            }
            else
            {
                var presetsPairs = new List<KeyValuePair<string, ValueContainer<int>>>();
                // Computing the default first also stores this telemetry's presets in _presets, so
                // the lookup just below finds them. Without that call presetList would be null,
                // and the combo would stay empty with no selection.
                ValueContainer<int> selectedPopupValue = new ValueContainer<int>(getDefaultPresetNumber());

                IList<KeyValuePair<int, string>> presetList;
                _presets.TryGetValue(_telemetryProperty.Value, out presetList);
                if (presetList == null)
                {
                    selectedPopupValue = null;
                }
                else
                {
                    presetsPairs = presetList.Select(pair => new KeyValuePair<string, ValueContainer<int>>(pair.Value, new ValueContainer<int>(pair.Key))).ToList();
                }
                _presetProperty.UpdateList(presetsPairs);

                _presetProperty.Value = selectedPopupValue;
            }

            // The preset combo's editing status is derived from the telemetry combo's before
            // ProcessRuleChanged reports the change.
            _presetProperty.UpdateEditingStatus(_telemetryProperty.EditingStatus != EditingStatus.GetModifiedStatus(false));

            ProcessRuleChanged();
        }

        private void subscribeToChangeEvents()
        {
            var collChange = _businessLayerProvider.ComponentCollectionChangedObserver;

            var propertyChange = _businessLayerProvider.ComponentPropertiesChangedObserver;

            collChange.IpDeviceCollectionChanged += collectionChangedEvents_IpDeviceCollectionChanged;
            collChange.TelemetryCollectionChanged += collectionChangedEvents_TelemetryCollectionChanged;

            propertyChange.IsActivatedChanged += componentPropertiesChangedObserver_IsActivatedChanged;
            propertyChange.DisplayNameChanged += componentPropertiesChangedObserver_DisplayNameChanged;
        }

        private void unsubscribeFromChangeEvents()
        {
            var collChange = _businessLayerProvider.ComponentCollectionChangedObserver;

            var propertyChange = _businessLayerProvider.ComponentPropertiesChangedObserver;

            collChange.IpDeviceCollectionChanged -= collectionChangedEvents_IpDeviceCollectionChanged;
            collChange.TelemetryCollectionChanged -= collectionChangedEvents_TelemetryCollectionChanged;

            propertyChange.IsActivatedChanged -= componentPropertiesChangedObserver_IsActivatedChanged;
            propertyChange.DisplayNameChanged -= componentPropertiesChangedObserver_DisplayNameChanged;
        }

        /// <summary>
        /// An IP device collection change can add or remove selectable telemetries, so the lists
        /// are rebuilt unless the rule was deleted.
        /// </summary>
        void collectionChangedEvents_IpDeviceCollectionChanged(object sender, ComponentCollectionChangedEventArgs<IIpDevice> e)
        {
            if (!IsDeleted)
                Reinitialize();
        }

        void collectionChangedEvents_TelemetryCollectionChanged(object sender, ComponentCollectionChangedEventArgs<ITelemetry> e)
        {
            if (!IsDeleted)
                Reinitialize();
        }

        void componentPropertiesChangedObserver_IsActivatedChanged(object sender, DataEventArgs<IActivatedComponent> e)
        {
            // These property notifications cover all components. Only changes on telemetries
            // affect this rule's lists and names.
            if (e.Data is ITelemetry)
            {
                if (!IsDeleted)
                    Reinitialize();
            }
        }

        void componentPropertiesChangedObserver_DisplayNameChanged(object sender, DataEventArgs<IFriendlyNamedComponent> e)
        {
            if (e.Data is ITelemetry)
            {
                if (!IsDeleted)
                    Reinitialize();
            }
        }
    }
}
