/*
 * Edits one email-notification automatic rule through three property views: an SMTP notifier
 * combo, a subject and a multi-line body, seeded from an existing action or from defaults. When
 * rules are collected, it either hands its cached action back unchanged or builds a new one from
 * the current view values and caches what the collector returns. Business-layer events for the
 * notifier collection, activation and display names call Reinitialize, which refills the combo and
 * reselects the previous notifier by name. The subscriptions made at the end of the constructor
 * are removed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules.ConcreteRules;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog.RuleProperties;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain;

namespace DRAREREX.System.Configuration.Controllers.Detectors.AutomaticRules.ConcreteRules
{
	public class EmailRule : RuleBase, IEmailRule
	{
		/// <summary>
		/// Supplies the change observers used both to subscribe and to unsubscribe, so the same
		/// provider must serve both calls.
		/// </summary>
		private readonly IBusinessLayerProvider _businessLayerProvider;
		/// <summary>
		/// Null for a new rule until it is first collected with changes.
		/// </summary>
		private RuleAction.EmailNotification? _emailNotification;
		private readonly ComboRulePropertyView<INotifier> _smtpProperty;
		private readonly StringRulePropertyView _subjectProperty;
		private readonly MultiLineStringRulePropertyView _bodyProperty;
		/// <summary>
		/// Used to reselect the notifier after the combo list is refilled, since matching is done
		/// by Name and not by instance.
		/// </summary>
		private string _currentNotifierName;

		public EmailRule(IBusinessLayerProvider provider,
						 IRulesRestrictionController restrictionController,
						 RuleAction.EmailNotification? rule,
						 RulesContainerOwner ownerObject)
			: base(restrictionController)
		{
			_businessLayerProvider = Guard.ArgumentNotNull(provider, "domain");
			RulesContainerOwner rulesContainerOwner = Guard.ArgumentNotNull(ownerObject, "ownerObject");
			_emailNotification = rule;
			Name = StringResources.AutomaticRule_SendEmail;

			// Smtp
			_smtpProperty = AutomaticRulesControlsFactory.CreateComboPropertyView<INotifier>(false);
			_smtpProperty.Description = StringResources.AutomaticRule_SendEmail_SmtpNotifierName;
			AddAndSubscribeProperty(_smtpProperty);

			// Subject
			_subjectProperty = AutomaticRulesControlsFactory.CreateStringRulePropertyView(string.Empty, false);
			_subjectProperty.Description = StringResources.AutomaticRule_SendEmail_SubjectFieldName;
			AddAndSubscribeProperty(_subjectProperty);

			// Body
			_bodyProperty = AutomaticRulesControlsFactory.CreateMultilineStringRulePropertyView(string.Empty, false);
			_bodyProperty.Description = StringResources.AutomaticRule_SendEmail_EmailTextFieldName;
			AddAndSubscribeProperty(_bodyProperty);

			// The combo list is filled before an existing notifier is assigned as its value.
			RefillBusinessObjects();

			// An existing action supplies all three values; a new rule gets no notifier, a default
			// subject and a body built from the owner.
			if (_emailNotification.HasValue)
			{
				_smtpProperty.Value = _emailNotification.Value.Notifier;
				_currentNotifierName = _emailNotification.Value.Notifier.Name;
				_subjectProperty.Value = _emailNotification.Value.Subject;
				_bodyProperty.Value = _emailNotification.Value.Text;
			}
			else
			{
				_subjectProperty.Value = StringResources.AutomaticRule_SendEmail_DefaultEmailMessageSubject;
				_bodyProperty.Value = GetDefaultMessageText(rulesContainerOwner);
			}

			// Subscribing only after the views hold their values keeps change events from calling
			// Reinitialize on a half-built rule; IsFullyCreated is set last.
			subscribeToChangeEvents();
			IsFullyCreated = true;
		}

		/// <summary>
		/// The notifier currently chosen in the combo, which is null for a new rule until one is
		/// picked.
		/// </summary>
		public INotifier Notifier
		{
			get { return _smtpProperty.Value; }
		}

		/// <summary>
		/// Event handlers keep delegate references to this rule, so they are detached before base
		/// cleanup.
		/// </summary>
		public override void Dispose()
		{
			unsubscribeFromChangeEvents();
			base.Dispose();
		}

		public override RuleType Type
		{
			get { return RuleType.EmailNotificationRule; }
		}

		/// <summary>
		/// If unchanged, the cached action is re-added, and a null cache adds nothing; otherwise a
		/// new action is built from the views and replaces the cache.
		/// </summary>
		protected override void ApplyCurrentValuesToRule(IAutomaticRulesCollector collector)
		{
			// Optimization
			if (EditingStatus == EditingStatus.Unchanged)
			{
				collector.CollectEmailNotificationRule(_emailNotification);
				return;
			}
			_emailNotification = collector.CollectEmailNotificationRule(_smtpProperty.Value, _subjectProperty.Value, _bodyProperty.Value);
		}

		/// <summary>
		/// Reload current businees objects from business layer
		/// It's need if smth changes
		/// </summary>
		public override void Reinitialize()
		{
			IsReinitializing = true;
			// The name is captured before base.Reinitialize so the selection can be restored
			// afterwards.
			_currentNotifierName = _smtpProperty.Value == null ? null : _smtpProperty.Value.Name;

			base.Reinitialize();

			// If no refilled entry has that name, for example after the notifier was removed,
			// FirstOrDefault yields null and the selection is cleared.
			if (!string.IsNullOrEmpty(_currentNotifierName))
				_smtpProperty.Value = _smtpProperty.Values.FirstOrDefault(value => value.Name == _currentNotifierName);

			IsReinitializing = false;
		}

		/// <summary>
		/// Called from the constructor, so it is sealed; each available notifier is listed under a
		/// host-qualified display name.
		/// </summary>
		protected sealed override void RefillBusinessObjects()
		{
			var comboBoxValues = (from pair in RestrictionController.GetAvailableEmailNotifiers()
			                      select new KeyValuePair<string, INotifier>(getNotifierLongName(pair.Key, pair.Value), pair.Value))
				.ToList();

			_smtpProperty.UpdateList(comboBoxValues);
		}

		private string getNotifierLongName(IHost host, INotifier notifier)
		{
			// Without the naming service the label is host and notifier joined by a slash, such as
			// "Server1/Smtp".
			if (!IsNamingServiceAvailable)
				return string.Format("{0}/{1}", host.Name, notifier.Name);

			return NamingService.GetLongDisplayName(notifier, host);
		}

		private void subscribeToChangeEvents()
		{
			IComponentCollectionChangedObserver collectionChangedEvents = _businessLayerProvider.ComponentCollectionChangedObserver;
			IComponentPropertiesChangedObserver componentPropertiesChangedObserver = _businessLayerProvider.ComponentPropertiesChangedObserver;

			collectionChangedEvents.EmailNotifierCollectionChanged += collectionChangedEvents_EmailNotifierCollectionChanged;
			componentPropertiesChangedObserver.IsActivatedChanged += componentPropertiesChangedObserver_IsActivatedChanged;
			componentPropertiesChangedObserver.DisplayNameChanged += componentPropertiesChangedObserver_DisplayNameChanged;
		}

		private void unsubscribeFromChangeEvents()
		{
			IComponentCollectionChangedObserver collectionChangedEvents = _businessLayerProvider.ComponentCollectionChangedObserver;
			IComponentPropertiesChangedObserver componentPropertiesChangedObserver = _businessLayerProvider.ComponentPropertiesChangedObserver;

			collectionChangedEvents.EmailNotifierCollectionChanged -= collectionChangedEvents_EmailNotifierCollectionChanged;
			componentPropertiesChangedObserver.IsActivatedChanged -= componentPropertiesChangedObserver_IsActivatedChanged;
			componentPropertiesChangedObserver.DisplayNameChanged -= componentPropertiesChangedObserver_DisplayNameChanged;
		}

		#region Event Handlers

		private void collectionChangedEvents_EmailNotifierCollectionChanged(object sender, ComponentCollectionChangedEventArgs<INotifier> e)
		{
			// A rule already marked deleted ignores these events and is not reinitialized.
			if (!IsDeleted)
				Reinitialize();
		}

		private void componentPropertiesChangedObserver_IsActivatedChanged(object sender, DataEventArgs<IActivatedComponent> e)
		{
			// Changes to components other than notifiers are ignored.
			if (e.Data is INotifier && !IsDeleted)
				Reinitialize();
		}

		private void componentPropertiesChangedObserver_DisplayNameChanged(object sender, DataEventArgs<IFriendlyNamedComponent> e)
		{
			if (e.Data is INotifier && !IsDeleted)
				Reinitialize();
		}

		#endregion Event Handlers
	}
}
