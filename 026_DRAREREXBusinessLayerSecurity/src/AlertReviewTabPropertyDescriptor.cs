/*
 * Shows a role's AlertAccess setting as one property-grid row named "AlertAccess" and reads and
 * writes it straight on the IRole given at construction. Every accessor ignores the component
 * argument from the grid, so the captured role is the only state involved. The attribute
 * collection is built once and the same instance is returned on each request. CanResetValue and
 * ShouldSerializeValue both return false and ResetValue does nothing, so the row offers no reset
 * to a default.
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
    public class AlertReviewTabPropertyDescriptor : PropertyDescriptor
    {
        readonly IRole _role;
        readonly AttributeCollection _attributes;
        readonly bool _isReadOnly;

        public AlertReviewTabPropertyDescriptor(IRole role, bool isReadOnly)
            : base("AlertAccess", null)
        {
            // The role is passed through Guard before it is stored, because PropertyType, GetValue
            // and SetValue all dereference it later without checking.
            _role = Guard.ArgumentNotNull(role, "role");
            _isReadOnly = isReadOnly;
            // Category, description and display name are given as literal strings;
            // LocalizableEnumTypeConverter handles how the enum value is turned into text in the
            // grid.
            List<Attribute> attributes = new List<Attribute>
            {
                new CategoryAttribute("FeatureAccessPropertyDescriptor_CategoryFunctionsPermissions"),
                new DescriptionAttribute("FeatureAccessPropertyDescriptor_DescriptionPendingAlertsTab"),
                new DisplayNameAttribute("FeatureAccessPropertyDescriptor_DisplayNamePendingAlertsTab"),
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
                // The type is read from the current value on each call, so it follows whatever the
                // role holds; for a boxed enum value GetType gives the enum type itself.
                return _role.AlertAccess.GetType();
            }
        }

        public override object GetValue(object component)
        {
            return _role.AlertAccess;
        }

        public override void SetValue(object component, object value)
        {
            // The value is unboxed to AlertAccess, so a value of any other type throws
            // InvalidCastException; _isReadOnly is not consulted here and only reaches callers
            // through IsReadOnly.
            _role.AlertAccess = (AlertAccess)value;
        }
    }
}
