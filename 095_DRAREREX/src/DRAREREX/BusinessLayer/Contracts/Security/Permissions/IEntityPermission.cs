/*
 * Permission on one secured entity, holding both its own access and the access it inherits, with
 * equality and copying.
 */
using System;

namespace DRAREREX.BusinessLayer.Contracts.Security.Permissions
{
  public interface IEntityPermission : IPermission, IEquatable<IPermission>, IEquatable<IEntityPermission>
  {
    ISecuredEntity Entity { get; }

    string EntityName { get; }

    IEntityAccess Access { get; set; }

    IEntityAccess InheritedAccess { get; }

    IEntityPermission Clone();
  }
}
