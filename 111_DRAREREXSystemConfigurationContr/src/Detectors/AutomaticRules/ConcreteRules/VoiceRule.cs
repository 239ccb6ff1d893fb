/*
 * Edits a voice notification automatic rule through a speaker list and a duration field, starting
 * from an existing VoiceNotification or from a one-minute default. The speaker list is filled with
 * the audio notifiers the restriction controller allows, labeled by the naming service or as
 * host/notifier. Speaker collection changes, and notifier activation or display-name changes, call
 * Reinitialize, which refreshes the rule and reselects the previous speaker by name. When rules
 * are collected, an unchanged rule hands over its original notification, while an edited one is
 * rebuilt from the current field values. Dispose removes the event handlers added during
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules.ConcreteRules;
using DRAREREX.Framework.UI.Utility;
using LocalizableResources = DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog.RuleProperties;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using static garvito.ngp.BusinessLayer.RuleAction;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace DRAREREX.System.Configuration.Controllers.Detectors.AutomaticRules.ConcreteRules
{
    public class VoiceRule : RuleBase, IVoiceRule
    {
        private readonly IBusinessLayerProvider _businessLayerProvider;
        /// <summary>
        /// Null for a new rule; after an edited collection, it holds the notification the collector
        /// returns.
        /// </summary>
        private VoiceNotification? _voiceNotification;
        private readonly ComboRulePropertyView<INotifier> _speakerProperty;
        private readonly TimeRulePropertyView _durationProperty;
        /// <summary>
        /// The speaker's name is remembered so the selection can be restored after the list is
        /// refilled.
        /// </summary>
        private string _currentNotifierName;
        /// <summary>
        /// The duration field accepts 1 second to 23:59:59 and starts at one minute for a new rule.
        /// </summary>
        private readonly TimeSpan defaultDuration = TimeSpan.FromMinutes(1);
        private readonly TimeSpan minimumDuration = TimeSpan.FromSeconds(1);
        private readonly TimeSpan maximumDuration = new TimeSpan(23, 59, 59);

        public VoiceRule(IBusinessLayerProvider provider, IRulesRestrictionController restrictionController, VoiceNotification? rule)
            : base(restrictionController)
        {
            _businessLayerProvider = Guard.ArgumentNotNull(provider, "domain");
            _voiceNotification = rule;

            Name = LocalizableResources.StringResources.AutomaticRule_VoiceNotification;
            _speakerProperty = AutomaticRulesControlsFactory.CreateComboPropertyView<INotifier>(false);
            _speakerProperty.Description = LocalizableResources.StringResources.AutomaticRule_VoiceNotification_SpeakerNotifierFieldName;

            // Besides the subscription from AddAndSubscribeProperty, a speaker change also reports
            // the rule as changed.
            AddAndSubscribeProperty(_speakerProperty);

            _speakerProperty.PropertyValueChanged += speakerProperty_PropertyValueChanged;

            _durationProperty = AutomaticRulesControlsFactory.CreateTimeRulePropertyView(minimumDuration, maximumDuration, false);
            _durationProperty.Description = LocalizableResources.StringResources.AutomaticRule_VoiceNotification_DurationFieldName;
            AddAndSubscribeProperty(_durationProperty);

            // The speaker list is filled before a value is assigned, so an existing notifier can
            // be selected from it.
            RefillBusinessObjects();

            if (_voiceNotification != null)
            {
                _speakerProperty.Value = _voiceNotification.Value.Notifier;
                _currentNotifierName = _voiceNotification.Value.Notifier.Name;
                _durationProperty.Value = new ValueContainer<TimeSpan>(_voiceNotification.Value.Duration);
            }
            else
            {
                _durationProperty.Value = new ValueContainer<TimeSpan>(defaultDuration);
            }

            // Business-layer events are subscribed only after the fields hold their starting
            // values, and IsFullyCreated is set last.
            subscribeToChangeEvents();

            IsFullyCreated = true;
        }

        public INotifier Notifier
        {
            get { return _speakerProperty.Value; }
        }

        public override void Dispose()
        {
            // Removes the same handlers added in subscribeToChangeEvents and the constructor.
            unsubscribeFromChangeEvents();
            _speakerProperty.PropertyValueChanged -= speakerProperty_PropertyValueChanged;
            base.Dispose();
        }

        #region Private Methods

        public override RuleType Type
        {
            get { return RuleType.VoiceNotificationRule; }
        }

        protected override void ApplyCurrentValuesToRule(IAutomaticRulesCollector collector)
        {
            // An unchanged rule passes its original notification through, which may be null; an
            // edited rule stores the collector's result for later collections.
            if (EditingStatus == EditingStatus.Unchanged)
                collector.CollectVoiceNotificationRule(_voiceNotification);
            else
                _voiceNotification = collector.CollectVoiceNotificationRule(_speakerProperty.Value, _durationProperty.Value.Value);
        }

        public override void Reinitialize()
        {
            IsReinitializing = true;

            // The name is captured before base.Reinitialize and matched afterwards against the new
            // Values; if no notifier has that name, FirstOrDefault leaves the selection null.
            _currentNotifierName = _speakerProperty.Value == null ? null : _speakerProperty.Value.Name;
            
            base.Reinitialize();

            if (!string.IsNullOrEmpty(_currentNotifierName))
                _speakerProperty.Value = _speakerProperty.Values.FirstOrDefault(value => value.Name == _currentNotifierName);

            IsReinitializing = false;
        }

        protected sealed override void RefillBusinessObjects()
        {
            // Each pair is keyed by host; the label shown is built from both the host and the
            // notifier.
            var notifiers = RestrictionController.GetAvailableAudioNotifiers(this)
                                                 .Select(pair => new KeyValuePair<string, INotifier>(getNotifierLongName(pair.Key, pair.Value), pair.Value));
            _speakerProperty.UpdateList(notifiers.ToList());
        }

        private string getNotifierLongName(IHost host, INotifier notifier)
        {
            // Without the naming service, host "H1" and notifier "S2" are shown as "H1/S2".
            if (!IsNamingServiceAvailable)
                return String.Format("{0}/{1}", host.Name, notifier.Name);
            return NamingService.GetLongDisplayName(notifier, host);
        }

        private void subscribeToChangeEvents()
        {
            var collectionChangeEvents = _businessLayerProvider.ComponentCollectionChangedObserver;
            var propertiesChangedObserver = _businessLayerProvider.ComponentPropertiesChangedObserver;

            collectionChangeEvents.SpeakerCollectionChanged += collectionChangedEvents_SpeakerCollectionChanged;
            propertiesChangedObserver.IsActivatedChanged += componentPropertiesChangedObserver_IsActivatedChanged;
            propertiesChangedObserver.DisplayNameChanged += componentPropertiesChangedObserver_DisplayNameChanged;
        }

        private void unsubscribeFromChangeEvents()
        {
            var collectionChangeEvents = _businessLayerProvider.ComponentCollectionChangedObserver;
            var propertiesChangedObserver = _businessLayerProvider.ComponentPropertiesChangedObserver;

            collectionChangeEvents.SpeakerCollectionChanged -= collectionChangedEvents_SpeakerCollectionChanged;
            propertiesChangedObserver.IsActivatedChanged -= componentPropertiesChangedObserver_IsActivatedChanged;
            propertiesChangedObserver.DisplayNameChanged -= componentPropertiesChangedObserver_DisplayNameChanged;
        }

        private void speakerProperty_PropertyValueChanged(object sender, EventArgs e)
        {
            ProcessRuleChanged();
        }

        private void collectionChangedEvents_SpeakerCollectionChanged(object sender, ComponentCollectionChangedEventArgs<ISpeaker> e)
        {
            // Deleted rules ignore collection events and are not reinitialized.
            if (!IsDeleted)
                Reinitialize();
        }

        private void componentPropertiesChangedObserver_IsActivatedChanged(object sender, DataEventArgs<IActivatedComponent> e)
        {
            // Only changes to notifier components trigger a refresh; other components are ignored.
            if (e.Data is INotifier && !IsDeleted)
                Reinitialize();
        }

        private void componentPropertiesChangedObserver_DisplayNameChanged(object sender, DataEventArgs<IFriendlyNamedComponent> e)
        {
            if (e.Data is INotifier && !IsDeleted)
                Reinitialize();
        }

        #endregion
    }
}
