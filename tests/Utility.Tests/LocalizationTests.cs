using System.Globalization;
using System.IO;
using System.Threading;
using DRAREREX.Localization;
using NUnit.Framework;

namespace Utility.Tests
{
    [TestFixture]
    public class LocalizationTests
    {
        [Test]
        public void ReportStringsComeFromTheFileOfTheUiLanguage()
        {
            var folder = Path.Combine(Path.GetTempPath(), "loc-" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "de.xml"),
                "<Localization Culture=\"de\"><Section Name=\"Report\"><String Name=\"Title\">Bericht {0}</String></Section></Localization>");
            var previous = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
            try
            {
                var language = SharpShooterMultiLanguage.GetInstance(folder);

                Assert.That(language.GetString("Report", "Title", "Report {0}", 7), Is.EqualTo("Bericht 7"));
                Assert.That(language.GetString("Report", "Missing"), Is.EqualTo("Missing"));
                Assert.That(SharpShooterMultiLanguage.JsonLocalizationFile, Is.EqualTo("{\"Report\":{\"Title\":\"Bericht {0}\"}}"));
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = previous;
                Directory.Delete(folder, true);
            }
        }

        [Test]
        public void AutoCategoriesLoadPastACommentAmongTheItems()
        {
            var folder = Path.Combine(Path.GetTempPath(), "cat-" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            var file = folder + "\\carmen_category.xml"; // as the class composes it
            File.WriteAllText(file, "<root><items><!-- cars --><item type=\"car\" category=\"Vehicle\"/></items></root>");
            try
            {
                Assert.That(AutoCategoryMultiLanguage.GetInstance(folder).GetCategory("car"), Is.EqualTo("Vehicle"));
            }
            finally
            {
                File.Delete(file);
                Directory.Delete(folder, true);
            }
        }
    }
}
