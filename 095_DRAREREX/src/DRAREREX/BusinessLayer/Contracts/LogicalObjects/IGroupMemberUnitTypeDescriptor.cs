using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

#nullable disable

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects;

/// <summary>
/// Describes the settings which configure how description objects are organized.
/// </summary>
public interface IGroupMemberUnitTypeDescriptor : IUnitTypeDescriptor, IBaseObjectDescriptor
{
  /// <summary>
  /// Group membership of the unit.
  /// </summary>
  IGroupMembership GroupMembership { get;}
}
