/*
 * Holds the scheduler's repeat interval and url in the StarterServiceConfig configuration section
 * and can write them back to the executable's config file. Instance looks the section up through
 * ConfigurationManager on every read. Save opens the exe configuration, creates the section if it
 * is absent, copies this object's values into it and forces a full save.
 */
using System;
using System.Configuration;
using System.Security;

namespace DRAREREX.Reporting.SchedulerService
{
    internal class StarterServiceConfigSection : System.Configuration.ConfigurationSection
    {
        private const string SectionName = "StarterServiceConfig";

        /// <summary>
        /// Read as a timer interval in milliseconds, so the default of 5000 means five seconds.
        /// </summary>
        [ConfigurationProperty("RepeatInterval", IsRequired = true, DefaultValue = 5000)]
        public Int32 RepeatInterval
        {
            get { return (Int32)base["RepeatInterval"]; }
            set { base["RepeatInterval"] = value; }
        }

        [ConfigurationProperty("url", IsRequired = true, DefaultValue = "http://127.0.0.1:8080/Reports")]
        public String Url
        {
            get { return (String)base["url"];  }
            set { base["url"] = value; }
        }

        public static StarterServiceConfigSection Instance
        {
            get
            {
                try
                {
                    return (StarterServiceConfigSection)ConfigurationManager.GetSection(StarterServiceConfigSection.SectionName);
                }
                catch (SecurityException)
                {
                    // A SecurityException while reading the configuration yields null instead of
                    // propagating.
                    return null;
                }
            }
        }

        internal void Save()
        {

            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

            StarterServiceConfigSection section = (StarterServiceConfigSection)config.Sections[StarterServiceConfigSection.SectionName];
            // If the file has no such section, a new one is registered under the same name before
            // the values are copied.
            if (section == null)
            {
                section = new StarterServiceConfigSection();
                config.Sections.Add(StarterServiceConfigSection.SectionName, section);
            }
            section.RepeatInterval = this.RepeatInterval;
            section.Url = this.Url;
            // ForceSave writes the section even when no value has changed.
            section.SectionInformation.ForceSave = true;
            config.Save(ConfigurationSaveMode.Full);
        }
    }
}
