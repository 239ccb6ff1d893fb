using Moq;
using NUnit.Framework;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.NGP;
using DRAREREX.Framework.UI.LocalizableResources;
using garvito.ngp.BusinessLayer;

namespace BusinessLayer.Model.Tests
{
    /// <summary>
    /// The names the client shows for its objects (011's ObjectNamingService): a blank name falls back to the type's
    /// default, a display id goes in front of the name, and the server's name placeholders count as no name.
    /// </summary>
    public class ObjectNamingServiceTests
    {
        private readonly ObjectNamingService _naming = new ObjectNamingService();

        [TestCase("Line crossing", "Line crossing")]
        [TestCase("   ", "Tracker")]
        [TestCase(null, "Tracker")]
        public void ADetectorWithoutANameIsCalledByItsType(string displayName, string expected)
        {
            var detector = new Mock<IDetector>();
            detector.SetupGet(d => d.DisplayName).Returns(displayName);
            detector.SetupGet(d => d.TypeName).Returns("Tracker");

            Assert.That(_naming.GetDisplayName(detector.Object), Is.EqualTo(expected));
        }

        [Test]
        public void TheDisplayIdGoesBeforeTheNameOrTheTypeDefault()
        {
            var camera = new Mock<ICamera>().Object;

            Assert.That(_naming.GetShortDisplayName(camera, "3", "Gate"), Is.EqualTo("3.Gate"));
            Assert.That(_naming.GetShortDisplayName(camera, "3", ""), Is.EqualTo("3." + StringResources.NGPObject_Camera_DefaultDisplayName));
            Assert.That(_naming.GetShortDisplayName(camera, null, "Gate"), Is.EqualTo("Gate"));
        }

        [TestCase("%R [%I]")]
        [TestCase("$access_point")]
        [TestCase("")]
        public void ANamePlaceholderGivesTheUnitTypeDefault(string displayName)
        {
            Assert.That(_naming.GetDisplayNameOrDefault(UnitType.Relay, displayName), Is.EqualTo(StringResources.NGPObject_Relay_DefaultDisplayName));
        }
    }
}
