/*
 * Represents a notifier being added from a template in the configuration panel. It starts in the
 * Adding state with empty names and takes its display name from the notifier template type.
 * Applying changes writes an audit event and creates the business object enabled, then moves to
 * Applied. A failure is logged, and the object stays in Adding. An object marked for removal is
 * only reset to Applied on apply or cancel, without touching the business layer.
 */
using System.Threading.Tasks;
using System;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using garvito.ngp.BusinessLayer;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
	public class NotifierTemplateConfigurableObject <T> : BaseConfigurableObject<IConfigurableFactoryMethod> where T: class, INotifier
	{
		Func<IBaseObjectDescriptor> _descriptorCreator;
		public NotifierTemplateConfigurableObject(IConfigurableFactoryMethod factoryMethod, DisplayableObjectType deviceType, Func<IBaseObjectDescriptor> descriptorCreator) : 
				base(factoryMethod, string.Empty, string.Empty, deviceType, ConfigurableObjectState.Adding)
		{
			_descriptorCreator = descriptorCreator;
			// Any type other than the SMS, email and speaker templates leaves the display name
			// empty.
			DisplayName = getNotifierTemplateNameBy(Type);
		}

		protected override IBaseObjectDescriptor CreateDescriptorBy(string name)
		{
			return _descriptorCreator != null ? _descriptorCreator() : null;
		}
		
		protected override async Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
		{
			if (CurrentState == ConfigurableObjectState.Removing)
			{
				CurrentState = ConfigurableObjectState.Applied;
				return;
			}
			
			try
			{
				var host = Parent.BusinessObject as IHost;
				// The host name in the audit event is empty when the parent's business object is
				// not an IHost.
				AddAuditEvent(AuditEventFactory.CreateNotifierAddEvent(DisplayName, host == null ? string.Empty : host.GetDisplayName()));
				// customizeParameters marks the created notifier as enabled.
				BusinessObject.CreateObjectWith(customizeParameters);

				CurrentState = ConfigurableObjectState.Applied;
			}
			catch (Exception ex)
			{
				Guard.RegisterException(ex, "[NotifierTemplateConfigurableObject] Creating new notifier.");
				CurrentState = ConfigurableObjectState.Adding;
			}

			// The base apply step runs after both success and failure of the creation.
			await base.ProcessApplyChanges(progressTracker);
		}

		private void customizeParameters(IComponentCreationParameters p)
		{
			p.Enabled = true;
		}
		
		public override void CancelChanges()
		{
			if(CurrentState == ConfigurableObjectState.Removing)
			{
				CurrentState = ConfigurableObjectState.Applied;
				return;
			}
			
			base.CancelChanges();
		}
		
		private static string getNotifierTemplateNameBy(DisplayableObjectType notifierDeviceType)
		{
			var notifierName = string.Empty;

			switch (notifierDeviceType)
			{
					case DisplayableObjectType.SmsNotifierTemplate:
					notifierName = StringResources.DeviceConfiguration_SmsNotifierTemplate_Name;
                    break;
					
					case DisplayableObjectType.EmailNotifierTemplate:
					notifierName = StringResources.DeviceConfiguration_EmailNotifierTemplate_Name;
                    break;

					case DisplayableObjectType.SpeakerNotifierTemplate:
					notifierName = StringResources.DeviceConfiguration_SpeakerTemplate_Name;
					break;
			}

			return notifierName;
		}
	}
}
