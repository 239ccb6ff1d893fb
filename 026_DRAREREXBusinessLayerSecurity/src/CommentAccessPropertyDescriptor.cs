/*
 * Shows a role's CommentAccess setting as a property-grid row named "CommentAccess", in the same
 * category as the alert-tab row, and passes reads and writes straight to the IRole supplied at
 * construction. The grid's component argument is ignored throughout. The attribute collection is
 * created once and shared by every request. Reset is not offered, and ShouldSerializeValue always
 * reports false.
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
    public class CommentAccessPropertyDescriptor : PropertyDescriptor
    {
        readonly IRole _role;
        readonly AttributeCollection _attributes;
        readonly bool _isReadOnly;

        public CommentAccessPropertyDescriptor(IRole role, bool isReadOnly)
            : base("CommentAccess", null)
        {
            // Guard checks the role first, because every accessor below uses it without testing
            // for null.
            _role = Guard.ArgumentNotNull(role, "role");
            _isReadOnly = isReadOnly;
            // Plain strings are used for category, description and display name;
            // LocalizableEnumTypeConverter is named for turning the enum value into grid text.
            List<Attribute> attributes = new List<Attribute>
            {
                new CategoryAttribute("FeatureAccessPropertyDescriptor_CategoryFunctionsPermissions"),
                new DescriptionAttribute("FeatureAccessPropertyDescriptor_DescriptionNameComment"),
                new DisplayNameAttribute("FeatureAccessPropertyDescriptor_DisplayNameComment"),
                new TypeConverterAttribute(typeof(LocalizableEnumTypeConverter))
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
                // The type comes from the role's current value, so a boxed enum value gives
                // CommentAccess, the same type that SetValue unboxes to.
                return _role.CommentAccess.GetType();
            }
        }

        public override object GetValue(object component)
        {
            return _role.CommentAccess;
        }

        public override void SetValue(object component, object value)
        {
            // Unboxing to CommentAccess throws InvalidCastException for any other type; the
            // read-only flag is not checked here and is exposed only through IsReadOnly.
            _role.CommentAccess = (CommentAccess)value;
        }
    }
}
