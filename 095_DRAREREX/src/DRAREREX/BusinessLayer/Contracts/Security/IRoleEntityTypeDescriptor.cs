/*
 * Descriptor for a role entity type that collects its permissions, optionally only the modified
 * ones.
 */
using System.Collections.Generic;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Contracts.Security
{
    public interface IRoleEntityTypeDescriptor : IBaseObjectDescriptor
    {
        IEnumerable<IPermission> CollectPermissions(bool onlyModified);
    }
}
