/*
 * Shows a single value as the only property of a grid, named by valueName and described by a
 * DescriptionAttribute. The property is built in the constructor through
 * InitializePropertyDescriptors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization {
    /// <summary>
    /// Дескриптор объекта, свойства которого описаны в одном единственном объекте любого типа. 
    /// </summary>
    public class SingleValuePropertyDescriptor : BaseObjectDescriptor {
        private readonly object _obj;
        private readonly string _valueName;
        private readonly string _description;

        public SingleValuePropertyDescriptor(string valueName, object obj, string description)
            : base(false, obj) {
            // The value must not be null; the name and description are not checked.
            _obj = obj.ArgumentNotNull("obj");
            _valueName = valueName;
            _description = description;
            InitializePropertyDescriptors();
        }

        protected override IList<PropertyDescriptor> GetObjectPropertiesCollection() {
            // Creates a new ValuePropertyDescriptor on every call over the same stored value.
            return new List<PropertyDescriptor> { new ValuePropertyDescriptor(_valueName, _obj, new Attribute[] { new DescriptionAttribute(_description) }) };
        }
    }
}
