/*
 * Couples two fill actions and runs each one through a shared NoRecursionGuard. Each Fill method
 * runs the action passed to it, or else the stored one. One constructor stores a synchronous
 * second fill and the other stores an asynchronous one, which FillSecondAsync runs and whose
 * exceptions are logged.
 */
#region Usings

using System;
using System.Threading.Tasks;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.Utility;

#endregion
namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class TwoSourcesLink
    {
        #region Private properties

        private readonly Action _fillFirstSource;
        private readonly Func<Task> _fillSecondSourceAsync;
        private readonly Action _fillSecondSource;
        /// <summary>
        /// Not readonly: if NoRecursionGuard is a struct, a readonly field would make each Exec
        /// call work on a copy.
        /// </summary>
        private NoRecursionGuard _guard;

        #endregion

        #region Constructor

        public TwoSourcesLink(Action fillFirstSource, Action fillSecondSource)
        {
            _fillFirstSource = fillFirstSource;
            _fillSecondSource = fillSecondSource;
        }

        public TwoSourcesLink(Action fillFirstSource, Func<Task> fillSecondSource)
        {
            _fillFirstSource = fillFirstSource;
            _fillSecondSourceAsync = fillSecondSource;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Only this method returns the result of Exec.
        /// </summary>
        public bool FillFirst(Action action = null) => _guard.Exec(action ?? _fillFirstSource);
        /// <summary>
        /// The async lambda becomes an async void Action, so Exec returns at the first await rather
        /// than when the fill finishes. The exception is caught inside the lambda because no caller
        /// can observe it.
        /// </summary>
        public void FillSecondAsync(Action action = null) => _guard.Exec(action ?? (async () =>
        {
            try
            {
                await _fillSecondSourceAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }));

        public void FillSecond(Action action = null) => _guard.Exec(action ?? _fillSecondSource);

        #endregion
    }
}
