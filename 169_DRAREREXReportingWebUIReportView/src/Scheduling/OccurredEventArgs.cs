using System;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Scheduling
{
    
    public class OccurredEventArgs : EventArgs
    {
        /// <summary>
        /// Only the timer creates these; SignalTime is the clock reading when the target moment was
        /// detected.
        /// </summary>
        internal OccurredEventArgs(DateTime signalTime)
        {
            SignalTime = signalTime;
        }
        /// <summary>
        /// Gets the time the Elapsed event was raised.
        /// </summary>
        public DateTime SignalTime { get; private set; }
    }
}
