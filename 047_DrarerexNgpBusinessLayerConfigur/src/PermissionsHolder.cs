using System.Collections.Generic;
using System.Linq;
using garvito.ru.InfraServer._New;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    /// <summary>
    /// The access-control entries of one object: the entries of its application's list whose facility is the
    /// object's uid. Load takes them from the list read with the configuration; Dump gives them back for saving.
    /// </summary>
    public class PermissionsHolder
    {
        private readonly string _facility;
        private readonly List<SPermission> _permissions = new List<SPermission>();

        public PermissionsHolder(string facility)
        {
            _facility = facility;
        }

        public void Load(SPermission[] accessControlList)
        {
            _permissions.Clear();
            if (accessControlList != null)
                _permissions.AddRange(accessControlList.Where(permission => permission.facility == _facility));
        }

        public SPermission[] Dump()
        {
            return _permissions.ToArray();
        }
    }
}
