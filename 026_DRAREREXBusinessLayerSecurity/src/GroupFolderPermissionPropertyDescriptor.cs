/*
 * Exposes one permission of a group folder entry as a property-grid property. Reads and writes go
 * through the accessor against the Permissions of the access object given at construction, and
 * each write raises ValueChanged. The converter is built on first use and gets a callback that
 * finds the value inherited from the parent access, with a fallback to the optional delegate.
 */
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.BusinessLayer.Security.Converters;
using DRAREREX.BusinessLayer.Security.Permissions;
using DRAREREX.Framework.UI.Utility;
using System;
using System.ComponentModel;

namespace DRAREREX.BusinessLayer.Security
{
    internal sealed class GroupFolderPermissionPropertyDescriptor : PropertyDescriptor
    {
        private readonly IEntityPermission _entityPermission;
        private readonly GroupFolderEntityAccess _access;
        private readonly IGroupFolderPermissionAccessor _permissionAccessor;
        /// <summary>
        /// Optional fallback for the inherited value, used when the entity permission supplies none
        /// or only zero.
        /// </summary>
        private readonly Func<object> _inheritedValue;

        private TypeConverter _converter;

        public GroupFolderPermissionPropertyDescriptor(IEntityPermission entityPermission,
                                                       GroupFolderEntityAccess access,
                                                       PropertyName name,
                                                       string displayNameResource,
                                                       string categoryResource,
                                                       IGroupFolderPermissionAccessor permissionAccessor,
                                                       bool isReadOnly,
                                                       Func<object> inheritedValue = null)
            : base(name, new Attribute[] { new DisplayNameAttribute(displayNameResource),
                                           new CategoryAttribute(categoryResource) })
        {
            _entityPermission = entityPermission;
            _access = access;
            _permissionAccessor = permissionAccessor;

            IsReadOnly = isReadOnly;

            _inheritedValue = inheritedValue;
        }

        public override Type ComponentType => typeof(FolderEntityTypeDescriptor);

        /// <summary>
        /// Created once and then cached. PropertyType comes from the accessor, so the converter
        /// handles that permission's type.
        /// </summary>
        public override TypeConverter Converter => _converter ?? (_converter = new InheritedEntityPermissionConverter(PropertyType,
            () =>
            {
                var inherited = (_entityPermission?.InheritedAccess as GroupFolderEntityAccess);

                if (inherited != null)
                {
                    var inheritedValue = _permissionAccessor.Read(inherited.Permissions);

                    // Zero counts as not set. If the parent value converts to 0, the delegate
                    // decides, and with no delegate the result is null.
                    if (inheritedValue != null && Convert.ToInt32(inheritedValue) != 0)
                    {
                        return inheritedValue;
                    }
                }

                return _inheritedValue?.Invoke();
            }));

        public override bool IsReadOnly { get; }

        public override Type PropertyType => _permissionAccessor.PermissionType;

        /// <summary>
        /// The component argument is ignored, and the value comes from the access object captured
        /// in the constructor.
        /// </summary>
        public override object GetValue(object component) => _permissionAccessor.Read(_access.Permissions);

        public override void SetValue(object component, object value)
        {
            _permissionAccessor.Write(_access.Permissions, value);

            // Raised only after the write, so listeners read the new value.
            OnValueChanged(component, EventArgs.Empty);
        }

        /// <summary>
        /// Reset is turned off, and ShouldSerializeValue never marks the value for serialization.
        /// </summary>
        public override bool CanResetValue(object component) => false;

        public override void ResetValue(object component) { }

        public override bool ShouldSerializeValue(object component) => false;
    }
}
