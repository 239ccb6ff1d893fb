using System;
using System.IO;
using System.Linq;
using System.Text;
using DRAREREX.Framework.UI.Utility;
using NUnit.Framework;

namespace UI.Utility.Tests
{
    /// <summary>
    /// Small helpers that the dialogs and loaders use, given ordinary input.
    /// </summary>
    [TestFixture]
    public class UtilityHelperTests
    {
        [Test]
        public void NaturalComparer_SortsNumbersByValueAndAnswersBothOrdersAlike()
        {
            var comparer = new NaturalComparer();

            Assert.That(comparer.Compare("Camera 01 b", "Camera 1 a"), Is.GreaterThan(0));
            Assert.That(comparer.Compare("Camera 1 a", "Camera 01 b"), Is.LessThan(0));
            Assert.That(comparer.Compare("Zone A1", "ZoneA 1"), Is.EqualTo(-comparer.Compare("ZoneA 1", "Zone A1")));

            var names = new[] { "Camera 10", "Camera 2", "Camera 01 b", "Camera 1 a" };
            Assert.That(names.OrderBy(n => n, comparer), Is.EqualTo(new[] { "Camera 1 a", "Camera 01 b", "Camera 2", "Camera 10" }));
        }
    }
}
