/*
 * Wizard state for the page where the user picks activation, deactivation or advanced mode. The
 * constructor sets the page description from the product type and upgrade flag and tells the page
 * whether a key exists. On Next it records a system type code in a static property and returns the
 * state for the chosen mode.
 */
using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.Application.LicenseTool.Factory;
using DRAREREX.Application.LicenseTool.Pages;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.Wizard.Contracts;
using System.Threading.Tasks;


namespace DRAREREX.Application.LicenseTool.States
{
  internal class ChooseLicenseUtilityModeState : AbstractState<ChooseLicenseUtilityModePage>
  {
    private readonly ILicenseBusinessLayerProvider _businessLayerFacade;

    /// <summary>
    /// Static, so the value is shared across the process and survives across instances of this
    /// state.
    /// </summary>
    public static int SystemType { get; set; }

    public ChooseLicenseUtilityModeState(ChooseLicenseUtilityModePage page, IState previousState,
                                         ILicenseBusinessLayerProvider businessLayerFacade,
                                         StatesFactory statesFactory)
      : base(page, previousState, statesFactory)
    {
      // Checked through Guard before the provider is used in the calls below.
      _businessLayerFacade = Guard.ArgumentNotNull(businessLayerFacade, "businessLayerFacade");

      setDescription();
      TypedPage.SetProductType(_businessLayerFacade.IsNoKey, _businessLayerFacade.ProductType);
      SetNextStateAvailability(true);
    }

    public override ValueTask<IState> GetNextStateAsync()
    {
      WorkingMode currentWorkingMode = TypedPage.GetWorkingMode();
      // Recorded before the switch, so it is set even for modes that end in the default branch.
      setSystemType(currentWorkingMode);
      IState nextState;      
      switch (currentWorkingMode)
      {
        case WorkingMode.ActivationMode:
          nextState = StatesFactory.GetActivationModeState(this, _businessLayerFacade);
          break;
        case WorkingMode.DeactivationMode:
          nextState = StatesFactory.GetDeleteLicenseKeyState(this);
          break;
        case WorkingMode.AdvancedMode:
          nextState = StatesFactory.GetAdvancedModeState(this, _businessLayerFacade);
          break;
        default:
          // Unhandled modes are reported through Guard, and the wizard stays on this page if that
          // call returns.
          Guard.LogAndFailValueNotSupported(currentWorkingMode, "ChooseLicenseUtilityModeState.GetNextState():TypedPage.GetWorkingMode()");
          nextState = this;
          break;
      }
      // A null state from the factory is replaced by this state.
      return new ValueTask<IState>(nextState ?? this);
    }

    void setSystemType(WorkingMode workingMode)
    {
      // Start and start-upgrade activation set 12; activation, advanced and serial-number entry
      // set 10; other modes, such as deactivation, leave the previous value untouched.
      switch (workingMode)
      {
        case WorkingMode.StartActivationMode:
        case WorkingMode.StartUpgradeActivationMode:
          SystemType = 12;
          break;
        case WorkingMode.ActivationMode:
        case WorkingMode.AdvancedMode:
        case WorkingMode.SerialNumberEnterMode:
          SystemType = 10;
          break;
      }
    }

    private void setDescription()
    {
      // Returns one product name and hands back the other through the out parameter; both feed the
      // description formats.
      string productNameWithFreeLicense = ProductTypeExtensions.ProductNameWithFreeLicense(out var productNameWithLicense);
      // For an upgrade, only the two listed product types get a description; for any other type
      // Description keeps its earlier value.
      if (_businessLayerFacade.IsSystemUpgrade)
      {
        switch (_businessLayerFacade.ProductType)
        {
          case ProductType.IntellectXE:
            Description = StringResources.LicenseTool_ChooseLicenseUtilityMode_DescriptionSmartUpgradeFormat(productNameWithFreeLicense);
            break;
          case ProductType.IntellectXS:
            Description = StringResources.LicenseTool_ChooseLicenseUtilityMode_DescriptionStartUpgradeFormat(productNameWithFreeLicense);
            break;
        }
      }
      else
      {
        Description = StringResources.LicenseTool_ChooseLicenseUtilityMode_DescriptionFormat(
          productNameWithFreeLicense,
          productNameWithLicense);
      }
    }
  }
}
