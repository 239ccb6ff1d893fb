/*
 * Adds a PropertyOrderAttribute to each settings property whose name the IStringOrderer ranks, and
 * PropertySorter is registered as the type's converter. Example: GetOrder returning 2 adds
 * PropertyOrderAttribute(2), while -1 adds nothing and leaves that property unordered.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility.PropertyGridOrderAttribute;
using Drarerex.Ngp.BusinessLayer.Configuration;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization {
    /// <summary>
    /// The grid asks this converter for the properties, and it can arrange them using the order
    /// attributes added here.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof (PropertySorter))]
    public class SortedSettingsTypeDescriptor : SettingsTypeDescriptor {
        private readonly IStringOrderer _orderer;

        protected SortedSettingsTypeDescriptor(ISettings settingsObject, IStringOrderer orderer)
            : this(settingsObject, orderer, null) {
        }

        protected SortedSettingsTypeDescriptor(ISettings settingsObject, IStringOrderer orderer, AdditionalAttributesCreator attributesCreator)
            : base(settingsObject, attributesCreator) {
            _orderer = orderer.ArgumentNotNull("orderer");
        }

        /// <summary>
        /// Like the base factories, it adds properties only after construction has finished.
        /// </summary>
        public static SettingsTypeDescriptor Create(ISettings settingsObject, IStringOrderer orderer) {
            var descriptor = new SortedSettingsTypeDescriptor(settingsObject, orderer);
            descriptor.InitializePropertyDescriptors();
            return descriptor;
        }

        /// <summary>
        /// Adds to the list returned by the base, which is an empty list when there is no
        /// attributes creator.
        /// </summary>
        protected override IList<Attribute> AddAdditionalAttributesTo(ISettingsProperty property) {
            IList<Attribute> attributes = base.AddAdditionalAttributesTo(property);
            if (_orderer != null) {
                int order = _orderer.GetOrder(property.Name);
                if (order >= 0) {
                    attributes.Add(new Drarerex.Ngp.BusinessLayer.Configuration.PropertyOrderAttribute(order));
                }
            }

            return attributes;
        }
    }
}
