/*
 * Final wizard page showing an operation's outcome: the caller sets the header and status text,
 * and Next returns to the license utility mode choice.
 */
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Model;
using DRAREREX.Application.BackupTool.Contracts;
using DRAREREX.Application.BackupTool.Pages;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.BackupTool.States
{
    using Factory;

    internal class OperationResultState : AbstractState<OperationResultPage>
    {
        #region Constructors

        public OperationResultState(OperationResultPage page, StatesFactory statesFactory, IBackupBusinessLayerProvider businessLayerProvider,
          IState previousState = null, bool showContinueButton = true)
          : base(page, previousState, statesFactory, businessLayerProvider)
        {
            Description = StringResources.LicenseTool_OperationResult_Description;
            // Marks this as a finish state and lets the caller decide whether the continue button
            // is shown.
            SetFinishState(true);
            page.ShowContinueButton = showContinueButton;
        }

        #endregion

        #region Methods

        public override ValueTask<IState> GetNextStateAsync()
        {
            // The next state is always the license utility mode choice, built with no previous
            // state.
            return new ValueTask<IState>(StatesFactory.GetChooseLicenseUtilityModeState(null));
        }

        public void SetStatus(string status, string header)
        {
            TypedPage.Header = header;
            TypedPage.SetStatus(status);
        }

        #endregion
    }
}
