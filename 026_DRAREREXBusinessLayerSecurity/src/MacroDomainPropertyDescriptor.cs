/*
 * Property-grid row whose value is a whole MacroDomainTypeDescriptor rather than a single setting;
 * MacroAccessTypeConverter is named for its display and editing. GetValue returns the descriptor
 * object, and Descriptor exposes it so that MacroBaseTypeDescriptor can forward its events.
 * SetValue takes a MacroDomainAccess choice, stores it on the child and pushes it to each
 * MacroModePropertyDescriptor row inside it, so a single choice sets every macro group at once.
 */
using System;
using System.ComponentModel;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Security
{
    public sealed class MacroDomainPropertyDescriptor : PropertyDescriptor, IMacroPropertyDescriptor
    {
        readonly bool _isReadOnly;
        readonly MacroDomainTypeDescriptor _typeDescriptor;

        public MacroDomainPropertyDescriptor(string displayName, MacroDomainTypeDescriptor typeDescriptor, bool isReadOnly)
            : base(Guid.NewGuid().ToString(), null)
        {
            _typeDescriptor = typeDescriptor;
            _isReadOnly = isReadOnly;
            // Attributes are set through AttributeArray instead of overriding Attributes as the
            // role descriptors do.
            AttributeArray = new Attribute[]
                {
                    new DisplayNameAttribute(displayName),
                    new TypeConverterAttribute(typeof(MacroAccessTypeConverter))
                };
        }

        public IBaseObjectDescriptor Descriptor
        {
            get { return _typeDescriptor; }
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
                return _typeDescriptor.GetType();
            }
        }

        public override object GetValue(object component)
        {
            return _typeDescriptor;
        }

        public override void SetValue(object component, object value)
        {
            // Unboxing requires value to be a MacroDomainAccess; any other type throws
            // InvalidCastException.
            MacroDomainAccess macroDomainAccess = (MacroDomainAccess)value;

            // NoAccess leaves the child descriptor and all of its groups unchanged.
            if (macroDomainAccess == MacroDomainAccess.NoAccess)
            {
                return;
            }

            _typeDescriptor.Value = macroDomainAccess;

            foreach (object macroModePropertyWrapper in _typeDescriptor.GetProperties())
            {
                // Each element is cast to PropertyDescriptorWrapper, so the child's rows must all
                // be wrapped this way.
                MacroModePropertyDescriptor macroModePropertyDescriptor = ((PropertyDescriptorWrapper)macroModePropertyWrapper).WrappedProperty as MacroModePropertyDescriptor;
                if (macroModePropertyDescriptor == null)
                {
                    // The first row that is not a MacroModePropertyDescriptor ends the whole
                    // method, so any rows after it are not updated.
                    return;
                }
                // The original boxed value is passed on, and the component argument is null.
                macroModePropertyDescriptor.SetValue(null, value);
            }
        }
    }
}
