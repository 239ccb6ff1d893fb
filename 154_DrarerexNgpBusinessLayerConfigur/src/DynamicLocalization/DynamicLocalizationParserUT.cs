/*
 * Checks DynamicLocalizationParser.TryParse against a Russian localization file for the Axis
 * driver and against inline XML. The parser should refuse a language other than the one requested
 * and read the driver name and version. It should collect each translate entry's text and
 * description, giving an empty string when an entry has no description.
 */
namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser_UnitTest.DynamicLocalization
{
    using System;
    using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DynamicLocalization;
    using NUnit.Framework;
    using System.IO;

    [TestFixture]
    public class DynamicLocalizationParserUT
    {
        /// <summary>
        /// A relative name, made absolute by Path.GetFullPath against the current working
        /// directory.
        /// </summary>
        private const string RU_LOCALIZATION_FILENAME = "Ipint.Axis.rep.ru.loc";

        [Test]
        public void ParseTest()
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("RU-RU", false);
            DynamicLocalizationEntity dynamicLocalizationEntity;
            using (var fs = File.OpenRead(Path.GetFullPath(RU_LOCALIZATION_FILENAME)))
            {
                DynamicLocalizationParser parser = new DynamicLocalizationParser();
                // A file in another language than the one expected is refused.
                parser.TryParse(fs, "en", out dynamicLocalizationEntity);
                Assert.IsNull(dynamicLocalizationEntity, "A file in another language must be refused");
                // The same stream serves both calls, so it is rewound. Otherwise the second parse
                // would start wherever the first one stopped reading.
                fs.Position = 0;
                // The boolean result of TryParse is not checked. The test relies only on the
                // entity it returns.
                parser.TryParse(fs, "ru", out dynamicLocalizationEntity);
            }

            Assert.AreEqual("Axis", dynamicLocalizationEntity.Driver.Name, "Wrong driver name");
            Assert.AreEqual(new Version("3.0.0"), dynamicLocalizationEntity.Driver.Version, "Wrong version");
            // Three keys, each checked below. supportsContinuousZoom has a translation but no
            // description.
            Assert.AreEqual(3, dynamicLocalizationEntity.LocalizationKeyCount, "Wrong count of localization keys.");

            Assert.AreEqual("zoomSpeed translation", dynamicLocalizationEntity.GetTranslatedText("zoomSpeed"), "Wrong translated text");
            Assert.AreEqual("zoomSpeed description", dynamicLocalizationEntity.GetTranslatedDescription("zoomSpeed"), "Wrong translated description");
            
            Assert.AreEqual("tiltSpeed translation", dynamicLocalizationEntity.GetTranslatedText("tiltSpeed"), "Wrong translated text");
            Assert.AreEqual("tiltSpeed description", dynamicLocalizationEntity.GetTranslatedDescription("tiltSpeed"), "Wrong translated description");

            Assert.AreEqual("supportsContinuousZoom translation", dynamicLocalizationEntity.GetTranslatedText("supportsContinuousZoom"), "Wrong translated text");
            Assert.AreEqual(string.Empty, dynamicLocalizationEntity.GetTranslatedDescription("supportsContinuousZoom"), "Wrong translated description");
        }

        [Test]
        public void TranslateWithoutDescriptionKeepsTheNextEntry()
        {
            // The first translate element has an empty body and the second has a description
            // child. The test checks that reading the empty element does not consume the next
            // entry: "a" gets an empty description, and "b" keeps both its text and its
            // description.
            const string xml = "<localization xmlns=\"http://www.norvivio.com/3.0.0/types\" name=\"Axis\" version=\"3.0.0\" lang=\"ru\">" +
                               "<translate source=\"a\" translation=\"A\"></translate>" +
                               "<translate source=\"b\" translation=\"B\"><description>b description</description></translate></localization>";
            DynamicLocalizationEntity entity;
            // The "ru" argument matches the lang attribute in the XML, so an entity is expected
            // back.
            new DynamicLocalizationParser().TryParse(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml)), "ru", out entity);
            Assert.AreEqual(string.Empty, entity.GetTranslatedDescription("a"));
            Assert.AreEqual("B", entity.GetTranslatedText("b"));
            Assert.AreEqual("b description", entity.GetTranslatedDescription("b"));
        }
    }
}
