/*
 * Moves the default of a TV standard property to the standard mapped to the machine's region, but
 * only when the declared default is NTSC or PAL. The mapping comes from the appSettings of the
 * per-user roaming-and-local exe configuration, keyed by the current region name, and is cached in
 * a static field. CorrectTvStandardProperty loads it lazily through getTvStandardByCountry if
 * InitTvStandardByCountry has not already run.
 */
using System;
using System.Configuration;
using System.Globalization;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo
{
    /// <summary>
    /// Класс для поддержки переключения значения TV System по умолчанию в зависимости от того,
    /// где задан регион.
    /// Если регион задан в НТСК-пространстве, то значением по умолчанию 
    /// свойства TV System будет NTSC, иначе PAL
    /// </summary>
    public static class TvStandardCorrector
    {
        /// <summary>
        /// Null means not loaded yet; an empty string means the region has no mapping, which leaves
        /// properties unchanged.
        /// </summary>
        static string _tvStandardByCountry; 

        public static void InitTvStandardByCountry()
        {
            // Get the mapped configuration file.
            System.Configuration.Configuration config =
              ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);

            // The key is RegionInfo.CurrentRegion.Name, a two-letter code such as "US". A missing
            // entry or a null value is stored as empty, so later calls do not reload.
            KeyValueConfigurationElement ele = config.AppSettings.Settings[RegionInfo.CurrentRegion.Name];
            if (ele != null)
            {
                _tvStandardByCountry = ele.Value;
                if (_tvStandardByCountry == null)
                {
                    _tvStandardByCountry = string.Empty;
                }
            }
            else
            {
                _tvStandardByCountry = string.Empty;
            }
        }

        public static void CorrectTvStandardProperty(EnumeratedUnitProperty tvStandardEnumProperty)
        {
            // The default is cast to string, so the property must carry a string default.
            string defaultValue = (string)tvStandardEnumProperty.DefaultValue;
            if (isDefaultTvStandardNtsc(defaultValue) || isDefaultTvStandardPal(defaultValue))
            {
                string countryTvStandard = getTvStandardByCountry();

                if (!string.IsNullOrEmpty(countryTvStandard))
                {
                    // The comparison ignores case, so a default of "pal" and a mapping of "PAL"
                    // count as equal and nothing changes. With default "PAL" and mapping "NTSC",
                    // the default becomes "NTSC" and only the value whose text matches "NTSC" gets
                    // IsDefaultValue set.
                    if (0 != string.Compare(defaultValue, countryTvStandard, StringComparison.InvariantCultureIgnoreCase))
                    {
                        tvStandardEnumProperty.DefaultValue = countryTvStandard;
                        foreach (var propertyValue in tvStandardEnumProperty.Values)
                        {
                            if ((0 == string.Compare((string)propertyValue.Value, countryTvStandard, StringComparison.InvariantCultureIgnoreCase)))
                            {
                                propertyValue.IsDefaultValue = true;
                            }
                            else
                            {
                                propertyValue.IsDefaultValue = false;
                            }
                        }
                    }
                }
            }
        }

        private static string getTvStandardByCountry()
        {
            // No locking neccessary - see http://blogs.msdn.com/b/ericlippert/archive/2014/06/05/comparing-reading-and-writing-reference-assignments.aspx
            if (_tvStandardByCountry == null)
            {
                InitTvStandardByCountry();
            }

            return _tvStandardByCountry;
        }

        private static bool isDefaultTvStandardNtsc(string defaultValue)
        {
            return (0 == string.Compare(defaultValue, "ntsc", StringComparison.InvariantCultureIgnoreCase));
        }

        private static bool isDefaultTvStandardPal(string defaultValue)
        {
            return (0 == string.Compare(defaultValue, "pal", StringComparison.InvariantCultureIgnoreCase));
        }
    }
}
