/*
 * Shows a role's UserRightsSetupAccess setting as a property-grid row named "UserRightsSetup",
 * placed in a settings category rather than the functions category used by the alert and comment
 * rows. Reads and writes go straight to the IRole passed to the constructor, and the component
 * argument from the grid is ignored. The attributes are built once and the same collection is
 * returned each time. No reset is offered and ShouldSerializeValue always returns false.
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
    public class UserRightsSetupAccessPropertyDescriptor : PropertyDescriptor
    {
        readonly IRole _role;
        readonly AttributeCollection _attributes;
        readonly bool _isReadOnly;

        public UserRightsSetupAccessPropertyDescriptor(IRole role, bool isReadOnly)
            : base("UserRightsSetup", null)
        {
            // The role is checked through Guard before it is stored, because every accessor below
            // dereferences it without another check.
            _role = Guard.ArgumentNotNull(role, "role");
            _isReadOnly = isReadOnly;
            // The category, description and display name are literal strings, and
            // LocalizableEnumTypeConverter is named for the enum value's text in the grid.
            List<Attribute> attributes = new List<Attribute>
            {
                new CategoryAttribute("FeatureAccessPropertyDescriptor_CategorySettingsPermissions"),
                new DescriptionAttribute("FeatureAccessPropertyDescriptor_DescriptionUserRightsSetup"),
                new DisplayNameAttribute("FeatureAccessPropertyDescriptor_DisplayNameUserRightsSetup"),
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
                // The type is taken from the value the role holds at call time; for a boxed enum
                // value this is the enum type, which matches the unboxing in SetValue.
                return _role.UserRightsSetupAccess.GetType();
            }
        }

        public override object GetValue(object component)
        {
            return _role.UserRightsSetupAccess;
        }

        public override void SetValue(object component, object value)
        {
            // Unboxing to UserRightsSetupAccess throws InvalidCastException for any other type,
            // and _isReadOnly is exposed only through IsReadOnly and is not checked here.
            _role.UserRightsSetupAccess = (UserRightsSetupAccess)value;
        }
    }
}
