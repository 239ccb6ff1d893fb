/*
 * Drives a wizard: holds the current state, shows its page in the view, and moves to the next or
 * previous state when the view or the state asks. Only the current state's PreviousPageRequested
 * is subscribed; the State setter swaps that subscription.
 */
using System;
using DRAREREX.Framework.Utility;


namespace DRAREREX.Framework.UI.Utility.Wizard
{
    public class WizardController
    {
        private Contracts.IState _state;
        private readonly Contracts.IWizardView _view;

        public WizardController(Contracts.IWizardView view, Contracts.IState startState)
        {
            _view = view;
            // setState is called directly because the State setter unsubscribes from the old
            // state, and there is no old state yet.
            setState(startState);
            State.PreviousPageRequested += view_PreviousPageRequested;

            _view.NextPageRequested += view_NextPageRequested;
            _view.PreviousPageRequested += view_PreviousPageRequested;
            _view.FinalPageClosing += view_FinalPageClosing;
            _view.ProcessAborted += view_ProcessAborted;
        }

        private Contracts.IState State
        {
            get { return _state; }
            set
            {
                _state.PreviousPageRequested -= view_PreviousPageRequested;
                setState(value);
                _state.PreviousPageRequested += view_PreviousPageRequested;
            }
        }

        private void setState(Contracts.IState state)
        {
            // The view receives the new page before ProcessStateSetting runs on the state.
            _state = state;
            _view.Page = _state.Page;
            _state.ProcessStateSetting();
        }

        private void view_ProcessAborted(object sender, DataEventArgs<bool> e)
        {
            // Passes the view's bool flag on to the current state's AbortProcess.
            _state.AbortProcess(e.Data);
        }

        private void view_NextPageRequested(object sender, EventArgs e)
        {
            State = State.GetNextState();
        }

        private void view_PreviousPageRequested(object sender, EventArgs e)
        {
            State = State.GetPreviousState();
        }

        private void view_FinalPageClosing(object sender, EventArgs e)
        {
            State.ProcessFinalPageClosing();
        }
    }
}
