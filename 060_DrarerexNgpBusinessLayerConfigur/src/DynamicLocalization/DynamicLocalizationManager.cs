/*
 * A process-wide singleton that loads per-driver localization files and answers text and
 * description lookups by driver and key. LoadLocalization walks from the current UI culture up its
 * parent chain to the first culture that has a folder under the given path. It also loads English
 * separately when English is not an ancestor of that culture. Both loads run in parallel, and each
 * parses every *.rep.loc file in its folder, merging entities of the same driver. The English
 * entities then supply defaults to the loaded ones and fill in drivers that have no entry of their
 * own.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using garvito.ngp.Common;
using garvito.ngp.Common.Logging;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DynamicLocalization
{
    public class DynamicLocalizationManager
    {
        #region Constants

        private const string LOCALIZATION_SEARCH_PATTERN = "*.rep.loc";

        #endregion

        #region Fields

        /// <summary>
        /// Created once by the static constructor.
        /// </summary>
        private static readonly DynamicLocalizationManager _instance;

        private readonly IDictionary<Driver, DynamicLocalizationEntity> _localizedDriverCollection;
        /// <summary>
        /// Texts added through AddClientLocalizationData under a driver named Client. They are used
        /// when a known driver's own entity has no text for a key.
        /// </summary>
        private readonly DynamicLocalizationEntity _clientLocalization;
        private readonly DynamicLocalizationParser _parser;

        #endregion

        #region Properties

        public static DynamicLocalizationManager Instance
        {
            get { return _instance; }
        }

        private object _lock = new object();

        /// <summary>
        /// The neutral English culture, which serves as the default language.
        /// </summary>
        private readonly CultureInfo DEFAULT_LACALIZATION = new CultureInfo("en");

        /// <summary>
        /// Read on every access, so the result depends on the calling thread's UI culture.
        /// </summary>
        private CultureInfo DesiredLocalization
        {
            get
            {
                return Thread.CurrentThread.CurrentUICulture;
            }
        }

        #endregion

        #region Constructor

        static DynamicLocalizationManager()
        {
            _instance = new DynamicLocalizationManager();
        }

        private DynamicLocalizationManager()
        {
            _localizedDriverCollection = new Dictionary<Driver, DynamicLocalizationEntity>();
            _parser = new DynamicLocalizationParser();
            _clientLocalization = new DynamicLocalizationEntity(new Driver("Client", "0.0", false));
        }

        #endregion

        #region Public Methods

        public void LoadLocalization(string path)
        {
            Log.Info("Loading localization " + DesiredLocalization.Name + " for path '" + path + "' is started");
            Stopwatch sw = Stopwatch.StartNew();

            var localizationLoadActions = new List<Action>();
            #region updating dictionary
            // Walks, for example, de-AT and then de, stopping before the invariant culture.
            // Because of the break, only the first culture that has a folder is queued.
            for (var loc = DesiredLocalization;
                !CultureInfo.InvariantCulture.Equals(loc);
                loc = loc.Parent)
            {
                Log.Debug("Looking for " + loc.Name + "...");

                if (IsLocalizationExists(path, loc))
                {
                    Log.Info("Localization " + loc.Name + " found.");
                    // The lambda captures this local instead of the for variable, which is shared
                    // across iterations.
                    var locCapturedByClosure = loc;
                    localizationLoadActions.Add(() => LoadLocalization(_localizedDriverCollection, path, locCapturedByClosure));
                    break;
                }

                Log.Warn("Localization " + loc.Name + " not found!");
            }
            #endregion
            #region Load default localization
            IDictionary<Driver, DynamicLocalizationEntity> defaultLocalization = null;
            // When the desired culture is English or a descendant such as en-US, the main
            // dictionary itself serves as the default. Otherwise English loads into a separate
            // dictionary.
            if (DEFAULT_LACALIZATION.IsEqualOrAncestor(this.DesiredLocalization) == false)
            {
                defaultLocalization = new Dictionary<Driver, DynamicLocalizationEntity>();
                localizationLoadActions.Add(() => LoadLocalization(defaultLocalization, path, DEFAULT_LACALIZATION));
            }
            else
            {
                defaultLocalization = _localizedDriverCollection;
            }
            #endregion

            // The two loads may run concurrently. Their per-file dictionary writes share _lock.
            Parallel.ForEach(localizationLoadActions, action =>
                                                        {
                                                            action.Invoke();
                                                        });

            // This runs after Parallel.ForEach returns, so both dictionaries are complete. When
            // both references are the same dictionary, each entity receives itself as default,
            // which leaves its data unchanged and only marks empty texts.
            foreach (var localization in _localizedDriverCollection)
            {
                DynamicLocalizationEntity defaultEntity;
                defaultLocalization.TryGetValue(localization.Key, out defaultEntity);

                localization.Value.SetDefaultValues(defaultEntity);
            }

            // Drivers that exist only in the English set are added unchanged.
            if (!ReferenceEquals(defaultLocalization, _localizedDriverCollection))
            {
                foreach (var kvp in defaultLocalization)
                {
                    if (!_localizedDriverCollection.ContainsKey(kvp.Key))
                    {
                       _localizedDriverCollection[kvp.Key] = kvp.Value;
                    }
                }
            }
            sw.Stop();
            Log.Info(string.Format("Loading localization for path '{0}' is finished in {1} ms", path, sw.ElapsedMilliseconds));
        }

        public void AddClientLocalizationData(string localizationKey, string text, string description)
        {
            _clientLocalization.AddLocalizationData(localizationKey, text, description);
        }

        public string GetLocalizationText(Driver driver, string localizationKey)
        {
            return getText(driver, localizationKey, (entity, key) => entity.GetTranslatedText(key));
        }

        public string GetLocalizationDescription(Driver driver, string localizationKey)
        {
            return getText(driver, localizationKey, (entity, key) => entity.GetTranslatedDescription(key));
        } 
        #endregion

        #region Private Methods

        private string getText(Driver driver, string localizationKey, Func<DynamicLocalizationEntity, string, string> getter)
        {
            GuardBl.ArgumentNotNull(driver, "driver");
            GuardBl.ArgumentNotNull(localizationKey, "localizationKey");
            var text = string.Empty;
            // An empty key returns an empty string without any lookup.
            if (localizationKey != string.Empty)
            {
                DynamicLocalizationEntity entity;
                if (_localizedDriverCollection.TryGetValue(driver, out entity))
                {
                    text = getter(entity, localizationKey);
                    if (string.IsNullOrEmpty(text))
                    {
                        // Client texts are consulted only for a driver that has an entity but
                        // lacks text for the key.
                        text = getter(_clientLocalization, localizationKey);
                    }
                }
                else
                {
                    // An unknown driver yields the key in angle brackets, for example "<Zoom>".
                    text = string.Format("<{0}>", localizationKey);
                }
            }

            return text;
        }

        #endregion Private Methods
        
        private void LoadLocalization(IDictionary<Driver, DynamicLocalizationEntity> localizingDictionary, string componentPath, CultureInfo localization)
        {
            //look for localizations in the specified path
            if (!IsLocalizationExists(componentPath, localization))
            {
                Log.Error("Localization " + localization.Name + " not found in the '" + componentPath + "'");
                return;
            }

            var localizationDirectoryPath = GetLocalisationDirectoryPath(componentPath, localization);


            // Only the top level of the culture folder is searched.
            var files = Directory.GetFiles(localizationDirectoryPath, LOCALIZATION_SEARCH_PATTERN, SearchOption.TopDirectoryOnly);
            Log.Debug(string.Format("Gonna parse {0} {1} files from {2}.", files.Length, LOCALIZATION_SEARCH_PATTERN, localizationDirectoryPath));

            Parallel.ForEach(files, fileName => 
            {
                using (var fs = File.OpenRead(fileName))
                {
                    try
                    {
                        DynamicLocalizationEntity entity;
                        // When the file's language differs, entity is null and the access below
                        // throws, so the file ends in the catch's log entry.
                        _parser.TryParse(fs, localization.Name, out entity);
                        // The lock serialises dictionary writes from the parallel file loop and
                        // from the other culture's concurrent load.
                        lock (_lock)
                        {
                            DynamicLocalizationEntity currEntity;
                            if (localizingDictionary.TryGetValue(entity.Driver, out currEntity))
                            {
                                currEntity.MergeEntity(entity);
                            }
                            else
                            {
                                localizingDictionary.Add(entity.Driver, entity); 
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing file is logged and skipped, and the remaining files still
                        // load.
                        Log.Error(ex, "[DynamicLocalizationManager]: LoadLocalization - can't parse localization file {0}", fileName);
                    }
                }
            });

            return;
        }

        private bool IsLocalizationExists(string componentPath, CultureInfo loc)
        {
            var path = GetLocalisationDirectoryPath(componentPath, loc);

            return Directory.Exists(path);
        }

        private string GetLocalisationDirectoryPath(string componentPath, CultureInfo loc)
        {
            // The folder is named after the culture, for example componentPath combined with
            // "de-DE".
            return Path.Combine(componentPath, loc.Name);
        }
    }
}
