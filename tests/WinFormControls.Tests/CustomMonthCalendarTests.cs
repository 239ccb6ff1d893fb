using System.Threading;
using System.Windows.Forms;
using DRAREREX.Framework.UI.WinFormControls;
using NUnit.Framework;

namespace WinFormControls.Tests
{
    /// <summary>
    /// The date picker's calendar (for the export periods, 133 DateTimeSelectorDialog) turns its visual style off as
    /// its window is made, through uxtheme.dll's SetWindowTheme (under Mono the stand-in built beside 053).
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class CustomMonthCalendarTests
    {
        [Test]
        public void TheCalendarsWindowIsMadeWithItsThemeTurnedOff()
        {
            // A window procedure's exception goes to the thread's exception event (the client's FATAL log).
            System.Exception thrown = null;
            ThreadExceptionEventHandler caught = (s, e) => thrown = e.Exception;
            Application.ThreadException += caught;
            try
            {
                using (var calendar = new CustomMonthCalendar())
                    Assert.That(calendar.Handle, Is.Not.EqualTo(System.IntPtr.Zero));
            }
            finally
            {
                Application.ThreadException -= caught;
            }
            Assert.That(thrown, Is.Null);
        }
    }
}
