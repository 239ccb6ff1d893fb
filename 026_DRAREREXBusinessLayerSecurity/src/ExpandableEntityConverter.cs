/*
 * Converts permission values for property-grid display and editing, with behaviour switched by
 * whether an entity permission was supplied. With a permission, it accepts conversion from any
 * source type, offers an exclusive drop-down of every value of the permission's access enum, and
 * turns any value of another type into the text of the permission's stored AccessValue. Without
 * one, every member except property support falls back to LocalizableEnumTypeConverter. Property
 * support is always on, and child rows come from TypeDescriptor for the value itself, so the grid
 * can expand the entry.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.Framework.BaseUtils.Extensions;

namespace DRAREREX.BusinessLayer.Security
{
    public class ExpandableEntityConverter : LocalizableEnumTypeConverter
    {
        /// <summary>
        /// May be null, and null selects the base converter's behaviour in each override below.
        /// </summary>
        IEntityPermission _entityPermission;

        public ExpandableEntityConverter(IEntityPermission entityPermission, Type type)
            : base(type)
        {
            _entityPermission = entityPermission;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (_entityPermission != null)
            {
                // True for every sourceType, not only the types the base converter knows.
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            // With a permission present, value must not be null because GetType is called on it;
            // for example, a value of any type other than AccessType is replaced by AccessValue,
            // so the text shows the permission's stored access level.
            if (_entityPermission != null && value.GetType() != _entityPermission.Access.AccessType)
            {
                return base.ConvertTo(context, culture, _entityPermission.Access.AccessValue, destType);
            }
            return base.ConvertTo(context, culture, value, destType);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            if (_entityPermission != null)
            {
                return true;
            }
            return base.GetStandardValuesSupported(context);
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            if (_entityPermission != null)
            {
                return true;
            }
            return base.GetStandardValuesExclusive(context);
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if (_entityPermission != null)
            {
                // Enum.GetValues needs AccessType to be an enum type, so the permission's access
                // type must be one for this list to build.
                return new TypeConverter.StandardValuesCollection(Enum.GetValues(_entityPermission.Access.AccessType));
            }
            return base.GetStandardValues(context);
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // TypeDescriptor looks at the value's own type description, so an object that supplies
            // a custom description provides its own child rows here.
            return TypeDescriptor.GetProperties(value, attributes);
        }
    }
}
