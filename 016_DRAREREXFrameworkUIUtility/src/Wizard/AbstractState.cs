/*
 * Base wizard step that owns one page, remembers the step it came from, and sets the page's button
 * flags. The constructor enables Previous only when there is a previous step and always enables
 * Cancel. SetFinishState makes the page a final page and disables Next and Cancel together. The
 * virtual hooks do nothing by default, and GetNextState returns null until a subclass overrides
 * it.
 */
using System;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;


namespace DRAREREX.Framework.UI.Utility.Wizard
{
    public abstract class AbstractState<T> : Contracts.IState
        where T : AbstractPage
    {
        private readonly Contracts.IState _previousState;
        private readonly T _page;

        protected AbstractState(T page, Contracts.IState previousState)
        {
            // The page must not be null; the previous state may be null for the first step.
            _page = Guard.ArgumentNotNull(page, "page");
            _previousState = previousState;

            SetPreviousStateAvailability(previousState != null);
            SetCancelAvailability(true);
        }

        /// <summary>
        /// The explicit implementation exposes the page as IPage, while TypedPage gives subclasses
        /// the concrete type.
        /// </summary>
        Contracts.IPage Contracts.IState.Page
        {
            get { return _page; }
        } 
        
        public T TypedPage
        {
            get
            {
                return _page;
            }
        }

        public virtual Contracts.IState GetNextState()
        {
            return null;
        }

        public virtual Contracts.IState GetPreviousState()
        {
            return _previousState;
        }

        public virtual void ProcessFinalPageClosing()
        {

        }

        public virtual void ProcessStateSetting()
        {
        }

        public virtual void AbortProcess(bool closing)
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

        public event EventHandler PreviousPageRequested;

        protected void OnPreviousPageRequested()
        {
            CallHelper.Call(PreviousPageRequested, this);
        }
    }
}
