/*
 * Wizard state behind the key saving page. It keeps the business layer for derived states, saves
 * the current activation key when the page raises SavePath, and opens the key's folder when the
 * page raises GoToFolder. It is marked as a finish state, and moving forward returns the
 * choose-mode state without doing any work.
 */
using DRAREREX.Framework.UI.WinFormControls.Wizard.Contracts;
using DRAREREX.Framework.Utility;
using System.Threading.Tasks;
using DRAREREX.Application.LicenseTool.Factory;

namespace DRAREREX.Application.LicenseTool.States
{
	internal class LicenseKeySavingState : AbstractState<Pages.LicenseKeySavingPage>
	{
		protected readonly Contracts.ILicenseBusinessLayerProvider BusinessLayerFacade;
		private readonly Pages.LicenseKeySavingPage _page;

		public LicenseKeySavingState(Pages.LicenseKeySavingPage page, IState previousState,
			Contracts.ILicenseBusinessLayerProvider businessLayerFacade, StatesFactory statesFactory)
			: base(page, previousState, statesFactory)
		{
			BusinessLayerFacade = businessLayerFacade;
			_page = page;
			_page.SavePath += OnSavePath;
			_page.GoToFolder += page_GoToFolder;
			SetFinishState(true);
		}

		public override ValueTask<IState> GetNextStateAsync()
		{
			return new ValueTask<IState>(StatesFactory.GetChooseLicenseUtilityModeState(null));
		}

		protected virtual void OnSavePath(object sender, DataEventArgs<string> e)
		{
			// Writes the key currently held by the business layer to the path carried in the event
			// data.
			BusinessLayerFacade.SaveActivationKey(BusinessLayerFacade.GetActivationKey(), e.Data);
		}

		private void page_GoToFolder(object sender, System.EventArgs e)
		{
			// Nothing is shown when the page has no key path yet.
			if (!string.IsNullOrEmpty(_page.KeyPath))
			{
				Framework.Utility.Portability.PortabilityUtils.FileManager.ShowInDirectory(_page.KeyPath);
			}
		}
	}
}
