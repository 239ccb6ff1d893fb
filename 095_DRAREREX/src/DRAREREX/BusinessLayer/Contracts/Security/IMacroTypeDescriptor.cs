/*
 * Descriptor for macro permissions: a default macro access level edited in the grid, plus
 * per-entity permissions that can be seeded, loaded and read back.
 */
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System.Collections.Generic;
using System.ComponentModel;

namespace DRAREREX.BusinessLayer.Contracts.Security
{
    public interface IMacroTypeDescriptor : IBaseObjectDescriptor
    {
        /// <summary>
        /// The grid lists MacroAccess choices through AccessValuePair while the property stores
        /// EMacrosAccess. The default is MacrosAccessUnspecified.
        /// </summary>
        [LocalizableDisplayName("PermissionConfigurationDialog_DefaultsMacroAccess")]
        [Category("PropertyCategory_Main")]
        [UpdateSourceTrigger(EUpdateSourceTrigger.PropertyChanged)]
        [TypeConverter(typeof(SerializableValuePairTypeConverter))]
        [ValueList(typeof(AccessValuePair), MemberName = nameof(AccessValuePair.Permissions), MemberType = typeof(MacroAccess))]
        [DefaultValue(EMacrosAccess.MacrosAccessUnspecified)]
        EMacrosAccess DefaultMacroAccess { get; set; }

        IReadOnlyCollection<IEntityPermission> GetEntityPermissions(bool onlyModified = false);

        void SetInitialPermissions(IEnumerable<Permissions.IEntityPermission> entityPermissions);

        void EnsureEntityPermissionsLoaded();
    }
}
