/*
 * Reads and writes POS report settings. The constructor opens the web configuration stored under
 * App_Data/Pos, LayoutNumber reads the layoutNumber app setting or stages a new value, and Save
 * writes staged changes back. GetKnownFunctions separately loads a JSON list that maps known
 * function ids to function numbers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Configuration;
using System.Web.Configuration;
using System.Web;
using Newtonsoft.Json;

namespace DRAREREX.Reporting.Pos.Code
{
    class PosConfigurationManager
    {

        #region Inner Types
        /// <summary>
        /// Shape of one element of the JSON array, for example {"known-id": "login",
        /// "function-number": 5}.
        /// </summary>
        private class KnownFunctionItem
        {
            [JsonProperty("known-id")]
            public string Id { get; set; }
            [JsonProperty("function-number")]
            public int FunctionNumber { get; set; }
        }
        #endregion

        private System.Configuration.Configuration _configurationFile;

        public PosConfigurationManager()
        {
            _configurationFile = WebConfigurationManager.OpenWebConfiguration(configVirtualPath);
        }

        private static string knownFunctionsPath
        {
            get
            {
                return HttpRuntime.AppDomainAppPath + @"/App_Data/Pos/known-functions.json";
            }
        }

        /// <summary>
        /// Any failure, such as a missing file, invalid JSON, a literal null that leaves functions
        /// null, or a repeated id that makes ToDictionary throw, falls back to the fixed list of
        /// ids, all mapped to 0.
        /// </summary>
        public Dictionary<string, int> GetKnownFunctions()
        {
            try
            {
                var content = File.ReadAllText(knownFunctionsPath, Encoding.UTF8);
                var functions = JsonConvert.DeserializeObject<IEnumerable<KnownFunctionItem>>(content);
                return functions.ToDictionary(k => k.Id, v => v.FunctionNumber);
            }
            catch (Exception)
            {
                return new Dictionary<string, int>
                {
                    { "print_document", 0 },
                    { "payment", 0 },
                    { "change_item_price_in_the_document", 0},
                    { "add_item", 0 },
                    { "login", 0 },
                    { "logout", 0 },
                    { "start_check", 0 },
                    { "annulate_check", 0 },
                    { "annulate_item", 0 },
                    { "total_check", 0 }
                };
            }
        }
        private static string configVirtualPath
        {
            get
            {
                // The trailing slash is trimmed from AppDomainAppVirtualPath so the result has a
                // single slash: "/" becomes "/App_Data/Pos/" and "/shop" becomes
                // "/shop/App_Data/Pos/".
                return HttpRuntime.AppDomainAppVirtualPath?.TrimEnd('/') + @"/App_Data/Pos/";
            }
        }

        private static string LAYOUT_NUMBER = "layoutNumber";
        
        public void Save()
        {
            // Minimal mode writes only the settings that were modified.
            _configurationFile.Save(ConfigurationSaveMode.Minimal);
        }

        /// <summary>
        /// A missing setting reads as 0, while a value that is not an integer makes int.Parse
        /// throw.
        /// </summary>
        public int LayoutNumber
        {
            get
            {
                if (_configurationFile.AppSettings.Settings[LAYOUT_NUMBER] == null)
                    return 0;
                return int.Parse(_configurationFile.AppSettings.Settings[LAYOUT_NUMBER].Value);
            }
            set
            {
                // Changes the existing setting, or adds it when the key is absent.
                // Nothing is persisted until Save is called.
                if (_configurationFile.AppSettings.Settings[LAYOUT_NUMBER] == null)
                    _configurationFile.AppSettings.Settings.Add(LAYOUT_NUMBER, value.ToString());
                else
                    _configurationFile.AppSettings.Settings[LAYOUT_NUMBER].Value = value.ToString();
            }
        }
    }
}
