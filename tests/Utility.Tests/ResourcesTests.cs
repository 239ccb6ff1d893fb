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

        // 110 OemUiTuning's colours: one decimal number is a packed ARGB value, as ToColor(int) reads it.
        [Test]
        public void OemColoursWrittenAsNumbersAreReadAsNumbers()
        {
            Assert.That(DRAREREX.Framework.UI.OEM.String2ColorConvertor.ToColor("-16744448").ToArgb(), Is.EqualTo(System.Drawing.Color.Green.ToArgb()));
            Assert.That(DRAREREX.Framework.UI.OEM.String2ColorConvertor.ToColor("Red"), Is.EqualTo(System.Drawing.Color.Red));
        }
    }
}
