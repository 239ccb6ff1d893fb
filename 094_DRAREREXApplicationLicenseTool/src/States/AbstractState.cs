using System;
using System.Threading.Tasks;
using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.Application.LicenseTool.Factory;
using DRAREREX.Application.LicenseTool.Services;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Utility.Wizard.Contracts;
using DRAREREX.Framework.UI.WinFormControls.LicenseTool;
using DRAREREX.Framework.UI.WinFormControls.Wizard;
using IState = DRAREREX.Framework.UI.WinFormControls.Wizard.Contracts.IState;

namespace DRAREREX.Application.LicenseTool.States
{
    /// <summary>
    /// Licence wizard state base: one page, the state before it, and the factory that builds the
    /// states after it.
    /// </summary>
    internal abstract class AbstractState<T> : IState
        where T : BasePage
    {
        private IState _previousState;
        private readonly T _page;

        protected ILogger Log { get { return DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this); } }

        protected StatesFactory StatesFactory { get; }

        protected ILicenseBusinessLayerProvider BusinessLayerProvider { get; set; }

        protected AbstractState(T page, IState previousState, StatesFactory statesFactory)
        {
            _page = Guard.ArgumentNotNull(page, nameof(page));
            StatesFactory = Guard.ArgumentNotNull(statesFactory, nameof(statesFactory));
            PreviousState = previousState;
            SetCancelAvailability(true);
        }

        protected AbstractState(T page, IState previousState, StatesFactory statesFactory, ILicenseBusinessLayerProvider businessLayerProvider)
            : this(page, previousState, statesFactory)
        {
            BusinessLayerProvider = Guard.ArgumentNotNull(businessLayerProvider, nameof(businessLayerProvider));
        }

        IPage IState.Page
        {
            get { return _page; }
        }

        public string Description { get; protected set; }

        public IState PreviousState
        {
            get { return _previousState; }
            set
            {
                if (ReferenceEquals(_previousState, value))
                {
                    return;
                }

                _previousState = value;
                SetPreviousStateAvailability(_previousState != null);
            }
        }

        public T TypedPage
        {
            get { return _page; }
        }

        public virtual ValueTask<IState> GetNextStateAsync()
        {
            return new ValueTask<IState>((IState)null);
        }

        public virtual void ProcessFinalPageClosing()
        {
        }

        protected void SetFinishState(bool isFinishPage)
        {
            _page.IsFinishPage = isFinishPage;
            SetNextStateAvailability(!isFinishPage);
            SetCancelAvailability(!isFinishPage);
        }

        protected void SetNextStateAvailability(bool isAvailable)
        {
            _page.IsNextPageAvailable = isAvailable;
        }

        protected void SetPreviousStateAvailability(bool isAvailable)
        {
            _page.IsPreviousPageAvailable = isAvailable;
        }

        protected void SetCancelAvailability(bool isAvailable)
        {
            _page.IsCancelAvailable = isAvailable;
        }

        /// <summary>
        /// Reads the activation key from the file and distributes it over the domain; the result
        /// page shows the outcome.
        /// </summary>
        protected IState LoadActivationKey(string path, ILicenseBusinessLayerProvider businessLayerProvider)
        {
            return ActivationHelper.DistributeActivationKey(this, businessLayerProvider.GetActivationKeyDataFromFile(path), businessLayerProvider, StatesFactory);
        }

        /// <summary>
        /// Runs the function with the progress window shown in place of the page; a failure is
        /// logged and gives default(T1).
        /// </summary>
        protected async Task<T1> DoAsync<T1>(Func<T1> func, string title)
        {
            _page.Visible = false;

            T1 result;

            try
            {
                using var progressWindow = new ProgressWindow<T1>(StatesFactory.SetProgressWindowAppearance);
                result = await progressWindow.DoAsyncWorkAsync(func, title);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "DoAsync - An error occurred in attempt to execute async function.");
                result = default;
            }
            finally
            {
                _page.Visible = true;
            }

            return result;
        }

        public void Dispose()
        {
            _page.Dispose();
            _previousState?.Dispose();
        }
    }
}
