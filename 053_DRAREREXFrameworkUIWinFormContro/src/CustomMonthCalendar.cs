/*
 * Extends the WinForms month calendar with fixed styling, a DateChanged event that skips changes
 * caused by clicking the navigation arrows or title, outlines drawn around a given set of dates,
 * and an optional UI Automation provider. Mouse moves set a flag while the pointer is over the
 * arrows or title. OnDateChanged then stores the new start instead of raising the event, and a
 * later mouse-up over a day cell raises it for that stored date. WndProc draws the outlines after
 * each WM_PAINT and tracks view changes from reflected notifications, so outlines are drawn only
 * in month view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Automation.Provider;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.WinFormControls.CustomUIA;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using DRAREREX.Framework.Utility.Portability;

namespace DRAREREX.Framework.UI.WinFormControls
{
    /// <summary>
    /// Calendar (based on the ms MonthCalendar )
    /// </summary>
    public class CustomMonthCalendar : MonthCalendar, ICustomMonthCalendar, IUIAProviderSupport, IUIAObjectGuidSupport, IUIAHelpTextSupport
    {
        #region WinAPI import
        /// <summary>
        /// Window messages handled in WndProc; a notification reflected back from the parent
        /// arrives as WM_REFLECT plus the original message number, and MCN_VIEWCHANGE is the code
        /// compared against NMHDR.code.
        /// </summary>
        private const int WM_PAINT = 0xF;          
        private const int WM_GETOBJECT = 0x3D;
        private const int WM_REFLECT = 0x2000;     
        private const int WM_NOFITY = 0x4e;     
        private const int MCN_VIEWCHANGE = -750; 
        /// <summary>
        /// Is used to disable theme style of calendar on XP systems
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="appname"></param>
        /// <param name="idlist"></param>
        /// <returns></returns>
        [DllImport("uxtheme.dll")]
        private static extern int SetWindowTheme(IntPtr hWnd, String appname, String idlist);

        /// <summary>
        /// View values carried in NMVIEWCHANGE.uNewView; only MCMV_MONTH lets PaintSelection draw
        /// outlines.
        /// </summary>
        private enum MONTCALENDAR_VIEW_MODE
        {
            MCMV_MONTH = 0,
            MCMV_YEAR = 1,
            MCMV_DECADE = 2,        
            MCMV_CENTURY = 3,      
        }
        /// <summary>
        /// Sequential managed copy of the view-change notification, read from the message LParam
        /// with its NMHDR header first so the two view fields follow it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private class NMVIEWCHANGE
        {
            public NMHDR nmhdr;
            public uint uOldView;
            public uint uNewView;
        }

        /// <summary>
        /// Header shared by all notifications; WndProc reads it first to check the code before
        /// reading the longer NMVIEWCHANGE.
        /// </summary>
        private struct NMHDR
        {
            public IntPtr hwndFrom;
            public IntPtr idFrom;
            public int code;
        }


        #endregion
        private const int FONT_SIZE = 11;

        /// <summary>
        /// Horizontal inset of the day grid inside one month: PaintSelection removes it from both
        /// sides when computing cell width and adds it back to each outline's x.
        /// </summary>
        private readonly int LEFT_RIGHT_MONTH_OFFSET = PortabilityUtils.IsRunUnderUnix ? 0 : 5;

        /// <summary>
        /// The title color also serves as the outline color for selected dates.
        /// </summary>
        private readonly Color SELECTION_COLOR = OemUiTuning.ArchiveCalendarTitleBackColor;
        private readonly Color BACK_COLOR = Color.FromArgb(255, 246, 244, 254);
        private readonly Color TRAILING_FORE_COLOR = Color.FromArgb(255, 167, 165, 172);

        /// <summary>
        /// Created once in the constructor and released in Dispose; every outline is drawn with
        /// this pen.
        /// </summary>
        private readonly Brush _rectangleBrush;
        private readonly Pen _rectanglePen;
        /// <summary>
        /// Start date of a change that was held back because the pointer was over the arrows or
        /// title; DateTime.MinValue means none is waiting.
        /// </summary>
        private DateTime _ignoredSelection = DateTime.MinValue;
        /// <summary>
        /// Kept as given and enumerated again on each paint, so it is read lazily; null or empty
        /// means no outlines.
        /// </summary>
        private IEnumerable<DateTime> _selectedDates;

        /// <summary>
        /// Updated from MCN_VIEWCHANGE notifications and starts in month view.
        /// </summary>
        private MONTCALENDAR_VIEW_MODE _currentView = MONTCALENDAR_VIEW_MODE.MCMV_MONTH;
        private readonly WinForms_UIAProvider _calendarUIAProvider;
        /// <summary>
        /// True while the pointer is over the navigation arrows or title, as set by OnMouseMove;
        /// SetDate clears it.
        /// </summary>
        private bool _ignoreDateChange = false;
        /// <summary>
        /// DateChanged event
        /// </summary>
		public event DataEventHandler<DateTime> DateChanged;

        /// <summary>
        /// CustomMonthCalendar
        /// </summary>
        public CustomMonthCalendar()
        {
            // MaxSelectionCount 1 limits the selection to a single day, and turning off the
            // Selectable style keeps the control from taking focus.
            BackColor = BACK_COLOR;
            Font = new Font("Tahoma", 11F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            ForeColor = Color.Black;
            TitleBackColor = SELECTION_COLOR;
            TitleForeColor = Color.White;
            TrailingForeColor = TRAILING_FORE_COLOR;
            MaxSelectionCount = 1;
            ShowTodayCircle = false;
            SetStyle(ControlStyles.Selectable, false);

            // The provider exists only when the registry setting enables custom UI Automation;
            // null here makes IsUIAProviderExists false, and WndProc then passes WM_GETOBJECT to
            // the base.
            _calendarUIAProvider = RegistryHelper.IsEnableCustomUIA() ? new WinForms_UIAProvider(this) : null;

            // Brush and pen are opaque copies of the selection color and are owned by this
            // instance.
            _rectangleBrush = new SolidBrush(Color.FromArgb(255, SELECTION_COLOR));
            _rectanglePen = new Pen(_rectangleBrush, 1F);
        }

        /// <summary>
        /// Underlying control
        /// </summary>
        public Control Control
        {
            // Returns the calendar itself, so callers holding only the interface can place it in a
            // container.
            get { return this; }
        }

		/// <summary>
		/// Setting selected dates in calendar
		/// </summary>
		public void SetSelectedDates(IEnumerable<DateTime> data)
        {
            // Only stores the reference and requests a repaint; the outlines appear when
            // PaintSelection runs after the next WM_PAINT.
            _selectedDates = data;
            Invalidate();
        }

        /// <summary>
        /// ICustomMonthCalendar.Location implement
        /// </summary>
        Point ICustomMonthCalendar.Location
        {
            get
            {
                return Location;
            }
            set
            {
                Location = value;
            }
        }
        /// <summary>
        /// ICustomMonthCalendar.Visible implement
        /// </summary>
        bool ICustomMonthCalendar.Visible
        {
            get
            {
                return Visible;
            }
            set
            {
                Visible = value;
            }
        }
        /// <summary>
        /// ICustomMonthCalendar.Size implement
        /// </summary>
        Size ICustomMonthCalendar.Size
        {
            get
            {
                return Size;
            }
        }

        /// <summary>
        /// Going to a certain date in calendar
        /// </summary>
        public void SetDate(DateTime date)
        {
            // Clears the suppression flag first, so a date set from code raises DateChanged
            // through OnDateChanged even if the pointer last rested on an arrow.
            _ignoreDateChange = false;
            base.SetDate(date);
        }

        /// <summary>
        /// Free up resources
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the font set in the constructor and the selection brush and pen before the
            // base dispose.
            Font.Dispose();
            _rectangleBrush.Dispose();
            _rectanglePen.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// OnHandleCreated
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            // Runs on every handle creation, so a recreated handle gets the same theme call before
            // the base handler runs.
            SetWindowTheme(Handle, "", "");
            base.OnHandleCreated(e);
        }

        /// <summary>
        /// Mouse move handle
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Example: with the pointer over the next-month arrow the flag is set, so the month
            // change caused by a click there is held back rather than reported.
            var ha = HitTest(e.Location).HitArea;
            _ignoreDateChange = ha == HitArea.NextMonthButton || ha == HitArea.PrevMonthButton || ha == HitArea.TitleBackground;

            base.OnMouseMove(e);
        }

        /// <summary>
        /// OnMouseUp
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Raises the held-back date only when the selection still equals it and the button is
            // released over a day cell, then clears it so it is raised once.
            if (_ignoredSelection == SelectionStart && HitTest(e.Location).HitArea == HitArea.Date)
            {
                _ignoredSelection = DateTime.MinValue;
                onDateChanged(SelectionStart);
            }
            base.OnMouseUp(e);
        }

        /// <summary>
        /// OnDateChanged handle
        /// </summary>
        protected override void OnDateChanged(DateRangeEventArgs e)
        {
            // The base event runs first in every case; only this class's DateChanged is held back.
            base.OnDateChanged(e);
            if (_ignoreDateChange)
            {
                _ignoredSelection = e.Start;
                return;
            }

            onDateChanged(e.Start);
        }

        private void onDateChanged(DateTime newDate)
        {
            // CallHelper.Call delivers DateChanged with this control as sender and the date as
            // data.
            CallHelper.Call(DateChanged, this, newDate);
        }

        /// <summary>
        /// Windows process function handle
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // WM_GETOBJECT is answered with the custom provider only when one exists; every other
            // message goes to the base first, so the outlines are drawn over what the base has
            // just painted.
            if (m.Msg == WM_GETOBJECT && IsUIAProviderExists)
                m.Result = AutomationInteropProvider.ReturnRawElementProvider(m.HWnd, m.WParam, m.LParam, UIAProvider);
            else
            {
                base.WndProc(ref m);
                switch (m.Msg)
                {
                    case WM_PAINT:
                        PaintSelection();
                        break;
                    // Reflected notify: the header is read first, and the longer NMVIEWCHANGE only
                    // when the code is MCN_VIEWCHANGE.
                    case WM_REFLECT + WM_NOFITY:
                        NMHDR nmhdr = (NMHDR)m.GetLParam(typeof(NMHDR));
                        if (nmhdr.code == MCN_VIEWCHANGE)
                        {
                            NMVIEWCHANGE nmViewChange = (NMVIEWCHANGE)m.GetLParam(typeof(NMVIEWCHANGE));
                            _currentView = (MONTCALENDAR_VIEW_MODE)nmViewChange.uNewView;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Forwards to the control's own Enabled.
        /// </summary>
        bool ICustomMonthCalendar.Enabled
        {
            get
            {
                return Enabled;
            }
            set
            {
                Enabled = value;
            }
        }

        private void PaintSelection()
        {
            // Nothing is drawn outside month view or when there are no dates to mark.
            if (_currentView != MONTCALENDAR_VIEW_MODE.MCMV_MONTH
                || _selectedDates == null
                || !_selectedDates.Any())
            {
                return;
            }

            // GetDisplayRange(false) includes the leading and trailing days of adjacent months, so
            // day offsets from its Start map onto the visible grid cells.
            var calendarRange = GetDisplayRange(false);
            
            var dateInRange = _selectedDates.Where(d => d >= calendarRange.Start && d <= calendarRange.End);
            if (!dateInRange.Any())
                return;                
 
            using (var g = Graphics.FromHwnd(Handle))
            {
                int top = 0;
                // Scans down at x = 25 one pixel at a time until the hit test reports a day cell
                // of this month or the previous one, giving the top of the first week row; the
                // scan stops at the control height.
                for (; HitTest(25, top).HitArea != HitArea.PrevMonthDate && HitTest(25, top).HitArea != HitArea.Date; top ++)
                {
                    if (top >= Height)
                        break;
                }

                // Scans up from the bottom of one month to the last pixel row that is still on a
                // day cell.
                int bottom = SingleMonthSize.Height;
                for (; HitTest(25, bottom).HitArea != HitArea.NextMonthDate && HitTest(25, bottom).HitArea != HitArea.Date && bottom >= 0; bottom --)
                {

                }

                // Outlines are drawn only when both scans found day rows.
                if(top > 0 && bottom > 0)
                {
                    // Example: a month 230 pixels wide with an inset of 5 and no week numbers
                    // gives (230 - 10) / 7 = 31.4, rounded to 31. Week numbers add an eighth
                    // column, and the grid height is split into 6 week rows.
                    int dayDimension = (int)(Math.Round((double)((SingleMonthSize.Width - LEFT_RIGHT_MONTH_OFFSET*2) / (ShowWeekNumbers? 8f : 7f))));
                    int weekDimension = (int)(Math.Round((double)((bottom - top) / 6f)));
                    foreach (var selection in dateInRange)                
                    {
                        var weekNumber = 0;
                        var dayNumber = 0;
                        // Example with 31 x 20 cells and top 50: a date 10 days after the range
                        // start is week 1, day 3, so its outline sits at x = 3 * 31 + 5 = 98, y =
                        // 50 + 20 = 70. Week numbers shift it one column right.
                        var timeSpan = selection.Subtract(calendarRange.Start);
                        weekNumber = timeSpan.Days / 7;
                        dayNumber = timeSpan.Days % 7;

                        var r = new Rectangle((ShowWeekNumbers ? dayNumber + 1 : dayNumber) * dayDimension + LEFT_RIGHT_MONTH_OFFSET, top + weekNumber * weekDimension, dayDimension, weekDimension);
                        g.DrawRectangle(_rectanglePen, r);
                    }                
                }
            }
        }

        #region IUIAProviderSupport

        /// <summary>
        /// ObjectGuid implement
        /// </summary>
        public Guid ObjectGuid
        {
            get
            {
                // No object identifier is given; Guid.Empty is returned.
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Is UIA provider exists implement
        /// </summary>
        public bool IsUIAProviderExists
        {
            get { return _calendarUIAProvider != null; }
        }

        /// <summary>
        /// Gets underlying UIAProvider
        /// </summary>
        public IFragmentProvider UIAProvider
        {
            get { return _calendarUIAProvider; }
        }

        /// <summary>
        /// Gets control's HelpText
        /// </summary>
        public HelpText HelpText
        {
            get
            {
                // Collects the calendar's today date, selection, bold dates, first weekday and
                // both display ranges into one help text for automation.
                var result = BaseHelpText.Fabric(this);

                result.AddValue("TodayDateSet", TodayDateSet);
                result.AddValue("TodayDate", TodayDate);
                result.AddValue("SelectionRange", SelectionRange);
                result.AddValue("BoldedDates", BoldedDates);
                result.AddValue("AnnuallyBoldedDates", AnnuallyBoldedDates);
                result.AddValue("MonthlyBoldedDates", MonthlyBoldedDates);
                result.AddValue("FirstDayOfWeek", FirstDayOfWeek);
                result.AddValue("GetDisplayRange_TRUE", GetDisplayRange(true));
                result.AddValue("GetDisplayRange_FALSE", GetDisplayRange(false));
                return result;
            }
        }

        /// <summary>
        /// Returns list of controls' child UIA objects
        /// </summary>
        public List<IUIAProviderSupport> UIAChildControls
        {
            get
            {
                // No child automation objects, name or automation id are reported; these getters
                // return null.
                return null;
            }
        }

        /// <summary>
        /// Gets UIA Name
        /// </summary>
        public string UIAName
        {
            get { return null; }
        }

        /// <summary>
        /// Gets UIA AutomationId
        /// </summary>
        public string UIAAutomationId
        {
            get { return null; }
        }

        #endregion
    }
}
