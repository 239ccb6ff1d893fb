/*
 * Represents an IP device template that is still being added, exposing the factory method's
 * creation parameters as sorted settings. The display name follows the LANAddress setting. Each
 * property change re-runs display-id validation against the parent host before the base class
 * handles the change.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    public class IpDeviceTemplateConfigurableObject : BaseConfigurableObject<IConfigurableFactoryMethod<IIpDevice>>
    {
        /// <summary>
        /// The object starts in the Adding state with empty strings, and CancelChanges relies on
        /// that state.
        /// </summary>
        public IpDeviceTemplateConfigurableObject(IConfigurableFactoryMethod<IIpDevice> factoryMethod) : 
            base( factoryMethod, string.Empty, string.Empty, DisplayableObjectType.IpDeviceTemplate, ConfigurableObjectState.Adding )
        {
            DRAREREX.Framework.BaseUtils.Guard.ArgumentNotNull(factoryMethod, "factoryMethod");

            // Descriptor must be assigned before updateDisplayName, which reads LANAddress from
            // it.
            Descriptor = SortedSettingsTypeDescriptor.Create(factoryMethod.CreateParameters, new DeviceSettingOrderer());
            updateDisplayName();
        }

        public override void CancelChanges()
        {            
            // Cancelling while still Adding marks the template as created-and-deleted rather than
            // rolling back its values.
            if (CurrentState == ConfigurableObjectState.Adding)
            {
                CurrentState = ConfigurableObjectState.NewlyCreatedAndDeleted; // игнорируем изменения для NewlyCreated
            }
            else
            {
                base.CancelChanges();
            }
        }

        protected override void OnObjectPropertyChanged(IBaseObjectDescriptor descriptor, ObjectPropertyChangedEventArgs e)
        {
            // Only LANAddress feeds the display name, so changes to other properties leave the
            // name as it is.
            if (e.PropertyName == "LANAddress")
            {
                updateDisplayName();
            }
            validateDisplayId(descriptor);

            base.OnObjectPropertyChanged(descriptor, e); // DisplayIdValidator проставляет свойство ошибки, поэтому нужно дёргать его до NotifyChanged            
        }
        
        private void validateDisplayId(IBaseObjectDescriptor descriptor)
        {
            // Validation is skipped when the parent's business object is not a host.
            var host = Parent.BusinessObject as IHost;
            if (host != null)
            {
                new IpDeviceDisplayIdValidator().Validate(descriptor, host);
            }            
        }
        
        private void updateDisplayName()
        {
            var itemDescr = Descriptor != null ? Descriptor["LANAddress"] : DynamicData.Kernel.Optional<PropertyDescriptorWrapper>.None;
            var ipAddres = itemDescr.HasValue ? (string)itemDescr.Value.GetValue(null) : "0.0.0.0";
            DisplayName = StringResources.DeviceConfiguration_IpDeviceTemplate_NameFormat(ipAddres);
        }
    }
}
