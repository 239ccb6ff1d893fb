/*
 * Provides one fixed instance per EJournalSeverity value, each pairing the id with a display name
 * from the string resources. The resource key is "SystemMessageSeverity_" plus the enum name. The
 * static constructor builds all of them into Values, keyed by id, and the private constructor
 * allows no other instances. JournalFilter compares a selection's length with Values.Count to tell
 * whether every severity is chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.BusinessLayer.Contracts.Journals
{
    public class JournalsGuiSeverity
    {
        private const string SYSTEM_MESSAGE_SEVERITY_PREFIX = "SystemMessageSeverity_";
        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<JournalsGuiSeverity>();
        
        private JournalsGuiSeverity(EJournalSeverity id)
        {
            Id = id;
            LocalizedName = getLocalizedSeverityName(id);
        }

        public static IDictionary<EJournalSeverity, JournalsGuiSeverity> Values { get; }

        static JournalsGuiSeverity()
        {
            var list = new List<JournalsGuiSeverity>();

            foreach (EJournalSeverity severity in Enum.GetValues(typeof(EJournalSeverity)))
            {
                list.Add(new JournalsGuiSeverity(severity));
            }

            Values = list.ToDictionary(s => s.Id);
        }

        public EJournalSeverity Id { get; private set; }

        public string LocalizedName { get; private set; }

        private static string getLocalizedSeverityName(EJournalSeverity systemSeverity)
        {
            // Names are resolved once, at type initialization, in the resource culture in effect
            // then.
            string resourceKey = SYSTEM_MESSAGE_SEVERITY_PREFIX + systemSeverity.ToString();
            string localizedName = Framework.UI.LocalizableResources.StringResources.ResourceManager
                .GetString(resourceKey, Framework.UI.LocalizableResources.StringResources.Culture);

            if (!string.IsNullOrEmpty(localizedName))
            {
                return localizedName;
            }

            // A missing or empty resource is logged, and the plain enum name is used instead, so
            // LocalizedName is never empty.
            Log.Error($"Unable to get localized string to system message severity '{systemSeverity}'.");
            return systemSeverity.ToString();
        }

        public override string ToString()
        {
            return LocalizedName;
        }
    }
}
