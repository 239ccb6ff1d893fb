/*
 * Defines two enums: the actions available on one page and the tool's working modes. Both take
 * default values from zero in declaration order, so reordering members changes their numeric
 * values.
 */
namespace DRAREREX.Application.LicenseTool.Contracts
{
    /// <summary>
    /// Все действия на странице Key status
    /// </summary>
    public enum TypeOfAction
    {
        LoadActivationKey,
        SerialNumberEnterMode,
        StartActivationMode,
        SmartUpgradeActivationMode,
        DeleteActivationKey,
        SaveActivationKey,
        RenameDomain,
        ExcludeFromDomain
    }

	public enum WorkingMode
	{
		ActivationMode,
		DeactivationMode,
		AdvancedMode,
		StartActivationMode,
		StartUpgradeActivationMode,
		SerialNumberEnterMode,
	}
}
