/*
 * Layout rights as two bits; FullAccess is View | Edit, which is 3.
 */
using System;

namespace DRAREREX.BusinessLayer.Contracts.Security.Permissions
{
  [Serializable]
  [Flags]
  public enum LayoutAccess
  {
    NoAccess = 0,
    View = 1,
    Edit = 2,
    FullAccess = View | Edit
  }
}
