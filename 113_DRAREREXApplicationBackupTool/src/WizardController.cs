using System;
using System.Threading.Tasks;
using DRAREREX.Application.BackupTool.Contracts;
using DRAREREX.Application.BackupTool.Factory;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility.Wizard.Contracts;
using IState = DRAREREX.Application.BackupTool.Contracts.IState;

namespace DRAREREX.Application.BackupTool
{
    /// <summary>
    /// Drives the wizard: holds the current state, shows its page, and moves between states on the
    /// view's events. It starts at the login state.
    /// </summary>
    internal class WizardController : IWizardController
    {
        private IState _state;
        private bool _isTransitionInProgress;

        public WizardController(IWizardView view, StatesFactory statesFactory)
        {
            View = Guard.ArgumentNotNull(view, "view");
            // View is set first, as setting the state puts its page on the view.
            State = Guard.ArgumentNotNull(statesFactory, "statesFactory").GetLoginState();
            View.NextPageRequested += view_NextPageRequested;
            View.PreviousPageRequested += view_PreviousPageRequested;
            View.FinalPageClosing += view_FinalPageClosing;
        }

        public IState State
        {
            get { return _state; }
            private set
            {
                _state = Guard.ArgumentNotNull(value, "state");
                View.Page = _state.Page;
            }
        }

        public IWizardView View { get; }

        public void Dispose()
        {
            State.Dispose();
        }

        private async void view_NextPageRequested(object sender, EventArgs e)
        {
            // Repeated Next clicks are dropped while a transition runs.
            if (_isTransitionInProgress)
            {
                return;
            }

            try
            {
                _isTransitionInProgress = true;
                IState newState = await State.GetNextStateAsync().ConfigureAwait(true);
                // A null result means stay on the current page.
                if (newState != null)
                {
                    State = newState;
                }
            }
            finally
            {
                _isTransitionInProgress = false;
            }
        }

        private void view_PreviousPageRequested(object sender, EventArgs e)
        {
            State = State.PreviousState;
        }

        private void view_FinalPageClosing(object sender, EventArgs e)
        {
            State.ProcessFinalPageClosing();
        }
    }
}
