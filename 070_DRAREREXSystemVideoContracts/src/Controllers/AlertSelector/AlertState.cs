using System;

namespace DRAREREX.System.Video.Contracts.Controllers.AlertSelector
{
    /// <summary>
    /// The older generation's alert state, as flags, so that a filter can hold several states (119
    /// AlertSelectorController shows the alerts whose state is in its filter). Not in garvito.ngp.BusinessLayer,
    /// where the older journal filters name it: there it would hide the root's Impl.AlertState from 173's test
    /// console. Close is the selector's name of Closed.
    /// </summary>
    [Flags]
    public enum AlertState
    {
        None = 0,
        ReviewRequired = 1,
        Review = 2,
        Closed = 4,
        Close = Closed,
    }

    /// <summary>
    /// The current alert state (Norvivio.Bl.Events.AlertState) read as the older flag.
    /// </summary>
    public static class AlertStateExtensions
    {
        public static AlertState ToFlags(this Norvivio.Bl.Events.AlertState state)
        {
            if (state == null)
                return AlertState.None;
            if (state.Pending)
                return AlertState.ReviewRequired;
            if (state.OnReview)
                return AlertState.Review;
            return state.Closed ? AlertState.Closed : AlertState.None;
        }
    }
}
