/*
 * Builds property-grid descriptors from an ISettings object's SettingsDescriptor.Properties. It
 * drops properties marked Browsable(false) or listed by name, and attaches a parent attribute and
 * creator-made attributes to each property. The constructors add no properties; the Create
 * factories construct the descriptor and then call InitializePropertyDescriptors. Nested settings
 * reached through ExpandableSettingsTypeDescriptor are subscribed to, so their property changes
 * are relayed and their editing status feeds HasChanges. When a property's browsability changes at
 * runtime it is removed or re-added, and its editing status is parked in _hiddedProperties while
 * it is hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using Drarerex.Ngp.BusinessLayer.Configuration;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization {
    /// <summary>
    /// Дескриптор типа для объектов, свойства которых описаны через Drarerex.Ngp.BusinessLayer.Configuration.ISettings. 
    /// </summary>
    public class SettingsTypeDescriptor : BaseObjectDescriptor {
        /// <summary>
        /// May be null. It is also passed on to every SettingsPropertyDescriptor created here.
        /// </summary>
        private readonly AdditionalAttributesCreator _attributesCreator;


        /// <summary>
        /// When present, it is placed first in every property's attribute list, ahead of the
        /// creator-made attributes.
        /// </summary>
        private readonly Attribute                              _additionalAttributeFromParent;
        private readonly SettingsPropertyDescriptor             _parentPropertyDescriptor;
        /// <summary>
        /// Holds the editing status of settings properties while they are not shown, keyed by
        /// descriptor, so the status can be restored when they become browsable again.
        /// </summary>
        private readonly Dictionary<SettingsPropertyDescriptor, EditingStatus> _hiddedProperties;


        /// <summary>
        /// Объект, свойства которого необходимо отображать.
        /// </summary>
        protected ISettings SettingsObject;

        /// <summary>
        /// Явно заданный список игнорируемых свойств. 
        /// </summary>
        protected readonly IList<string> IgnoredPropertyNames;

        /// <summary>
        /// Construction alone leaves the property list empty, which is why the public factories
        /// call InitializePropertyDescriptors afterwards.
        /// </summary>
        protected SettingsTypeDescriptor(ISettings settingsObject)
            : this(settingsObject, null, null, null) {
        }

        protected SettingsTypeDescriptor(ISettings settingsObject, AdditionalAttributesCreator attributesCreator)
            : this(settingsObject, null, null, attributesCreator) {
        }

        protected SettingsTypeDescriptor(ISettings settingsObject,
                                         SettingsPropertyDescriptor parentPropertyDescriptor,
                                         Attribute parentAttribute,
                                         AdditionalAttributesCreator attributesCreator)
            : base(false, settingsObject) {
            SettingsObject = settingsObject.ArgumentNotNull("settingsObject");
            IgnoredPropertyNames = new List<string>();
            _parentPropertyDescriptor = parentPropertyDescriptor;
            _additionalAttributeFromParent = parentAttribute;
            _hiddedProperties = new Dictionary<SettingsPropertyDescriptor, EditingStatus>();
            _attributesCreator = attributesCreator;
        }

        public static SettingsTypeDescriptor Create(ISettings settingsObject) {
            var descriptor = new SettingsTypeDescriptor(settingsObject);
            descriptor.InitializePropertyDescriptors();
            return descriptor;
        }

        public static SettingsTypeDescriptor Create(ISettings settingsObject, AdditionalAttributesCreator attributesCreator) {
            var descriptor = new SettingsTypeDescriptor(settingsObject, attributesCreator);
            descriptor.InitializePropertyDescriptors();
            return descriptor;
        }

        public static SettingsTypeDescriptor Create(ISettings settingsObject,
                                                    SettingsPropertyDescriptor parentPropertyDescriptor,
                                                    Attribute parentAttribute,
                                                    AdditionalAttributesCreator attributesCreator) {
            var descriptor = new SettingsTypeDescriptor(settingsObject, parentPropertyDescriptor, parentAttribute,
                                                        attributesCreator);
            descriptor.InitializePropertyDescriptors();
            return descriptor;
        }

        /// <summary>
        /// Starts from the base status and ORs in each nested expandable descriptor's status. It
        /// returns as soon as the combined value equals Invalid.
        /// </summary>
        protected override EditingStatus HasChanges() {
            var status = base.HasChanges();
            if (status == EditingStatus.Invalid) {
                return status;
            }

            foreach (PropertyDescriptorWrapper propertyDescriptor in GetProperties()) {

                // Non-settings properties, and settings properties without nested settings, do not
                // change the status.
                SettingsPropertyDescriptor settingsListPropertyDescriptor = propertyDescriptor.WrappedProperty as SettingsPropertyDescriptor;
                if (settingsListPropertyDescriptor != null) {
                    if (settingsListPropertyDescriptor.ExpandableSettingsTypeDescriptor != null) {
                        status = status | settingsListPropertyDescriptor.ExpandableSettingsTypeDescriptor.EditingStatus;

                        if (status == EditingStatus.Invalid) {
                            break;
                        }
                    }

                } 
            }

            return status;
        }

        protected override IList<System.ComponentModel.PropertyDescriptor> GetObjectPropertiesCollection() {
            var descriptors = new List<System.ComponentModel.PropertyDescriptor>();
            // A new attribute list is built for each accepted property, so one property's
            // attributes never leak into another's.
            foreach (var pair in SettingsObject.SettingsDescriptor.Properties) {
                if (AcceptProperty(pair)) {
                    var attributes = new List<Attribute>();
                    if (_additionalAttributeFromParent != null) {
                        attributes.Add(_additionalAttributeFromParent);
                    }

                    IList<Attribute> additionalAttributes = AddAdditionalAttributesTo(pair.Value);
                    if (additionalAttributes != null) {
                        attributes.AddRange(additionalAttributes);
                    }

                    descriptors.Add(new SettingsPropertyDescriptor(SettingsObject, _parentPropertyDescriptor, pair.Value, attributes, _attributesCreator));
                }
            }

            return descriptors;
        }

        /// <summary>
        /// Returns an empty list rather than null when there is no creator, so overrides can safely
        /// add to the result.
        /// </summary>
        protected virtual IList<Attribute> AddAdditionalAttributesTo(ISettingsProperty property) {
            return _attributesCreator == null ?
                new List<Attribute>() :
                _attributesCreator.CreateAttributesTo(property);
        }

        protected virtual bool AcceptProperty(KeyValuePair<string, ISettingsProperty> pair) {
            // A property without any BrowsableAttribute is accepted; only an explicit
            // Browsable(false) excludes it.
            var browsable = (System.ComponentModel.BrowsableAttribute) pair.Value.Attributes.GetCustomAttribute(typeof (System.ComponentModel.BrowsableAttribute));
            if (browsable != null && !browsable.Browsable) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Event handlers are detached before the base removes the wrapper, so a removed property
        /// can no longer trigger updates here.
        /// </summary>
        protected override void DestroyProperty(PropertyDescriptorWrapper propertyDescriptorWrapper) {
            var item = propertyDescriptorWrapper.WrappedProperty as SettingsPropertyDescriptor;
            unsubscribeToAttributeCollectionChanged(item);
            unsubscribeFromExpandableSettings(item);
            base.DestroyProperty(propertyDescriptorWrapper);
        }

        protected override void InitializePropertyDescriptors() {
            var descriptors = GetObjectPropertiesCollection().ToList();
            // The initial load adds without replacing and resets editing state; Update passes the
            // opposite flags.
            AddObjectProperties(descriptors, false, true);
        }

        /// <summary>
        /// Replaces both WrappedObject and SettingsObject. The cast throws if the new object is not
        /// an ISettings.
        /// </summary>
        public override void Update(object wrappedObject) {
            WrappedObject = wrappedObject.ArgumentNotNull("wrappedObject");
            SettingsObject = (ISettings)wrappedObject;

            var descriptors = GetObjectPropertiesCollection();
            Update(descriptors);
        }

        protected override void Update(IEnumerable<System.ComponentModel.PropertyDescriptor> objectProperties) {
            // Materialized once, so removal and addition both see the same descriptors.
            objectProperties = objectProperties.ToList();
            RemoveMissingProperties(objectProperties);
            AddObjectProperties(objectProperties, true, false);
        }

        protected virtual void AddObjectProperties(IEnumerable<System.ComponentModel.PropertyDescriptor> objectProperties, bool replace, bool resetState) {
            // Names are matched exactly against IgnoredPropertyNames; ignored properties get no
            // subscriptions either.
            objectProperties =
                objectProperties.Where(prop => !IgnoredPropertyNames.Contains(prop.Name)).ToList();

            foreach (var objectProperty in objectProperties) {
                var prop = objectProperty as SettingsPropertyDescriptor;

                if (prop == null) {    //Обычные свойства
                    AddObjectProperty(
                        objectProperty,
                        replace, resetState);
                } else {        //Доп. настройки

                    // A nested property that is not browsable is parked as Unchanged instead of
                    // being shown. It is still subscribed below, so it can appear later.
                    if (prop.ParentPropertyDescriptor != null && !prop.IsBrowsable) {
                        _hiddedProperties[prop] = EditingStatus.Unchanged;
                    } else {
                        AddObjectProperty(
                            prop,
                            replace, resetState);
                    }

                    subscribeOnceToAttributeCollectionChanged(prop);
                    subscribeToExpandableSettings(prop);
                }
            }
        }

        #region [Additional settings subscription]

        /// <summary>
        /// Removing the handler before adding it keeps a single subscription, even when a property
        /// is processed more than once.
        /// </summary>
        private void subscribeOnceToAttributeCollectionChanged(SettingsPropertyDescriptor settingsProperty) {
            if (settingsProperty != null) {
                settingsProperty.AttributeCollectionChanged -= settingsProperty_AttributeCollectionChanged;
                settingsProperty.AttributeCollectionChanged += settingsProperty_AttributeCollectionChanged;
            }
        }

        private void unsubscribeToAttributeCollectionChanged(SettingsPropertyDescriptor settingsProperty) {
            if (settingsProperty != null) {
                settingsProperty.AttributeCollectionChanged -= settingsProperty_AttributeCollectionChanged;
            }
        }

        private void subscribeToExpandableSettings(SettingsPropertyDescriptor settingsProperty) {
            if (settingsProperty != null && settingsProperty.ExpandableSettingsTypeDescriptor != null) {
                settingsProperty.ExpandableSettingsTypeDescriptor.ObjectPropertyChanged += expandableSettingsTypeDescriptor_ObjectPropertyChanged;
                SubscribeToEditingStatusChangedOf(settingsProperty.ExpandableSettingsTypeDescriptor);
            }
        }

        private void unsubscribeFromExpandableSettings(SettingsPropertyDescriptor settingsProperty) {
            if (settingsProperty != null && settingsProperty.ExpandableSettingsTypeDescriptor != null) {
                settingsProperty.ExpandableSettingsTypeDescriptor.ObjectPropertyChanged -= expandableSettingsTypeDescriptor_ObjectPropertyChanged;
                UnsubscribeFromEditingStatusChangedOf(settingsProperty.ExpandableSettingsTypeDescriptor);
            }
        }

        /// <summary>
        /// Example: property P holds Modified and turns non-browsable, so Modified is stored and P
        /// is removed. When P turns browsable again it is re-added, its status is set back to
        /// Modified and the change is announced.
        /// </summary>
        private void settingsProperty_AttributeCollectionChanged(object sender, EventArgs eventArgs) {
            var settingsPropertyDescriptor = sender as SettingsPropertyDescriptor;
            if (settingsPropertyDescriptor == null) {
                return;
            }

            // Grouping the removal or re-add between BeginUpdate and EndUpdate treats it as one
            // update.
            BeginUpdate();

            if (!settingsPropertyDescriptor.IsBrowsable) {
                var item = FindProperty(settingsPropertyDescriptor.Name);
                if (item != null) {
                    _hiddedProperties[settingsPropertyDescriptor] = item.EditingStatus;
                }

                RemoveObjectProperties(descriptor => descriptor.Name == settingsPropertyDescriptor.Name);
            } else if (!GetProperties().Contains(settingsPropertyDescriptor)) {
                addHiddenProperty(settingsPropertyDescriptor);

                var item = FindProperty(settingsPropertyDescriptor.Name);
                if (item != null && _hiddedProperties.ContainsKey(settingsPropertyDescriptor)) {
                    item.EditingStatus = _hiddedProperties[settingsPropertyDescriptor];
                    item.ChangedValueEditingStatusUpdated();
                }
            }

            EndUpdate();
        }

        private void addHiddenProperty(SettingsPropertyDescriptor settingsProperty) {
            AddObjectProperty(settingsProperty);

            subscribeOnceToAttributeCollectionChanged(settingsProperty);
            subscribeToExpandableSettings(settingsProperty);
        }

        #endregion [Additional settings subscription]

        #region [ExpandableSettingsTypeDescriptor subscription]

        /// <summary>
        /// Changes inside nested settings are re-raised as changes of this descriptor.
        /// </summary>
        private void expandableSettingsTypeDescriptor_ObjectPropertyChanged(object sender, ObjectPropertyChangedEventArgs e) {
            OnObjectPropertyChanged(e);
        }

        #endregion [ExpandableSettingsTypeDescriptor subscription]
    }
}
