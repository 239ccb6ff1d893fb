using DRAREREX.Application.BackupTool.Contracts;
using DRAREREX.Application.BackupTool.Factory;
using DRAREREX.Application.Common;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility.Wizard.Contracts;
using DRAREREX.Framework.UI.WinFormControls.BackupTool.Pages;
using DRAREREX.Framework.UI.WinFormControls.Wizard;
using IState = DRAREREX.Application.BackupTool.Contracts.IState;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DRAREREX.Application.BackupTool.States
{
    /// <summary>
    /// Backup/restore state base.
    /// </summary>
    /// <typeparam name="T">Backup/restore page type.</typeparam>
    internal abstract class AbstractState<T>
        : ShellExecutor, IState
        where T : BasePage
    {
        /// <summary>
        /// Navigation back depends on this field; the PreviousState setter keeps the page's
        /// Previous button in step with it.
        /// </summary>
        private IState _previousState;

        private readonly T _page;

        /// <summary>
        /// States factory.
        /// </summary>
        protected StatesFactory StatesFactory { get; }
        /// <summary>
        /// Backup business layer provider.
        /// </summary>
        protected IBackupBusinessLayerProvider BusinessLayerProvider { get; set; }

        /// <summary>
        /// Creates a instance of <see cref="AbstractState{T}"/>.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="previousState">The previous state.</param>
        /// <param name="statesFactory">The states factory.</param>
        protected AbstractState(T page, IState previousState, StatesFactory statesFactory)
        {
            // Both page and factory are required, so TypedPage, the page-availability setters and
            // DoAsync can use them without null checks.
            _page = Guard.ArgumentNotNull(page, nameof(page));
            StatesFactory = Guard.ArgumentNotNull(statesFactory, nameof(statesFactory));

            // Assigned through the property rather than the field so the Previous button is
            // enabled only when a previous state exists.
            PreviousState = previousState;
            // Cancel starts enabled; SetFinishState(true) later turns it off together with Next.
            SetCancelAvailability(true);
        }
        /// <summary>
        /// Creates a instance of <see cref="AbstractState{T}"/>.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="previousState">The previous state.</param>
        /// <param name="statesFactory">The states factory.</param>
        /// <param name="businessLayerProvider">The business layer provider.</param>
        protected AbstractState(T page, IState previousState, StatesFactory statesFactory, IBackupBusinessLayerProvider businessLayerProvider)
            : this(page, previousState, statesFactory)
        {
            // This overload additionally requires a business layer provider; the shorter
            // constructor leaves BusinessLayerProvider null for states that do not need one.
            BusinessLayerProvider = Guard.ArgumentNotNull(businessLayerProvider, nameof(businessLayerProvider));
        }

        IPage IState.Page
        {
            get { return _page; }
        }

        /// <summary>
        /// Gets or sets a state description.
        /// </summary>
        /// <value>The state description.</value>
        public string Description { get; protected set; }

        /// <summary>
        /// Gets or sets a previous state.
        /// </summary>
        /// <value>The previous state.</value>
        public IState PreviousState
        {
            get { return _previousState; }
            set
            {
                // Skipping an unchanged reference avoids rewriting the page's Previous
                // availability for nothing.
                if (ReferenceEquals(_previousState, value))
                {
                    return;
                }

                _previousState = value;
                SetPreviousStateAvailability(_previousState != null);
            }
        }

        /// <summary>
        /// Gets typed page.
        /// </summary>
        /// <value>The typed page.</value>
        public T TypedPage
        {
            get { return _page; }
        }

        /// <summary>
        /// Gets the next state asynchronously.
        /// </summary>
        /// <returns>
        /// awaitable state
        /// </returns>
        public virtual ValueTask<IState> GetNextStateAsync()
        {
            // The default null result marks this state as having no successor; derived states
            // override this to move forward.
            return new ValueTask<IState>((IState)null);
        }

        /// <summary>
        /// Processes the final page closing.
        /// </summary>
        public virtual void ProcessFinalPageClosing()
        {
        }

        /// <summary>
        /// Sets the finish state.
        /// </summary>
        /// <param name="isFinishPage">If set to <c>true</c> set finalPage state to finish.</param>
        protected void SetFinishState(bool isFinishPage)
        {
            // A finish page cannot go forward or be cancelled, so Next and Cancel are always
            // switched opposite to the finish flag.
            _page.IsFinishPage = isFinishPage;
            SetNextStateAvailability(!isFinishPage);
            SetCancelAvailability(!isFinishPage);
        }

        /// <summary>
        /// Sets the next state availability.
        /// </summary>
        /// <param name="isAvailable">If set to <c>true</c> [is available].</param>
        protected void SetNextStateAvailability(bool isAvailable)
        {
            _page.IsNextPageAvailable = isAvailable;
        }
        /// <summary>
        /// Sets the previous state availability.
        /// </summary>
        /// <param name="isAvailable">If set to <c>true</c> [is available].</param>
        protected void SetPreviousStateAvailability(bool isAvailable)
        {
            _page.IsPreviousPageAvailable = isAvailable;
        }

        /// <summary>
        /// Sets the cancel availability.
        /// </summary>
        /// <param name="isAvailable">If set to <c>true</c> [is available].</param>
        protected void SetCancelAvailability(bool isAvailable)
        {
            _page.IsCancelAvailable = isAvailable;
        }

        /// <summary>
        /// Performs operation defined in <see cref="Task"/> and shows progress dialog while operation is still running.
        /// </summary>
        /// <param name="func">Function to be performed.</param>
        /// <param name="title">Progress dialog title.</param>
        /// <returns></returns>
        protected async Task<T1> DoAsync<T1>(Func<T1> func, string title)
        {
            // The page is hidden while the progress window is shown, and the finally block always
            // makes it visible again, even on failure.
            _page.Visible = false;

            T1 result;

            try
            {
                using var progressWindow = new ProgressWindow<T1>(StatesFactory.SetProgressWindowAppearance);
                result = await progressWindow.DoAsyncWorkAsync(func, title);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so callers get default(T1) on failure and
                // cannot tell it apart from a real default result.
                Log.Error(ex, "DoAsync - An error occurred in attempt to execute async function.");
                result = default;
            }
            finally
            {
                _page.Visible = true;
            }

            return result;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Disposing a state also disposes the whole chain of earlier states through
            // PreviousState, so a state should be disposed only once it is no longer part of
            // navigation.
            _page.Dispose();
            _previousState?.Dispose();
        }
    }
}
