using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM.Properties;
using NUnit.Framework;

namespace Utility.Tests
{
    [TestFixture]
    public class ResourcesTests
    {
        [Test]
        public void OemPicturesAndIconsLoad()
        {
            Assert.That(OemResources.AppIcon, Is.Not.Null);
            Assert.That(OemResources.LoginWindow, Is.Not.Null);
        }

        [Test]
        public void StringsAndTheirFormatsResolve()
        {
            Assert.That(StringResources.AddChildMapButton, Is.EqualTo("AddChildMapButton"));
            Assert.That(StringResources.AlertController_AlerIsProcessedFormat("x"), Is.Not.Empty);
        }
    }
}
