/*
 * Reads one localization XML document into a DynamicLocalizationEntity. It takes the driver name,
 * version and language from the first localization element in the given namespace. It refuses the
 * file when that language differs from the expected one. It then adds one entry for each translate
 * element that has a non-empty translation attribute, using the optional nested description as the
 * description text.
 */
using System;
using System.IO;
using System.Xml;
using garvito.ngp.Common.Logging;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DynamicLocalization
{
    public class DynamicLocalizationParser
    {
        private readonly XmlReaderSettings _readerSettings;

        public DynamicLocalizationParser()
        {
            _readerSettings = new XmlReaderSettings
            {
                ConformanceLevel = ConformanceLevel.Document,
                IgnoreWhitespace = true,
                IgnoreComments = true,
                ValidationType = ValidationType.None
            };
        }

        public void TryParse(Stream xmlStream, string expectingLanguage, out DynamicLocalizationEntity entity)
        {
            // Elements are matched only in this namespace, so same-named elements in other
            // namespaces are ignored.
            const string nsURL = "http://www.norvivio.com/3.0.0/types";
            const string localizationTagName = "localization";
            const string driverNameAttributeName = "name";
            const string driverVersionAttributeName = "version";
            const string driverLanguageAttributeName = "lang";
            const string translateTagName = "translate";
            const string sourceAttributeName = "source";
            const string translationAttributeName = "translation";
            const string descriptionTagName = "description";

            using (var reader = XmlReader.Create(xmlStream, _readerSettings))
            {
                reader.ReadToFollowing(localizationTagName, nsURL);
                var driverName = reader.GetAttribute(driverNameAttributeName);
                var driverVer = reader.GetAttribute(driverVersionAttributeName);
                var driverLang = reader.GetAttribute(driverLanguageAttributeName);

                // The comparison ignores case under the current culture, so "EN" matches "en". A
                // mismatch returns a null entity instead of throwing.
                if (!driverLang.Equals(expectingLanguage, StringComparison.CurrentCultureIgnoreCase))
                {
                    Log.Warn("Inconsistent localization repository is possible. File language is <{0}> but expected <{1}>", driverLang, expectingLanguage);
                    entity = null;
                    return;
                }
                entity = new DynamicLocalizationEntity(new DeviceInfo.Driver(driverName, driverVer, false));

                // ReadToFollowing searches the whole rest of the document, so translate elements
                // at any depth are read.
                while (reader.ReadToFollowing(translateTagName, nsURL))
                {
                    if (reader.IsStartElement())
                    {
                        var source = reader.GetAttribute(sourceAttributeName);
                        var translation = reader.GetAttribute(translationAttributeName);
                        var description = string.Empty;
                        // A self-closing translate element has no children, so the description
                        // stays empty.
                        if (!reader.IsEmptyElement)
                        {
                            // ReadToDescendant is limited to this element. If this element has
                            // no description, the reader stops on its end tag.
                            if (reader.ReadToDescendant(descriptionTagName, nsURL))
                            {
                                // ReadElementString moves the reader past the description, and the
                                // next ReadToFollowing continues from there.
                                description = reader.ReadElementString(descriptionTagName, nsURL);
                            }
                        }

                        // Entries with a missing or empty translation attribute are dropped.
                        if (!string.IsNullOrEmpty(translation))
                        {
                            entity.AddLocalizationData(source, translation, description ?? string.Empty);
                        } 
                    }
                }
            }

            return;
        }
    }
}
