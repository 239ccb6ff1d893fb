/*
 * Wizard state that loads an activation key from the path entered on the load page. Going forward
 * runs the load through DoAsync with a loading message. An empty path or a null or self result
 * keeps the wizard here; otherwise the state returned by the inherited LoadActivationKey helper
 * comes next.
 */
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.Wizard.Contracts;
using System.Threading.Tasks;
using DRAREREX.Application.LicenseTool.Factory;

namespace DRAREREX.Application.LicenseTool.States
{
	internal class LicenseKeyLoadState : AbstractState<Pages.LicenseKeyLoadPage>
	{
		private readonly Contracts.ILicenseBusinessLayerProvider _businessLayerFacade;
		public LicenseKeyLoadState(Pages.LicenseKeyLoadPage page, IState previousState,
			Contracts.ILicenseBusinessLayerProvider businessLayerFacade,
			StatesFactory statesFactory)
			: base(page, previousState, statesFactory)
		{
			_businessLayerFacade = businessLayerFacade;
		}

		public override async ValueTask<IState> GetNextStateAsync()
		{
			IState nextState = await DoAsync<IState>(loadActivationKey,
				StringResources.LicenseTool_AsyncOperations_LicenseKeyLoading);
			return nextState == null || nextState == this ? this : nextState;
		}

		private IState loadActivationKey()
		{
			// Get load activation key
			string path = TypedPage.LicensePath;
			// Null and empty both count as no path, so no load is attempted.
			if (string.IsNullOrEmpty(path))
			{
				return this; // Stay on the current page
			}
			return LoadActivationKey(path, _businessLayerFacade);
		}
	}
}
