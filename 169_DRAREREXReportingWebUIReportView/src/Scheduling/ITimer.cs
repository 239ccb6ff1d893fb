/*
 * Members of a timer: a target DateTime, an Enabled switch and an Occurred event; Timer implements
 * it.
 */
using System;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Scheduling
{
    internal interface ITimer : IDisposable
    {
        event EventHandler<OccurredEventArgs> Occurred;

        bool Enabled
        {
            get;
            set;
        }
        DateTime DateTime
        {
            get;
            set;
        }
    }
}
