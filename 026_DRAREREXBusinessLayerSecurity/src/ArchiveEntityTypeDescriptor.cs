/*
 * Describes one archive's access level for a role in the property grid, showing it as text through
 * ToString and offering no child rows, since GetObjectPropertiesCollection returns an empty list.
 * The constructor passes false, the role, the read-only flag and the security manager to the base,
 * and stores the archive and permission before InitializePropertyDescriptors runs, so anything
 * that call reaches already sees them.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Security
{
    public sealed class ArchiveEntityTypeDescriptor : BaseEntityTypeDescriptor
    {
        readonly IArchive _archive;
        readonly IEntityPermission _entityPermission;

        public ArchiveEntityTypeDescriptor(IArchive archive, IRole role, IEntityPermission entityPermission, bool isReadOnly, ISecurityManager securityManager)
            : base(false, role, isReadOnly, securityManager)
        {
            _archive = archive;
            _entityPermission = entityPermission;
            InitializePropertyDescriptors();
        }

        public override string ToString()
        {
            return CurrentAccessValue.ToString();
        }

        public ArchiveAccess CurrentAccessValue
        {
            get
            {
                // A missing permission record is shown as NoAccess rather than failing.
                if (_entityPermission == null)
                {
                    return ArchiveAccess.NoAccess;
                }
                // The stored AccessValue is cast to ArchiveAccess, so the permission must hold a
                // value of that enum for the text to be meaningful.
                return (ArchiveAccess)_entityPermission.Access.AccessValue;
            }
        }

        protected override IList<PropertyDescriptor> GetObjectPropertiesCollection()
        {
            return new List<PropertyDescriptor>();
        }
    }
}
