/*
 * Checks that a DynamicLocalizationEntity starts with no keys and returns empty text and
 * description for an unknown key. After AddLocalizationData, it should return the stored text and
 * description for that key.
 */
namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser_UnitTest.DynamicLocalization
{
    using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
    using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DynamicLocalization;
    using NUnit.Framework;

    [TestFixture]
    public class DynamicLocalizationEntityUT
    {
        private const string LOCALIZATION_KEY = "zoomSpeed";

        [Test]
        public void AddLocalizationDataTest()
        {
            // CultureInfo names are matched without regard to case, so "RU-RU" is ru-RU. Passing
            // false ignores the user's overrides of that culture's settings.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("RU-RU", false);
            Driver driver = new Driver("name", "3.0.0", false);
            DynamicLocalizationEntity dynamicLocalizationEntity = new DynamicLocalizationEntity(driver);
            Assert.AreEqual(0, dynamicLocalizationEntity.LocalizationKeyCount, "Wrong localization key count");
            // An unknown key is expected to give an empty string for both text and description.
            Assert.IsEmpty(dynamicLocalizationEntity.GetTranslatedText(LOCALIZATION_KEY), "Wrong translated text");
            Assert.IsEmpty(dynamicLocalizationEntity.GetTranslatedDescription(LOCALIZATION_KEY), "Wrong translated text");
            string translatedText = "TextRu";
            string translatedDescription = "DescriptionRu";
            dynamicLocalizationEntity.AddLocalizationData(LOCALIZATION_KEY, translatedText, translatedDescription);
            // Text and description are stored under one key, so the count rises by one, not two.
            Assert.AreEqual(1, dynamicLocalizationEntity.LocalizationKeyCount, "Wrong localization key count");
            Assert.AreEqual(translatedText, dynamicLocalizationEntity.GetTranslatedText(LOCALIZATION_KEY), "Wrong translated text");
            Assert.AreEqual(translatedDescription, dynamicLocalizationEntity.GetTranslatedDescription(LOCALIZATION_KEY), "Wrong translated text");
        }
    }
}
