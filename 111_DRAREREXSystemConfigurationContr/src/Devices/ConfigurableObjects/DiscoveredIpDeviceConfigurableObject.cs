/*
 * Wraps a discovered IP device's factory method as a configurable tree node and exposes its
 * settings through a DiscoveredIpDeviceTypeDescriptor, which also carries the list of hosts that
 * can be selected. The constructor builds the descriptor first, then derives the display name and
 * icon key from it and from the factory method's support status. Changes to the host list go
 * through AddAvailableHost, RemoveAvailableHost or UpdateAvailableHosts into a private copy and
 * then into the descriptor's host names. When the descriptor reports a Host change, the node
 * re-parents itself under the chosen host or under a device set that matches its status.
 * CancelChanges moves a hosted node back under the host set and resets the factory method.
 */
namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Linq;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
    using DRAREREX.BusinessLayer.Utility;
    using DRAREREX.System.Configuration.Controllers.Devices.Descriptors;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.BaseUtils;
    using DynamicData.Kernel;
    using garvito.ngp.BusinessLayer;
    
    public class DiscoveredIpDeviceConfigurableObject : BaseConfigurableObject<IConfigurableFactoryMethod<IIpDevice>>
    {
        #region Constants and Fields

        /// <summary>
        /// Name written to the business object when changes are cancelled in the Modified state.
        /// </summary>
        private const string BUSINESS_OBJECT_DEFAULT_NAME = "";

        private readonly IConfigurableFactoryMethod<IIpDevice> _factoryMethod;

        private readonly DiscoveredIpDeviceTypeDescriptor _discoveredIpDeviceTypeDescriptor;

        /// <summary>
        /// Private copy of the hosts offered for selection; the host-list methods edit it and then
        /// push it to the descriptor.
        /// </summary>
        private readonly IList<IHost> _availableHostCollection;
        #endregion

        public DiscoveredIpDeviceConfigurableObject(IConfigurableFactoryMethod<IIpDevice> factoryMethod, IList<IHost> availableHostCollection)
            : base(factoryMethod, string.Empty, string.Empty, DisplayableObjectType.DiscoveredIpDevice)
        {
            availableHostCollection.ArgumentNotNull("availableHostCollection");

            _factoryMethod = factoryMethod.ArgumentNotNull("factoryMethod");
            // The descriptor receives the caller's list and the value of CanBeCreated as read at
            // this moment; the next line keeps a separate copy, and later additions and removals
            // reach the descriptor through updateHostNameCollection.
            _discoveredIpDeviceTypeDescriptor = DiscoveredIpDeviceTypeDescriptor.Create(factoryMethod.CreateParameters, availableHostCollection, CanBeCreated, new DeviceSettingOrderer());
            _availableHostCollection = new List<IHost>(availableHostCollection);

            // Descriptor must be assigned before getIpDeviceTemplateNameBy runs, because that
            // method reads the LANAddress, Vendor and Model properties from it; if Descriptor were
            // still null, the name would fall back to the address 0.0.0.0.
            Descriptor = _discoveredIpDeviceTypeDescriptor;

            DisplayName = getIpDeviceTemplateNameBy();
            setImageListSubKey();
        }

        public ICollection<string> HostNameCollection
        {
            get { return _discoveredIpDeviceTypeDescriptor.HostNameCollection; }
        }

        public IHost SelectedHost
        {
            get { return _discoveredIpDeviceTypeDescriptor.Host; }
            set { _discoveredIpDeviceTypeDescriptor.Host = value; }
        }

        public bool CanBeCreated
        {
            // True unless the factory method is flagged unsupported; a device that needs manual
            // adjustment still counts as creatable.
            get { return !FactoryMethodSupportExtensions.IsUnsupported(_factoryMethod); }
        }

        #region IConfigurableObject Members

        public override void CancelChanges()
        {
            // There is nothing to undo when the descriptor is unmodified, and in that case
            // base.CancelChanges is skipped as well.
            if (_discoveredIpDeviceTypeDescriptor.IsModified() == false)
                return;

            if (CurrentState == ConfigurableObjectState.Modified)
            {
                // Any failure here is registered and swallowed, and base.CancelChanges still runs
                // afterwards. This includes a factory method that is not IAutodetect and a root
                // that has no HostSet item.
                try
                {
                    resetSelectedHost();
                    resetBusinessObjectToDefault();
                    ((IAutodetect)_factoryMethod).Reset();
                    _discoveredIpDeviceTypeDescriptor.UpdateSetting(_factoryMethod.CreateParameters);
                }
                catch (global::System.Exception ex)
                {
                    Guard.RegisterException(ex, "[DiscoveredIpDeviceConfigurableObject] Unable to update configuration.");
                }
            }
            else if (CurrentState == ConfigurableObjectState.Adding)
            {
                // A cancelled add leaves the object in the Modified state before the base
                // cancellation runs.
                CurrentState = ConfigurableObjectState.Modified;
            }

            base.CancelChanges();
        }

        public void RemoveAvailableHost(IHost host)
        {
            // A host that is not in the list is ignored, and the descriptor is not refreshed.
            if (_availableHostCollection.Contains(host) == false)
                return;

            _availableHostCollection.Remove(host);
            updateHostNameCollection();
        }

        public void AddAvailableHost(IHost host)
        {
            // Duplicates are ignored, so adding the same host twice keeps one entry and triggers
            // only one refresh.
            if (_availableHostCollection.Contains(host))
                return;

            _availableHostCollection.Add(host);

            updateHostNameCollection();
        }

        public void UpdateAvailableHosts(IList<IHost> hosts)
        {
            // Replaces the whole list in place. hosts must be non-null, and its entries are taken
            // as given without duplicate checks.
            _availableHostCollection.Clear();
            foreach (var host in hosts)
            {
                _availableHostCollection.Add(host);
            }

            updateHostNameCollection();
        }

        private void updateHostNameCollection()
        {
            _discoveredIpDeviceTypeDescriptor.UpdateHostNameCollection(_availableHostCollection);
        }

        private void resetSelectedHost()
        {
            // Only a device already assigned to a host is moved. It goes under the first HostSet
            // collection of the root, and First throws if the root has none.
            if (SelectedHost != null)
            {
                IConfigurableObject root = GetRoot();

                IConfigurableObject hostSet = root.TryToGetItemCollectionBy(
                    DisplayableObjectType.HostSet).First();

                hostSet.AddChild(this);
            }
        }

        private void resetBusinessObjectToDefault()
        {
            BusinessObject.Name = BUSINESS_OBJECT_DEFAULT_NAME;
        }

        #endregion

        protected override void OnObjectPropertyChanged(IBaseObjectDescriptor descriptor, ObjectPropertyChangedEventArgs e)
        {
            // The node is relocated on a Host change before the display id check runs; validation
            // itself runs on every property change, not only on Host.
            if (e.PropertyName == "Host")
            {
                discoveredIpDeviceTypeDescriptorSelectedHostChanged();
            }

            validateDisplayId(descriptor);

            base.OnObjectPropertyChanged(descriptor, e);
        }

        private void validateDisplayId(IBaseObjectDescriptor descriptor)
        {
            // The display id can only be checked against a host, so a device with no selected host
            // skips validation.
            if (SelectedHost != null)
            {
                var validator = new IpDeviceDisplayIdValidator();
                validator.Validate(descriptor, SelectedHost);
            }
        }

        private void setImageListSubKey()
        {
            ImageListSubKey = string.Empty;

            // Unsupported takes priority, so a device that is both unsupported and needs manual
            // adjustment gets the unsupported key. If neither flag is set, the key stays empty.
            if (_factoryMethod.IsUnsupported())
            {
                ImageListSubKey = "unsupported";
                return;
            }

            if (_factoryMethod.NeedManualAdjustment())
            {
                ImageListSubKey = "need_manual_adjustment";
            }
        }

        private string getIpDeviceTemplateNameBy()
        {
            PropertyDescriptor lanAddressPropertyDescriptor = null;
            PropertyDescriptor vendorPropertyDescriptor = null;
            PropertyDescriptor modelPropertyDescriptor = null;

            if (Descriptor != null)
            {
                lanAddressPropertyDescriptor = Descriptor["LANAddress"].ValueOrDefault();
                vendorPropertyDescriptor = Descriptor["Vendor"].ValueOrDefault();
                modelPropertyDescriptor = Descriptor["Model"].ValueOrDefault();
            }

            // A missing LANAddress property falls back to 0.0.0.0.
            string lanAddress = lanAddressPropertyDescriptor != null ?
                (string) lanAddressPropertyDescriptor.GetValue(null) : "0.0.0.0";

            string vendor = vendorPropertyDescriptor != null ? (string) vendorPropertyDescriptor.GetValue(null) : string.Empty;
            string model = modelPropertyDescriptor != null ? (string) modelPropertyDescriptor.GetValue(null) : string.Empty;
                
            // With vendor V, model M and LAN address A, the name is "V M - A". When vendor and
            // model are both empty, the localized template name is built from the address alone.
            if (vendor != string.Empty || model != string.Empty)
            {
                return string.Format("{0} {1} - {2}", vendor, model, lanAddress);
            }

            return StringResources.DeviceConfiguration_IpDeviceTemplate_NameFormat(lanAddress);
        }

        private void discoveredIpDeviceTypeDescriptorSelectedHostChanged()
        {
            IConfigurableObject root = GetRoot();

            IConfigurableObject hostSet;
            // Without a host, the node goes to the unsupported, template or discovered set,
            // checked in that order, which matches the icon priority in setImageListSubKey.
            if (SelectedHost == null)
            {
                if (_factoryMethod.IsUnsupported())
                {
                    hostSet = root.TryToGetItemCollectionBy(DisplayableObjectType.UnsupportedIpDeviceSet).FirstOrDefault();
                }
                else if (_factoryMethod.NeedManualAdjustment())
                {
                    hostSet = root.TryToGetItemCollectionBy(DisplayableObjectType.IpDeviceTemplateSet).FirstOrDefault();
                }
                else
                {
                    hostSet = root.TryToGetItemCollectionBy(DisplayableObjectType.DiscoveredIPDeviceSet).FirstOrDefault();
                }
            }
            else
            {
                // With a host selected, the host's own node becomes the parent.
                hostSet = root.TryToGetItemBy(SelectedHost);
            }

            // If no target node is found, the node stays where it is and the tree is not
            // reinitialized. Otherwise the tree is asked to rebuild after the move.
            if (hostSet != null)
            {
                hostSet.AddChild(this);
                OnReinitializeObjectTreeRequested(this);
            }
        }
    }
}
