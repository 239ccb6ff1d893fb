using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.Utility;
using Drarerex.Ngp.BusinessLayer.Configuration;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Global;

namespace DRAREREX.System.Configuration.Controllers.Devices.UnattachedIpDevices
{
    /// <summary>
    /// The older set-up command's calls on a camera and its zone's rules, made from their current members.
    /// </summary>
    internal static class InstallerCameraExtensions
    {
        const string FOLDER_PROPERTY = "Folder";

        /// <summary>
        /// The channels a binding of the camera records: the given video channels (all the camera's video streams
        /// when none are given) and the camera's microphones.
        /// </summary>
        public static IEnumerable<string> GetChannelsForArchive(this ICamera camera, IEnumerable<string> videoChannels = null)
        {
            return (videoChannels ?? camera.VideoStreamAccessPoints).Concat(camera.Equipment.Microphones.Select(m => m.Name)).ToList();
        }

        /// <summary>
        /// The value of the camera's folder setting.
        /// </summary>
        public static ISettingsPropertyValue GetFolderPropertyValue(this ICamera camera)
        {
            var settings = camera.As<IConfigurable>().GetSettings();
            return settings.PropertiesValue[settings.GetPropertyByName(FOLDER_PROPERTY)];
        }

        /// <summary>
        /// The macro the zone's rules of the timetable hold; null when they hold none.
        /// </summary>
        public static Macro GetRulesForTimezone(this IDictionary<Timezone, DetectorAutoRules> autoRules, Timezone timezone)
        {
            DetectorAutoRules rules;
            return autoRules.TryGetValue(timezone, out rules) && rules.Actions != null ? rules.Actions.OfType<Macro>().FirstOrDefault() : null;
        }

        /// <summary>
        /// Puts the macro in place of the one the timetable's rules hold, keeping their other actions.
        /// </summary>
        public static void SetRulesForTimezone(this IDictionary<Timezone, DetectorAutoRules> autoRules, Timezone timezone, Macro macro)
        {
            DetectorAutoRules rules;
            var actions = autoRules.TryGetValue(timezone, out rules) && rules.Actions != null
                ? rules.Actions.Where(action => !(action is Macro)).ToList()
                : new List<object>();
            actions.Add(macro);
            autoRules[timezone] = new DetectorAutoRules { Actions = actions };
        }
    }
}
