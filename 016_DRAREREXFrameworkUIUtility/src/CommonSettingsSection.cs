/*
 * Configuration section with one optional CultureName attribute, read and written through the base
 * property bag and defaulting to an empty string.
 */
using System;
using System.Configuration;

namespace DRAREREX.Framework.UI.Utility
{
    public class CommonSettingsSection : ConfigurationSection
    {
        [ConfigurationProperty("CultureName", DefaultValue = "", IsRequired = false, IsKey = false)]
        public String CultureName
        {
            get
            {
                return ((String)(base["CultureName"]));
            }
            set
            {
                base["CultureName"] = value;
            }
        }
    }
}
