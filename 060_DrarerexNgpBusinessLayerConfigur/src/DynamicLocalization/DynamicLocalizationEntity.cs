/*
 * Holds the translated text and description for every localization key of one driver. MergeEntity
 * combines entities of the same driver, and later entries overwrite earlier ones. SetDefaultValues
 * then fills gaps from a default-language entity and marks any text that is still empty with its
 * key in question marks. Lookups return an empty string when nothing matches. Text lookups also
 * retry with the part of the key after the first slash.
 */
using System.Collections.Generic;
using System;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.Terms;
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DynamicLocalization
{
    public class DynamicLocalizationEntity
    {
        private readonly Driver _driver;
        /// <summary>
        /// Keys compare by invariant-culture rules, which are case-sensitive.
        /// </summary>
        private readonly IDictionary<string, TranslationData> _localizationDictionary;

        public Driver Driver
        {
            get { return _driver; }
        }

        internal int LocalizationKeyCount
        {
            get { return _localizationDictionary.Count; }
        }
            
        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicLocalizationEntity"/> class.
        /// </summary>
        /// <param name="driver">The name of driver.</param>
        public DynamicLocalizationEntity(Driver driver)
        {
            _driver = GuardBl.ArgumentNotNull(driver, "driver");
            _localizationDictionary = new Dictionary<string, TranslationData>(StringComparer.InvariantCulture);
        }

        public void MergeEntity(DynamicLocalizationEntity entity)
        {
            GuardBl.ArgumentNotNull(entity, "entity");
            // Only entities for an equal driver can be merged. A mismatch goes to
            // ThrowValueNotSupported.
            if (!entity.Driver.Equals(Driver))
            {
                GuardBl.ThrowValueNotSupported(entity, "entity", "Wrong driver params");
            }
            foreach (var kvp in entity._localizationDictionary)
            {
                // Indexer assignment lets the incoming entity win on duplicate keys. The
                // TranslationData objects are shared between the two entities, not copied.
                _localizationDictionary[kvp.Key] = kvp.Value;
            }
        }

        private static string createUnlocalizedTextByKey(string key)
        {
            // For example, key "Zoom" becomes "?Zoom?", which makes a missing translation visible
            // wherever the text is shown.
            return string.Format("?{0}?", key);
        }

        public void SetDefaultValues(DynamicLocalizationEntity defaultEntity)
        {            
            if (defaultEntity != null)
            {
                foreach (var kvp in defaultEntity._localizationDictionary)
                {
                    // Default entries with empty text are skipped.
                    if (!string.IsNullOrEmpty(kvp.Value.Text))
                    {
                        TranslationData currValue;
                        if (_localizationDictionary.TryGetValue(kvp.Key, out currValue))
                        {
                            // An existing entry keeps its own text and description. It takes the
                            // default's values only where its own are empty.
                            currValue.Merge(kvp.Value);
                        }
                        else
                        {
                            // A key missing here adopts the default's TranslationData object
                            // itself rather than a copy.
                            _localizationDictionary[kvp.Key] = kvp.Value;
                        }
                    }
                }
            }
            // This pass runs even when defaultEntity is null.
            foreach (var kvp in _localizationDictionary) 
            {
                if (string.IsNullOrEmpty(kvp.Value.Text))
                {
                    // Setting a property of the value while enumerating is allowed, because the
                    // dictionary itself is not modified.
                    kvp.Value.Text = createUnlocalizedTextByKey(kvp.Key);
                }
            }
        }

        /// <summary>
        /// Adds the localization data. It overrides already existing data with identical localizationKey
        /// </summary>
        /// <param name="localizationKey">The localization key.</param>
        /// <param name="translatedText">The translated text.</param>
        /// <param name="translatedDescription">The translated Description</param>
        public void AddLocalizationData(string localizationKey, string translatedText, string translatedDescription)
        {            
            GuardBl.ArgumentNotNullOrEmpty(localizationKey, "localizationKey");
            GuardBl.ArgumentNotNull(translatedText, "translatedText");
            GuardBl.ArgumentNotNull(translatedDescription, "translatedDescription");                        

            // The TranslationData constructor rejects empty text, so an empty translatedText fails
            // here even though only null is checked above.
            _localizationDictionary[localizationKey] = new TranslationData(translatedText, translatedDescription);
        }

        /// <summary>
        /// Gets the translated text.
        /// </summary>
        /// <param name="localizationKey">The text that is being translated.</param>
        /// <returns>
        /// Localized text or empty string.
        /// </returns>
        public string GetTranslatedText(string localizationKey)
        {
            TranslationData result = null;
            if (_localizationDictionary.TryGetValue(localizationKey, out result))
            {
                return result.Text;
            }
            // The fallback for keys that contain a slash tries only the part after the first
            // slash. For example, "Group/Sub/Name" is retried as "Sub/Name".
            if (localizationKey.Contains("/"))
            {
                var last = localizationKey.IndexOf("/", StringComparison.OrdinalIgnoreCase);                            
                var key = localizationKey.Substring(last + 1);
                
                if (_localizationDictionary.TryGetValue(key, out result))
                {
                    return result.Text;
                }
            }

            return string.Empty;
        }

        public string GetTranslatedDescription(string localizationKey)
        {
            TranslationData result = null;
            if (_localizationDictionary.TryGetValue(localizationKey, out result))
            {
                return result.Description;
            }
            // Descriptions have no slash fallback.
            return string.Empty;
        }
    }
}
