/*
 * Base for editable notifier objects: CreateDescriptorBy loads the notifier's settings and hands
 * them to a subclass descriptor. Applying either deletes the notifier from its host, when the
 * state is Removing, or saves modified settings with one audit event per changed property.
 * Cancelling reverts pending edits or turns a pending removal back into ChangesPending.
 */
using System.Threading.Tasks;
using System;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts.Journals;
using DRAREREX.BusinessLayer.Utility;
using Drarerex.Ngp.BusinessLayer.Configuration;
using garvito.ngp.BusinessLayer;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
	public abstract class NotifierConfigurableObject : BaseConfigurableObject<INotifier>
	{
		#region Base members

		/// <summary>
		/// Null until CreateDescriptorBy runs or when the notifier has no settings; the save and
		/// revert paths check for null.
		/// </summary>
		protected Drarerex.Ngp.BusinessLayer.Configuration.ISettings NotifierSettings;

		/// <summary>
		/// Called only after NotifierSettings has been loaded and found non-null.
		/// </summary>
		protected abstract IBaseObjectDescriptor CreateDescriptor();

		#endregion

		#region Constructors

		protected NotifierConfigurableObject(INotifier notifier, DisplayableObjectType type)
			: base(notifier, notifier.DisplayId, notifier.DisplayNameOrDefault(), type)
		{
		}

		#endregion

		#region Implementation
		protected override IBaseObjectDescriptor CreateDescriptorBy(string name)
		{
			NotifierSettings = BusinessObject.GetSettingsSafely();
			if (NotifierSettings == null)
			{
				return null;
			}

			return CreateDescriptor();
		}

		public override void CancelChanges()
		{
			if (CurrentState == ConfigurableObjectState.ChangesPending)
			{
				try
				{
					if (NotifierSettings != null && NotifierSettings.IsModified)
					{
						NotifierSettings.Update();
					}
				}
				catch (Exception ex)
				{
					Guard.RegisterException(ex, "[NotifierConfigurableObject] Unable to update configuration.");
				}
			}
			else if (CurrentState == ConfigurableObjectState.Removing)
			{
				// A cancelled removal returns to ChangesPending before base.CancelChanges runs;
				// settings are not reverted on this path.
				CurrentState = ConfigurableObjectState.ChangesPending;
			}

			base.CancelChanges();
		}

		protected override async Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
		{
			if (CurrentState == ConfigurableObjectState.Removing)
			{
				try
				{
					// Without a Host ancestor nothing is deleted and the state remains Removing.
					var parent = GetParentOfType(DisplayableObjectType.Host);
					if (parent != null)
					{
						var host = parent.BusinessObject as IHost;
						if (host == null)
						{
							// Returning here also skips base.ProcessApplyChanges.
							return;
						}

						var notifier = BusinessObject;

						// The removal audit event is added before the delete, using names read
						// while the notifier still exists.
						AddAuditEvent(AuditEventFactory.CreateNotifierRemoveEvent(NamingService.GetDisplayName(notifier), host.GetDisplayName()));

						// Type selects the host collection: mail, GSM, or audio notifiers, the
						// last needing a cast to IHostSpeaker.
						switch (Type)
						{
							case DisplayableObjectType.MailNotifier:
								host.MailNotifiers.Delete(notifier);
								break;
							case DisplayableObjectType.GsmNotifier:
								host.GsmNotifiers.Delete(notifier);
								break;
							case DisplayableObjectType.SpeakerOfHostSetup:
								host.AudioNotifiers.Delete((IHostSpeaker)notifier);
								break;
							default:
								// An unsupported Type throws, which the catch below registers,
								// leaving the state as Removing.
								Guard.ThrowValueNotSupported(Type, "Type");
								break;
						}

						CurrentState = ConfigurableObjectState.ChangesApplied;
					}
				}
				catch (Exception exp)
				{
					Guard.RegisterException(exp, "[NotifierConfigurableObject]: Can't remove notifier");
				}
			}
			else if (CurrentState == ConfigurableObjectState.ChangesPending)
			{
				try
				{
					// Settings are saved only when the notifier has a host, because the audit
					// events need the host's display name.
					if (NotifierSettings != null && BusinessObject.Host != null && NotifierSettings.IsModified)
					{
						string displayName = NamingService.GetDisplayName(BusinessObject);
						string displayHostName = BusinessObject.Host.GetDisplayName();

						foreach (var setting in GetModifiedPropertiesNamesAndValues())
						{
							AddAuditEvent(AuditEventFactory.CreateNotifierSetupEvent(setting, displayName, displayHostName));
						}

						NotifierSettings.Save();
					}
				}
				catch (Exception ex)
				{
					Guard.RegisterException(ex, "[NotifierConfigurableObject] Unable to save configuration.");
				}
			}

			await base.ProcessApplyChanges(progressTracker);
		}

		/// <summary>
		/// The new name argument is ignored; the display name is re-read through NamingService.
		/// </summary>
		protected override void ProcessNewDisplayName(string newDisplayName)
		{
			if (NamingService != null)
			{
				DisplayName = NamingService.GetDisplayName(BusinessObject);
			}
		}

		#endregion
	}
}
