/*
 * Immutable value that names one reset operation by id and display text, with a flag for the
 * default choice; a default-constructed instance has null strings and IsDefault set to false.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.LocalizableResources;


#nullable enable

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
  public struct ResetConfigurationOperation
  {
    public ResetConfigurationOperation(string operationId, string displayName, bool isDefault = false)
    {
      OperationId = operationId;
      DisplayName = displayName;
      IsDefault = isDefault;
    }

    public string OperationId { get; }
    public string DisplayName { get; }
    public bool IsDefault { get; }
  }
}
