/*
 * Wizard state that deletes the activation key after the user confirms, reusing the key saving
 * page and the save and open-folder handlers it inherits. Moving forward runs the confirmation and
 * deletion through DoAsync with a removing message. Declining or a failed delete keeps the wizard
 * on this page, while a successful delete leads to the operation result state with a success
 * status.
 */
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.Wizard.Contracts;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.Application.LicenseTool.Factory;

namespace DRAREREX.Application.LicenseTool.States
{
	internal class LicenseKeyDeleteState : LicenseKeySavingState
	{
		public LicenseKeyDeleteState(Pages.LicenseKeySavingPage page, IState previousState,
			Contracts.ILicenseBusinessLayerProvider businessLayerFacade, StatesFactory statesFactory)
			: base(page, previousState, businessLayerFacade, statesFactory)
		{
			// The base constructor runs first and sets the finish state to true, so this call
			// makes the delete state not a finish state.
			SetFinishState(false);
		}

		public override async ValueTask<IState> GetNextStateAsync()
		{
			IState nextState = await DoAsync<IState>(deleteActivationKey,
				StringResources.LicenseTool_AsyncOperations_LicenseKeyRemoving);
			// A null result from DoAsync is treated the same as staying on this page.
			return nextState == null || nextState == this ? this : nextState;
		}

		private IState deleteActivationKey()
		{
			DialogResult dialogResult = DialogResult.No;
			// The dialog is marshalled to the UI thread because this method runs inside DoAsync,
			// and dialogResult is captured so it can be checked after the call.
			TypedPage.SyncMarshalToUIThreadIfRequired(delegate
			{
				// Ask for delete key
				dialogResult = ExtendedMessageBox.Show(TypedPage,
					StringResources.LicenseTool_AdvancedModeDeleteLicenseKeyQuestionCaption,
					StringResources.LicenseTool_AdvancedModeDeleteLicenseKeyQuestion,
					MessageBoxIcon.None, MessageBoxButtons.YesNo);
			});

			if (dialogResult == DialogResult.No)
			{
				return this; // Stay on the current page
			}

			// Delete activation key
			if (BusinessLayerFacade.DeleteActivationKey())
			{
				var nextState = StatesFactory.GetOperationResultState();
				nextState.SetStatus(StringResources.LicenseTool_DeleteActivationKeyStatusOk,
					StringResources.LicenseTool_DeleteActivationKeyResultHeader);
				return nextState;
			}
			return this; // Stay on the current page
		}
	}
}
