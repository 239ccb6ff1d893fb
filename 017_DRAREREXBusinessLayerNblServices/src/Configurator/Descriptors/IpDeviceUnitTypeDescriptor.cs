/*
 * Wraps an IP device configuration unit for editing and turns the edits into a change request. It
 * sorts the device into a kind by counting the child units that are video channels and by checking
 * for a text event source child. It then exposes the unit's settings as typed properties read and
 * written by property name. The constructor and Update both run the base logic first and then
 * reclassify, so the kind flags always match the latest unit. CaptureChanges adds this unit to the
 * request's Removed, Added or Changed lists, and always sends vendor and model together as one
 * nested pair.
 */
namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    using global::System;
    using global::System.ComponentModel;
    using global::System.Linq;
    using Norvivio.Bl.Config;
    using DynamicData.Kernel;
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Contracts.Configuration;
    using DRAREREX.BusinessLayer.Contracts.Configurator;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
    using DRAREREX.Framework.Utility;
    using PropertyDescriptor = Norvivio.Bl.Config.PropertyDescriptor;

    public class IpDeviceUnitTypeDescriptor : UnitTypeDescriptor, IIpDeviceUnitTypeDescriptor
    {
        #region Constructors

        public IpDeviceUnitTypeDescriptor(IConfigUnit configUnit, string domain, EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
          : base(configUnit, domain, displayMode, parent)
        {
            setDeviceType(configUnit);
        }

        #endregion

        #region Overriden properties
        /// <summary>
        /// These ten names make up the property list this descriptor loads.
        /// </summary>
        protected override string[] LoadPropertyNames => new string[]
        {
          PropertyName.BlockingConfiguration,
          PropertyName.MacAddress,
          PropertyName.IpAddress,
          PropertyName.Port,
          PropertyName.Vendor,
          PropertyName.Model,
          PropertyName.ModelDisplayName,
          PropertyName.GeoLocationLatitude,
          PropertyName.GeoLocationLongitude,
          PropertyName.GeoLocationAzimuth
      };

        protected override string GetDisplayNameOrDefault(PropertyDescriptor property)
        {
            var displayName = property == null
              ? this.ConfigDisplayName
              : property.ValueString;
            // Unless stripped, an IP server or a device without cameras is named with the IpServer
            // type, while a simple camera keeps its own Type. For example, an unstripped device
            // with three video channels is named as an IpServer.
            var unitType = !this.Stripped &&
                           (this.IsIpServer || this.IsIpDeviceWithoutCameras)
              ? UnitType.IpServer
              : this.Type;
            return ObjectNamingService.GetDisplayNameOrDefault(unitType, displayName);
        }
        #endregion

        #region Editable properties

        public string Vendor
        {
            get => GetPropertyValue<string>(PropertyName.Vendor);
            set => SetPropertyValue(PropertyName.Vendor, value);
        }

        public string Model
        {
            get => GetPropertyValue<string>(PropertyName.Model);
            set => SetPropertyValue(PropertyName.Model, value);
        }

        public string ModelDisplayName
        {
            get => GetPropertyValue<string>(PropertyName.ModelDisplayName);
            set => SetPropertyValue(PropertyName.ModelDisplayName, value);
        }

        public string IpAddress
        {
            get => GetPropertyValue<string>(PropertyName.IpAddress);
            set => SetPropertyValue(PropertyName.IpAddress, value);
        }

        public string MacAddress => GetPropertyValue<string>(PropertyName.MacAddress);

        public int Port
        {
            get => GetPropertyValue<int>(PropertyName.Port);
            set => SetPropertyValue(PropertyName.Port, value);
        }

        public bool Enabled
        {
            get => GetPropertyValue<bool>(PropertyName.Enabled);
            set => SetPropertyValue(PropertyName.Enabled, value);
        }

        public string User
        {
            get => GetPropertyValue<string>(PropertyName.User);
            set => SetPropertyValue(PropertyName.User, value);
        }

        public string Password
        {
            get => GetPropertyValue<string>(PropertyName.Password);
            set => SetPropertyValue(PropertyName.Password, value);
        }

        public bool BlockingConfiguration
        {
            // Reads false whenever the device has a text event source child, whatever value is
            // stored; the setter still writes the stored value.
            get => !IsTextEventSource && GetPropertyValue<bool>(PropertyName.BlockingConfiguration);
            set => SetPropertyValue(PropertyName.BlockingConfiguration, value);
        }
        #endregion

        #region Readonly properties

        /// <summary>
        /// True only when the property exists and is not read-only; if the property is missing, the
        /// lifted comparison of null with false gives false.
        /// </summary>
        public bool BlockingConfigurationSupported =>
            Properties
                .FirstOrDefault(p => (PropertyName)p.Name == PropertyName.BlockingConfiguration)
                ?.IsReadOnly == false;

        public bool IsSimpleCamera { get; private set; }

        public bool IsIpServer { get; private set; }

        public bool IsIpDeviceWithoutCameras { get; private set; }

        public bool IsTextEventSource { get; private set; }

        public string SimpleCameraAccessPoint { get; private set; }
        #endregion

        #region Overriden methods
        /// <summary>
        /// Base update runs first, so the kind flags are rebuilt from the new unit.
        /// </summary>
        public override void Update(IConfigUnit configUnit, EUnitDisplayMode displayMode = default(EUnitDisplayMode))
        {
            base.Update(configUnit, displayMode);
            setDeviceType(configUnit);
        }

        protected override void OnObjectPropertyChanged(ObjectPropertyChangedEventArgs args)
        {
            base.OnObjectPropertyChanged(args);

            // When the user toggles default authentication on an existing unit, the credentials
            // are cleared. The early return skips the display name handling below.
            if (!args.Creating && (PropertyName)args.PropertyName == PropertyName.UseDefaultAuthentication)
            {
                User = string.Empty;
                Password = string.Empty;
                return;
            }

            // For a simple camera, renaming the device copies the new name to its video channel
            // children, so device and channel stay in sync.
            if (!IsSimpleCamera || (PropertyName)args.PropertyName != PropertyName.DisplayName)
                return;
            GetUnitsOfType(UnitType.VideoChannel)
              .ForEach(u => u.DisplayName = this.DisplayName);
        }

        protected override void CaptureChanges(ChangeConfigRequest request)
        {
            // The request entry carries only the identity here; captured properties are added to
            // it below.
            var unit = new Unit { Uid = Uid, Type = Type };
            if (IsRemoving)
            {
                // A unit created and removed before any commit sends nothing; otherwise only its
                // Uid and Type go to Removed.
                if (IsCreating)
                    return;
                request.Removed.Add(unit);
            }
            else
            {
                // A unit that is neither new nor changed adds nothing to the request.
                if (!(IsCreating || EditingStatus == EditingStatus.Changed))
                    return;
                // A new unit sends every property, and an existing one sends only the modified
                // ones.
                var propertiesToCapture = IsCreating
                    ? this.Properties
                    : this.Properties.Where(p => p.IsModified());
                propertiesToCapture.ForEach(
                    property =>
                    {
                        Property unitSubVersion = null;
                        // When either vendor or model is captured, the pair is rebuilt from both
                        // descriptors, with model nested under vendor.
                        if ((PropertyName)property.Name == PropertyName.Vendor)
                        {
                            var model = this.Properties.FirstOrDefault(
                                p => (PropertyName)p.Name == PropertyName.Model);
                            if (model != null)
                                unitSubVersion = createVendorAndModelProperties(property, model);
                        }
                        else if ((PropertyName)property.Name == PropertyName.Model)
                        {
                            var vendor = this.Properties.FirstOrDefault(
                                p => (PropertyName)p.Name == PropertyName.Vendor);
                            if (vendor != null)
                                unitSubVersion = createVendorAndModelProperties(vendor, property);
                        }
                        else
                            unitSubVersion = new Property
                            {
                                Id = property.Name,
                                Value = property.GetValue(null),
                                Readonly = property.IsReadOnly
                            };

                        // If vendor or model changes while its partner is absent from Properties,
                        // nothing is captured for it.
                        if (unitSubVersion == null)
                            return;
                        unit.Properties.Add(unitSubVersion);

                        // Writes the captured value back into the matching config property. For
                        // Model the captured object is the vendor wrapper, so the model value is
                        // read from its first nested property.
                        var propDescriptor = ConfigProperties
                            .FirstOrDefault(p => p.Id == property.Name);
                        if (propDescriptor != null)
                            propDescriptor.Value = (PropertyName)property.Name == PropertyName.Model
                                ? unitSubVersion.Properties.First().Value
                                : unitSubVersion.Value;
                    });

                if (IsCreating)
                {
                    // A new unit is nested under its parent's entry in Added. If the parent has no
                    // entry yet, a stub holding the parent's Uid and Type is made, so children
                    // created in the same request share one parent entry. With no parent, the unit
                    // is not placed anywhere in the request.
                    Parent.IfHasValue(parentUnit =>
                    {
                        var descriptorInRequest = request.Added.FirstOrDefault(added => added.Uid == parentUnit.Uid);

                        if (descriptorInRequest == null)
                        {
                            descriptorInRequest = new Unit { Uid = parentUnit.Uid, Type = parentUnit.Type };
                            request.Added.Add(descriptorInRequest);
                        }
                        descriptorInRequest.Units.Add(unit);
                    });
                }
                else
                {
                    // Adds one reset entry per operation id, then puts the unit in Changed.
                    foreach (var operationId in ResetUnitOperationIds)
                        request.ResetUnits.Add(new ResetUnit { Uid = unit.Uid, OperationId = operationId });

                    request.Changed.Add(unit);
                }
            }
        }

        private void setDeviceType(IConfigUnit configUnit)
        {
            // Exactly one video channel makes a simple camera, more than one an IP server, and
            // none a device without cameras, so the three flags exclude each other. All returns
            // true for an empty list, so a device with no children counts as having no cameras.
            // IsTextEventSource is set separately: a device with no channels but a text source
            // child is both without cameras and a text event source.
            IsSimpleCamera = configUnit.Units.Count(u => u.Type == UnitType.VideoChannel) == 1;
            IsIpServer = configUnit.Units.Count(u => u.Type == UnitType.VideoChannel) > 1;
            IsIpDeviceWithoutCameras = configUnit.Units.All(u => u.Type != UnitType.VideoChannel);
            IsTextEventSource = configUnit.Units.Any(u => u.Type == UnitType.TextEventSource);
            // The access point comes from the single video channel and is null for every other
            // kind.
            SimpleCameraAccessPoint = IsSimpleCamera
                ? configUnit.Units.FirstOrDefault(u => u.Type == UnitType.VideoChannel)?.AccessPoint
                : null;
        }

        /// <summary>
        /// Builds the vendor property with the model property as its only child. Both values are
        /// turned to text with ToString, so neither Value may be null.
        /// </summary>
        private Property createVendorAndModelProperties(PropertyDescriptorWrapper vendor, PropertyDescriptorWrapper model)
        {
            var unitSubVersion = new Property
            {
                Id = vendor.Name,
                ValueString = vendor.Value.ToString(),
                Readonly = vendor.IsReadOnly
            };

            var unitVersion = new Property
            {
                Id = model.Name,
                ValueString = model.Value.ToString(),
                Readonly = model.IsReadOnly
            };

            unitSubVersion.Properties.Add(unitVersion);

            return unitSubVersion;
        }

        protected override void CreateAttributes(PropertyDescriptor property, global::System.Collections.Generic.List<Attribute> attributes)
        {
            // Base attributes are added first, and the extra attributes below are appended to
            // them.
            base.CreateAttributes(property, attributes);

            if ((PropertyName)property.Id == PropertyName.Password)
            {
                // The password is masked only when its source descriptor carries an EncryptedText
                // attribute. Either way, it gets a plain TypeConverter and the device password
                // editor.
                if (property.Attributes.Any(a => a.AttributeCase == PropertyAttribute.AttributeOneofCase.EncryptedText))
                    attributes.Add(PasswordPropertyTextAttribute.Yes);

                attributes.Add(new TypeConverterAttribute(typeof(TypeConverter)));
                attributes.Add(new EditorAttribute(typeof(DevicePassword.DevicePasswordEditor), typeof(global::System.Drawing.Design.UITypeEditor)));
            }
            else if (((PropertyName)property.Id).In(PropertyName.Vendor, PropertyName.Model))
            {
                // Vendor and Model are edited by choosing from a list.
                attributes.Add(new EditorAttribute(typeof(ListSelector.ListSelectorEditor), typeof(global::System.Drawing.Design.UITypeEditor)));
            }
        }
        #endregion

        #region IDynamicProperties Members

        /// <summary>
        /// These IDynamicProperties members pass each call straight to the same-named members
        /// reachable on this class.
        /// </summary>
        bool IDynamicProperties.IsAcquiringDynamicProperties => IsAcquiringDynamicProperties;

        event EventHandler IDynamicProperties.AcquiringDynamicPropertiesStarted
        {
            add => AcquiringDynamicPropertiesStarted += value;
            remove => AcquiringDynamicPropertiesStarted -= value;
        }

        event EventHandler IDynamicProperties.AcquiringDynamicPropertiesEnded
        {
            add => AcquiringDynamicPropertiesEnded += value;
            remove => AcquiringDynamicPropertiesEnded -= value;
        }

        void IDynamicProperties.BeginAcquiringDynamicProperties() => BeginAcquiringDynamicProperties();

        void IDynamicProperties.EndAcquiringDynamicProperties() => EndAcquiringDynamicProperties();

        #endregion
    }
}
