/*
 * Implements the "send SMS" automatic rule in the detector configuration dialog. It offers a combo
 * of SMS notifiers and a multiline message text, fills them from an existing SmsNotification or
 * from a default text for the owner, and writes them back through a collector. The constructor
 * builds both property views, loads the notifier list from the restriction controller, sets the
 * values, subscribes to business-layer events and only then marks the rule fully created. Changes
 * to the notifier collection, and activation or display-name changes of a notifier, call
 * Reinitialize, which puts the selection back by name. Dispose removes these subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules.ConcreteRules;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog.RuleProperties;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using static garvito.ngp.BusinessLayer.RuleAction;
using DRAREREX.BusinessLayer.Contracts.Domain;

namespace DRAREREX.System.Configuration.Controllers.Detectors.AutomaticRules.ConcreteRules
{
    /// <summary>
    /// Правило "Отправить sms".
    /// </summary>
    public class SmsRule : RuleBase, ISmSRule
    {
        private readonly IBusinessLayerProvider _businessLayerProvider;

        /// <summary>
        /// Last notification handed to or returned by the collector; null for a rule that is being
        /// created, and replaced on each apply of changed values.
        /// </summary>
        private SmsNotification? _smsNotification;
        private readonly ComboRulePropertyView<INotifier> _modemProperty;
        private readonly MultiLineStringRulePropertyView _messageProperty;

        /// <summary>
        /// Notifier name remembered so that the selection can be found again by name once the
        /// notifier list is rebuilt.
        /// </summary>
        private string _currentNotifierName;

        /// <summary>
        /// Правило "Отправить sms".
        /// </summary>
        /// <param name="provider">Провайдер доступа к контейнеру бизнес-объектов.</param>
        /// <param name="restrictionController">Контроллер значений, допустимых для использования в правиле.</param>
        /// <param name="rule">Параметры правила.</param>
        /// <param name="ownerObject">Владелец правила.</param>
        public SmsRule(IBusinessLayerProvider provider, IRulesRestrictionController restrictionController, SmsNotification? rule, RulesContainerOwner ownerObject)
            : base(restrictionController)
        {
            _businessLayerProvider = Guard.ArgumentNotNull(provider, "domain");
            // The owner is used only to build the default message text for a new rule.
            var hostObject = Guard.ArgumentNotNull(ownerObject, "ownerObject");

            _smsNotification = rule;

            Name = StringResources.AutomaticRule_SendSMS;

            _modemProperty = AutomaticRulesControlsFactory.CreateComboPropertyView<INotifier>(false);
            _modemProperty.Description = StringResources.AutomaticRule_SendSms_ModemNotifierFieldName;
            AddAndSubscribeProperty(_modemProperty);

            _messageProperty = AutomaticRulesControlsFactory.CreateMultilineStringRulePropertyView(string.Empty, false);
            _messageProperty.Description = StringResources.AutomaticRule_SendSms_TextFieldName;
            AddAndSubscribeProperty(_messageProperty);

            // The combo list is filled from the restriction controller before any value is
            // assigned below.
            RefillBusinessObjects();

            // An existing rule takes its notifier and text from the stored notification. A new
            // rule leaves the combo unselected and gets the owner's default message text.
            if (_smsNotification.HasValue)
            {
                this._modemProperty.Value = _smsNotification.Value.Notifier;
                _currentNotifierName = _smsNotification.Value.Notifier.Name;

                this._messageProperty.Value = _smsNotification.Value.Text;
            }
            else
            {
                this._messageProperty.Value = GetDefaultMessageText(hostObject);
            }


            // Event subscription and the IsFullyCreated flag come last, after both property values
            // are set.
            subscribeToChangeEvents();
            IsFullyCreated = true;
        }

        #region ISmSRule

        /// <summary>
        /// Уведомитель SMS.
        /// </summary>
        public INotifier Notifier
        {
            // Returns whatever the combo currently holds, which can be null, as Reinitialize also
            // allows.
            get { return _modemProperty.Value; }
        }

        #endregion


        #region IUiVersionedObject

        /// <summary>
        /// Уничтожить объект.
        /// </summary>
        public override void Dispose()
        {
            // Removing the handlers first stops the business-layer observers from calling into
            // this rule after disposal.
            unsubscribeFromChangeEvents();
            base.Dispose();
        }

        /// <summary>
        /// Тип правила.
        /// </summary>
        public override RuleType Type
        {
            get { return RuleType.SmsNotificationRule; }
        }

        #endregion


        #region RuleBase

        /// <summary>
        /// Обновить состояние объекта из контроллера представления.
        /// </summary>
        /// <param name="collector">Коллектор, в который записываются изменения в правиле.</param>
        protected override void ApplyCurrentValuesToRule(IAutomaticRulesCollector collector)
        {
            // For an unchanged rule the stored notification is passed on as it is, even when it is
            // null.
            if (EditingStatus == DRAREREX.Framework.UI.Utility.EditingStatus.Unchanged)
            {
                collector.CollectSmsNotificationRule(_smsNotification);
                return;
            }

            // Otherwise a new notification is built from the current combo and text and kept, so a
            // later unchanged apply passes on this new value.
            _smsNotification = collector.CollectSmsNotificationRule(_modemProperty.Value, _messageProperty.Value);
        }

        /// <summary>
        /// Переинициализировать условие.
        /// </summary>
        public override void Reinitialize()
        {
            IsReinitializing = true;
            // The name is captured before base.Reinitialize, because the list and selection may
            // change during it.
            _currentNotifierName = _modemProperty.Value == null ? null : _modemProperty.Value.Name;

            base.Reinitialize();

            // After reinitialization the notifier is looked up by name. If "M1" was selected and a
            // notifier named "M1" is still in Values, it is selected again; if not, FirstOrDefault
            // yields null and the selection is cleared. With no saved name the combo is left as
            // the base call set it.
            if (!string.IsNullOrEmpty(_currentNotifierName))
                _modemProperty.Value = _modemProperty.Values.FirstOrDefault(value => value.Name == _currentNotifierName);

            IsReinitializing = false;
        }

        /// <summary>
        /// Перезаполнить возможные значения бизнес-объектов на контроле.
        /// </summary>
        protected sealed override void RefillBusinessObjects()
        {
            var allSmsNotifiers = RestrictionController.GetAvailableSmsNotifiers();
            // Each pair maps a host to one of its notifiers. The display text comes from
            // getNotifierLongName and the notifier itself is the combo value.
            var displayValuesList = (from pair in allSmsNotifiers
                                     select new KeyValuePair<string, INotifier>(getNotifierLongName(pair.Key, pair.Value), pair.Value))
                                     .ToList();

            _modemProperty.UpdateList(displayValuesList);
        }

        private string getNotifierLongName(IHost host, INotifier notifier)
        {
            // Without the naming service the text is host and notifier names joined by a slash,
            // for example host "H1" and notifier "M1" give "H1/M1".
            if (!IsNamingServiceAvailable)
                return string.Format("{0}/{1}", host.Name, notifier.Name);

            return NamingService.GetLongDisplayName(notifier, host);
        }

        #endregion


        #region Подписка на оповещения от контейнера

        private void subscribeToChangeEvents()
        {
            var collectionObserver = _businessLayerProvider.ComponentCollectionChangedObserver;
            var propertyObserver = _businessLayerProvider.ComponentPropertiesChangedObserver;

            collectionObserver.SmsNotifierCollectionChanged +=
                collectionChangedEvents_SmsNotifierCollectionChanged;

            propertyObserver.IsActivatedChanged += componentPropertiesChangedObserver_IsActivatedChanged;
            propertyObserver.DisplayNameChanged += componentPropertiesChangedObserver_DisplayNameChanged;
        }

        /// <summary>
        /// Отписаться от событий контейнера.
        /// </summary>
        private void unsubscribeFromChangeEvents()
        {
            var collectionObserver = _businessLayerProvider.ComponentCollectionChangedObserver;
            var propertyObserver = _businessLayerProvider.ComponentPropertiesChangedObserver;

            collectionObserver.SmsNotifierCollectionChanged -=
                collectionChangedEvents_SmsNotifierCollectionChanged;

            propertyObserver.IsActivatedChanged -= componentPropertiesChangedObserver_IsActivatedChanged;
            propertyObserver.DisplayNameChanged -= componentPropertiesChangedObserver_DisplayNameChanged;
        }

        private void collectionChangedEvents_SmsNotifierCollectionChanged(object sender, ComponentCollectionChangedEventArgs<INotifier> e)
        {
            // A rule marked as deleted ignores container events and is not reinitialized.
            if (IsDeleted)
                return;

            Reinitialize();
        }

        private void componentPropertiesChangedObserver_IsActivatedChanged(object sender, DataEventArgs<IActivatedComponent> e)
        {
            // Activation events arrive for any activated component, so only those about a notifier
            // cause a reinitialization.
            if (!(e.Data is INotifier) || IsDeleted)
                return;

            Reinitialize();
        }

        private void componentPropertiesChangedObserver_DisplayNameChanged(object sender, DataEventArgs<IFriendlyNamedComponent> e)
        {
            // Display-name events are filtered the same way, because a renamed notifier changes
            // the long names shown in the combo.
            if (!(e.Data is INotifier) || IsDeleted)
                return;

            Reinitialize();
        }

        #endregion

    }
}
