using DRAREREX.Intellect.AccessManager.Models;
using NUnit.Framework;

namespace Reporting.Plugins.Tests
{
    // AccessManager (143), movement history: a pass sensor's reading after the comma, shorter than 7 characters,
    // is shown as it is.
    [TestFixture]
    public class AccessManagerModelTests
    {
        [Test]
        public void ShortTemperatureReadingIsShownWhole()
        {
            var row = new WhereAreWalkingPersonReportData { param0 = "Mask: yes, 36.6°" };

            Assert.AreEqual(" 36.6°", row.Temperature);
        }
    }
}
