/*
 * Filters vendor and model names against include and exclude lists parsed from semicolon-separated
 * strings, where a non-empty include list overrides exclusion.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDeviceControlls
{
    public static class DevicesFilter
    {
        /// <summary>
        /// Include wins: with include ["A"] and exclude ["A"], input ["A","B"] yields ["A"].
        /// </summary>
        private static IEnumerable<string> Filter(IEnumerable<string> collection, string[] include, string[] exclude)
        {
            if (include.Length != 0)
            {
                // Where defers evaluation until the result is enumerated.
                return collection.Where(name => include.Contains(name));
            }
           
            return collection.Where(name => !exclude.Contains(name));
        }

        public static IEnumerable<string> FilterVendor(IEnumerable<string> vendors)
        {
            return Filter(vendors, SplitBySemicolon(""), SplitBySemicolon(""));
        }

        public static IEnumerable<string> FilterModel(IEnumerable<string> models)
        {
            return Filter(models, SplitBySemicolon(""), SplitBySemicolon(""));
        }

        public static string[] SplitBySemicolon(string str)
        {
            // Empty entries are dropped, so "a;;b;" gives ["a","b"].
            return str.Split(new [] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        } 
    }
}
