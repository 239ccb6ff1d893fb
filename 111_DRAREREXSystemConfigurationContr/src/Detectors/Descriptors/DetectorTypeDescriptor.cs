/*
 * Adapts a detector's settings for a property grid and keeps them current. DetectorTypeDescriptor
 * adds one read-only row per visual element of the detector to the inherited setting rows. It also
 * sets the read-only state of two settings from archive and license state. It rebuilds the row
 * list when the camera's archives, the host's external face recognizers or the visual elements
 * change. Each row's value is a VisualElementTypeDescriptor, whose editing status feeds the row's
 * error mark and the detector's modified status. VisualElementTypeConverter shows that value as
 * the element's localized name and lets the grid expand it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors.Orderers;
using Drarerex.Ngp.BusinessLayer.Configuration;
using Drarerex.Ngp.BusinessLayer.Configuration.Domain;
using garvito.ngp.BusinessLayer;
using DRAREREX.Framework.UI.WinFormControls;
using ReadOnlyAttribute = System.ComponentModel.ReadOnlyAttribute;
using DRAREREX.BusinessLayer.Contracts;
using Norvivio.Bl.License;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Descriptors
{
    public class DetectorTypeDescriptor : SortedSettingsTypeDescriptor
    {
        private IDetector2 _detector;
        /// <summary>
        /// Set when the visual element collection changes and cleared only by
        /// InitializePropertyDescriptors; while set, HasChanges reports the detector as modified
        /// even if no setting changed.
        /// </summary>
        private bool _isVisualElementCollectionChanged;

        public DetectorTypeDescriptor(IDetector2 detector, ISettings settings, AdditionalAttributesCreator attributesCreator)
            : base(settings, new HostableSettingOrderer(), attributesCreator)
        {
            _detector = detector;
            // Each subscription here is matched by a removal of the same handler in Dispose.
            _detector.GetVisualElements().CollectionChanged += visualElements_CollectionChanged;
            _detector.Camera.ArchiveChanged += camera_ArchivesCollectionChanged;
            _detector.Camera.Host.ExternalFaceRecognizers.CollectionChanged += extRecognizers_CollectionChanged;
        }

        public override void Dispose()
        {
            base.Dispose();
            _detector.GetVisualElements().CollectionChanged -= visualElements_CollectionChanged;
            _detector.Camera.ArchiveChanged -= camera_ArchivesCollectionChanged;
            _detector.Camera.Host.ExternalFaceRecognizers.CollectionChanged -= extRecognizers_CollectionChanged;
        }

        public static DetectorTypeDescriptor Create(IDetector2 detector, ISettings settings, AdditionalAttributesCreator attributesCreator)
        {
            DetectorTypeDescriptor result = new DetectorTypeDescriptor(detector, settings, attributesCreator);
            // Rows are built here and not in the constructor because GetObjectPropertiesCollection
            // reads _detector, which is assigned only after the base constructor has run.
            result.InitializePropertyDescriptors();

            return result;
        }

        protected override IList<PropertyDescriptor> GetObjectPropertiesCollection()
        {
            IList<PropertyDescriptor> descriptors = base.GetObjectPropertiesCollection();
            
            foreach (IVisualElement visualElement in _detector.GetVisualElements())
            {
                VisualElementPropertyDescriptor visualElementProperty = new VisualElementPropertyDescriptor(visualElement);
                // When an element's status changes, the matching grid wrapper is looked up and its
                // error mark and status refreshed. Every rebuild creates new descriptors, each
                // with its own handler.
                visualElementProperty.VisualElementTypeDescriptor.EditingStatusChanged += (sender, args) =>
                {
                    PropertyDescriptorWrapper propertyDescriptor;
                    if (TryGetPropertyWrapper(visualElementProperty, out propertyDescriptor))
                    {
                        updateEditingStatusOfVisualElementProperty(propertyDescriptor);
                    }
                };
                descriptors.Add(visualElementProperty);
            }

            return descriptors;
        }

        protected override IList<Attribute> AddAdditionalAttributesTo(ISettingsProperty property)
        {
            IList<Attribute> attributesList = base.AddAdditionalAttributesTo(property);

            if (property.Name.Equals("ShouldWriteVmdaData", StringComparison.InvariantCultureIgnoreCase))
            {
                // Vmda data writing is locked whenever the camera has no archives; the archive
                // handler rebuilds the rows, so this is evaluated again.
                attributesList.Add(new ReadOnlyAttribute(
                    !_detector.Camera.Archives.Any()));
            }
            else if (property.Name.Equals("EnableRealtimeRecognition", StringComparison.InvariantCultureIgnoreCase))
            {
                // Null when the setting is absent or not a bool. A null compares unequal to false,
                // so in that case no read-only attribute is added by either branch.
                bool? detectorIsEnabled = BooleanPropertyValue("EnableRealtimeRecognition");
                // Face recognition and license plate detectors each ask the host's license check
                // about one more unit of their own feature; any other detector gets no attribute
                // for this setting.
                if (BooleanPropertyValue("IsFaceRecognitionDetector") == true)
                {
                    attributesList.Add(new ReadOnlyAttribute(_detector.Camera.Host.CheckLicenseLimit(LicensedFeatureType.FaceRecognition, 1) == LicenseLimitStatus.LimitNotExceeded && detectorIsEnabled == false));
                }
                else if (BooleanPropertyValue("IsLprDetector") == true)
                {
                    attributesList.Add(new ReadOnlyAttribute(_detector.Camera.Host.CheckLicenseLimit(LicensedFeatureType.Lprdetector, 1) == LicenseLimitStatus.LimitNotExceeded && detectorIsEnabled == false));
                }
            }

            return attributesList;
        }

        private bool? BooleanPropertyValue(string name)
        {
            // Searches by name because the values are keyed by property objects. Returns null when
            // no key matches, the value holder is null, or its value is not a bool.
            var key = SettingsObject.PropertiesValue.Keys.FirstOrDefault(prop => prop.Name == name);
            var value = key != null ? SettingsObject.PropertiesValue[key] : null;
            return value == null ? null : value.Value as bool?;
        }

        protected override void InitializePropertyDescriptors()
        {
            // Cleared before the rebuild so a fresh build starts without the collection-changed
            // mark.
            _isVisualElementCollectionChanged = false;
            base.InitializePropertyDescriptors();
            // Runs after the base build so every visual element row already has its wrapper.
            updateEditingStatusOfVisualElementProperties();
        }

        private void updateEditingStatusOfVisualElementProperties()
        {
            foreach (PropertyDescriptorWrapper wrapper in GetProperties().Cast<PropertyDescriptorWrapper>().Where(
                    wrapper => wrapper.WrappedProperty is VisualElementPropertyDescriptor))
            {
                updateEditingStatusOfVisualElementProperty(wrapper);
            }
        }

        protected override EditingStatus HasChanges()
        {
            EditingStatus currentStatus = base.HasChanges();
            // Invalid is returned as is, so it is never combined with the modified flag.
            if (currentStatus == EditingStatus.Invalid)
            {
                return currentStatus;
            }

            return currentStatus | EditingStatus.GetModifiedStatus(SettingsObject.GetPropertyValue<bool>("IsModified") ||
                                                                  _isVisualElementCollectionChanged);
        }

        private void updateEditingStatusOfVisualElementProperty(PropertyDescriptorWrapper property)
        {
            // Callers pass only wrappers around VisualElementPropertyDescriptor, so this cast
            // holds.
            VisualElementPropertyDescriptor visualElementProperty =
                (VisualElementPropertyDescriptor) property.WrappedProperty;
            if (visualElementProperty.VisualElementTypeDescriptor.EditingStatus == EditingStatus.Invalid)
            {
                // While the element is invalid, the row gets the shared error text with its
                // current value; any other status clears the mark.
                property.SetError(StringResources.VisualElementConfigurableObject_ErrorText, property.GetValue(null));
            }
            else
            {
                property.ResetError();
            }
            property.EditingStatus = visualElementProperty.VisualElementTypeDescriptor.EditingStatus;
        }

        private void camera_ArchivesCollectionChanged(object sender, EventArgs e)
        {
            // The rebuild goes through the ISynchronizeInvoke taken from the service locator,
            // which moves it asynchronously onto the UI thread when needed.
            DependencyInjector.ServiceLocator.GetInstance<ISynchronizeInvoke>().AsyncMarshalToUIThreadIfRequired(updateObjectPropertiesCollection);
        }

        private void extRecognizers_CollectionChanged(object sender, EventArgs e)
        {
            DependencyInjector.ServiceLocator.GetInstance<ISynchronizeInvoke>().AsyncMarshalToUIThreadIfRequired(updateObjectPropertiesCollection);
        }

        private void visualElements_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            DependencyInjector.ServiceLocator.GetInstance<ISynchronizeInvoke>().AsyncMarshalToUIThreadIfRequired(
                () =>
                {
                    // The flag is set before UpdateEditingStatus so HasChanges sees the change.
                    // Statuses are synced again after the rebuild because it creates new rows.
                    _isVisualElementCollectionChanged = true;
                updateObjectPropertiesCollection();
                updateEditingStatusOfVisualElementProperties();
                UpdateEditingStatus();
                });
        }

        private void updateObjectPropertiesCollection()
        {
            // Rebuilds the whole row list, including fresh visual element descriptors, and hands
            // it to the base Update.
            IList<PropertyDescriptor> descriptors = GetObjectPropertiesCollection();
            Update(descriptors);
        }
    }

    /// <summary>
    /// A property descriptor to wrap a visual element.
    /// </summary>
    public class VisualElementPropertyDescriptor : PropertyDescriptor
    {
        private readonly string _displayName;
        private readonly string _description;

        /// <summary>
        /// The property name is the element's Uid, so rows of different elements have distinct
        /// names; display name and description are the same localized text for every row.
        /// </summary>
        public VisualElementPropertyDescriptor(IVisualElement visualElement)
            : base(visualElement.GetUid(), null)
        {
            _displayName = StringResources.VisualElementComponent_VisualElementAttribute;
            _description = StringResources.VisualElementComponent_VisualElementAttribute;
            VisualElementTypeDescriptor = VisualElementTypeDescriptor.Create(visualElement);
            AttributeArray = new Attribute[]
            {
                new CategoryAttribute("VisualElementComponent_CategoryAttribute"), 
                new TypeConverterAttribute(typeof (VisualElementTypeConverter))
            };
        }

        public VisualElementTypeDescriptor VisualElementTypeDescriptor { get; private set; }

        public IVisualElement VisualElement
        {
            get { return VisualElementTypeDescriptor.VisualElement; }
        }

        public override string DisplayName
        {
            get { return _displayName;}
        }

        public override string Description
        {
            get { return _description; }              
        }

        public override Type PropertyType
        {
            // Reports the runtime type of the held type descriptor, and GetValue returns that
            // descriptor whatever the component, so the element is edited through its expandable
            // value, not through this property.
            get { return VisualElementTypeDescriptor.GetType(); }
        }

        public override Type ComponentType
        {
            get { return null; }
        }

        public override bool IsReadOnly
        {
            // With SetValue and ResetValue doing nothing, the row itself can never be assigned or
            // reset.
            get { return true; }
        }
        
        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override void ResetValue(object component)
        {
        }
    
        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        public override object GetValue(object component)
        {
            return VisualElementTypeDescriptor;
        }

        public override void SetValue(object component, object value)
        {
        }
    }

    /// <summary>
    /// Shows a visual element in the property grid by its localized name.
    /// </summary>
    public class VisualElementTypeConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            return destType == typeof (String);
        }

        public override object ConvertTo(ITypeDescriptorContext context, global::System.Globalization.CultureInfo culture, object value, Type destType)
        {
            VisualElementTypeDescriptor visualElementType = value as VisualElementTypeDescriptor;
            if (visualElementType == null)
            {
                // Values other than a VisualElementTypeDescriptor are shown by their ToString
                // text.
                return value.ToString();
            }
            return visualElementType.VisualElement.GetLocalizedElementName();
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Lets the grid expand the row into the properties TypeDescriptor reports for the
            // value under the given attribute filter.
            return TypeDescriptor.GetProperties(value, attributes);
        }
    }
}
