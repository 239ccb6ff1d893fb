/*
 * Holds an access value of an enum type known only at run time, with subset test, equality and
 * copy.
 */
using System;

namespace DRAREREX.BusinessLayer.Contracts.Security.Permissions
{
  public interface IEntityAccess : IEquatable<IEntityAccess>
  {
    bool IsSubsetOf(IEntityAccess target);
    Type AccessType { get; }
    object AccessValue { get; set; }
    IEntityAccess Clone();
  }
}
