/*
 * Permission whose access is a FeatureAccess flag set, comparable with other permissions.
 */
using System;

namespace DRAREREX.BusinessLayer.Contracts.Security.Permissions
{
  public interface IFeaturePermission : IPermission, IEquatable<IPermission>, IEquatable<IFeaturePermission>
  {
    FeatureAccess Access { get; set; }

  }
}
