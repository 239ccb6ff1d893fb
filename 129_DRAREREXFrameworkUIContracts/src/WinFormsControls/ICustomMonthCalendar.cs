/*
 * Declares a month calendar that can be placed, shown and enabled. It takes a current date and a
 * set of selected dates and reports a changed date through DateChanged. Its Size is read-only.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    using DRAREREX.Framework.Utility;

    public interface ICustomMonthCalendar : IWinFormsControl, IDisposable
    {
        event DataEventHandler<DateTime> DateChanged;

        Point Location { get; set; }

        bool Visible { get; set; }

        Size Size { get; }

        void SetDate(DateTime date);

        void SetSelectedDates(IEnumerable<DateTime> data);

        bool Enabled { get; set; }
    }
}
