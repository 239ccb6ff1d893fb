/*
 * Exposes a role's telemetry priority as a single property-grid property named TelemetryPriority,
 * which reads and writes the role directly and ignores the component argument. Category,
 * description and display name are fixed strings, and LocalizableEnumTypeConverter handles the
 * enum's shown text. Reset and serialization are both turned off.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Security
{
    public class TelemetryPriorityPropertyDescriptor : PropertyDescriptor
    {
        private readonly IRole _role;
        private readonly AttributeCollection _attributes;
        private bool _isReadOnly;

        public TelemetryPriorityPropertyDescriptor(IRole role, bool isReadOnly) : base("TelemetryPriority", null)
        {
            _role = Guard.ArgumentNotNull(role, "role");
            _isReadOnly = isReadOnly;

            var attributes = new List<Attribute>
            {
                new CategoryAttribute("TelemetryPropertyDescriptor_Category"),
                new DescriptionAttribute("TelemetryPropertyDescriptor_Description"),
                new DisplayNameAttribute("TelemetryPropertyDescriptor_DisplayName"),
                new TypeConverterAttribute(typeof (LocalizableEnumTypeConverter))
            };

            _attributes = new AttributeCollection(attributes.ToArray());
        }

        /// <summary>
        /// Taken from the boxed current value, so it is the runtime enum type the role returns.
        /// </summary>
        public override Type PropertyType
        {
            get { return _role.TelemetryPriority.GetType(); }
        }

        /// <summary>
        /// There is no owning component type, because the value lives on the role captured at
        /// construction.
        /// </summary>
        public override Type ComponentType
        {
            get { return null; }
        }

        public override bool IsReadOnly
        {
            get { return _isReadOnly; }
        }

        public override AttributeCollection Attributes
        {
            get { return _attributes; }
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
            return _role.TelemetryPriority;
        }
        
        /// <summary>
        /// value must be a boxed ETelemetryPriority; a null value throws on unboxing.
        /// </summary>
        public override void SetValue(object component, object value)
        {
            _role.TelemetryPriority = (ETelemetryPriority) value;
        }
    }
}
