/*
 * A configuration element carrying one required integer attribute, value, which its collection
 * also uses as the element's key.
 */
using System.Configuration;

namespace DRAREREX.Framework.UI.Utility
{
    public class SubtitleInfoEntityElement : ConfigurationElement
    {
        [ConfigurationProperty("value", DefaultValue = 0, IsRequired = true)]
        public int Value
        {
            get => (int)base["value"];
            set => base["value"] = value;
        }
    }
}
