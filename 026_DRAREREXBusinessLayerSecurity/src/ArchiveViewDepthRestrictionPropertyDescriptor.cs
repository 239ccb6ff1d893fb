/*
 * Shows a role's ArchiveViewDepthRestriction as a nullable unsigned property-grid row named
 * "ArchiveViewRestriction", reading and writing directly on the IRole given at construction. The
 * display name and description come from StringResources. No CategoryAttribute or
 * TypeConverterAttribute is supplied, so the grid uses its default category and the default
 * conversion for uint?. As with the other role descriptors here, reset and serialization are
 * turned off and the component argument is ignored.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.BusinessLayer.Security
{
    public class ArchiveViewDepthRestrictionPropertyDescriptor : PropertyDescriptor
    {
        readonly IRole _role;
        readonly AttributeCollection _attributes;
        readonly bool _isReadOnly;

        public ArchiveViewDepthRestrictionPropertyDescriptor(IRole role, bool isReadOnly)
            : base("ArchiveViewRestriction", null)
        {
            // The role is checked through Guard before it is stored, since GetValue and SetValue
            // use it without any further null test.
            _role = Guard.ArgumentNotNull(role, "role");
            _isReadOnly = isReadOnly;
            List<Attribute> attributes = new List<Attribute>
            {
                new DisplayNameAttribute(StringResources.ArchiveViewRestrictionPropertyDescriptor_DisplayName),
                new DescriptionAttribute(StringResources.ArchiveViewRestrictionPropertyDescriptor_Descriprion)
            };

            _attributes = new AttributeCollection(attributes.ToArray());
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

        public override AttributeCollection Attributes
        {
            get
            {
                return _attributes;
            }
        }

        public override Type ComponentType
        {
            get
            {
                return null;
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return _isReadOnly;
            }
        }

        public override Type PropertyType
        {
            get
            {
                // The type is fixed as uint? instead of being read from the value, because the
                // value may be null and calling GetType on a null value would throw.
                return typeof(uint?);
            }
        }

        public override object GetValue(object component)
        {
            // Null is a valid result here and is passed to the grid as it is.
            return _role.ArchiveViewDepthRestriction;
        }

        public override void SetValue(object component, object value)
        {
            // Unboxing accepts null or a boxed uint; a boxed int or any other type throws
            // InvalidCastException.
            _role.ArchiveViewDepthRestriction = (uint?)value;
        }
    }
}
