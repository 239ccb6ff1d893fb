/*
 * Drives the license wizard: holds the current state, shows that state's page in the view and
 * moves between states on the view's Next, Back and final-page-closing events. Transitions come
 * from each state's GetNextStateAsync or PreviousState. A broken connection reported by the
 * factory sends the wizard back to a new login state. Dispose disposes only the current state.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

using DRAREREX.Application.LicenseTool.Factory;
using DRAREREX.Application.LicenseTool.States;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.UI.WinFormControls.LicenseTool;
using DRAREREX.Framework.UI.WinFormControls.Wizard.Contracts;
using IWizardView = DRAREREX.Framework.UI.Utility.Wizard.Contracts.IWizardView;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Application.LicenseTool.Contracts;

using DRAREREX.Framework.UI.WinFormControls.Wizard;
using DRAREREX.Application.LicenseTool.Pages;

namespace DRAREREX.Application.LicenseTool
{
  internal class WizardController : IWizardController
  {
    /// <summary>
    /// Set only through the State property, so every change also updates the view's page.
    /// </summary>
    private IState _state;

    private readonly StatesFactory _statesFactory;
    /// <summary>
    /// Blocks a second Next click while an asynchronous transition is still running.
    /// </summary>
    private bool _isTransitionInProgress;

    public WizardController(IWizardView view, StatesFactory statesFactory)
    {
      _statesFactory = statesFactory;
      // The wizard always starts at the login state.
      var loginState = _statesFactory.GetLoginState();

      // View must be assigned before State, because setting State writes to View.Page.
      View = Guard.ArgumentNotNull(view, "view");
      State = Guard.ArgumentNotNull(loginState, "loginState");
      View.NextPageRequested += view_NextPageRequested;
      View.PreviousPageRequested += view_PreviousPageRequested;
      View.FinalPageClosing += view_FinalPageClosing;
      _statesFactory.ConnectionBroken += statesFactory_ConnectionBroken;
    }

    public IState State
    {
      get { return _state; }
      private set { setState(value); }
    }

    public IWizardView View { get; private set; }

    public void Dispose()
    {
      ((IDisposable)State).Dispose();
    }

    private void setState(IState state)
    {
      Guard.ArgumentNotNull(state, "state");

      _state = state;
      View.Page = _state.Page;
    }

    private async void view_NextPageRequested(object sender, EventArgs e)
    {
      // A click during a pending transition is ignored, not queued.
      if (_isTransitionInProgress)
      {
        return;
      }

      try
      {
        _isTransitionInProgress = true;
        // ConfigureAwait(true) resumes on the UI thread, where the view's page can be changed.
        IState newState = await State.GetNextStateAsync().ConfigureAwait(true);
        // A null result keeps the current state and page.
        if (newState != null)
        {
          State = newState;
        }
      }
      finally
      {
        // Cleared even when the transition throws, so Next keeps working afterward.
        _isTransitionInProgress = false;
      }
    }

    private void view_PreviousPageRequested(object sender, EventArgs e)
    {
      // Back relies on each state's PreviousState, and setState rejects null through Guard.
      State = State.PreviousState;
    }

    private void view_FinalPageClosing(object sender, EventArgs e)
    {
      State.ProcessFinalPageClosing();
    }

    private void statesFactory_ConnectionBroken(object sender, EventArgs e)
    {
      // A new login state replaces whatever state was current, then the error is shown with the
      // wizard view as owner.
      State = _statesFactory.GetLoginState();
      ExtendedMessageBox.ShowError(State.Page.Content.GetParentOfType<LicenseWizardView>(), StringResources.ReconnectionForm_TitleLabel);
    }
  }
}
