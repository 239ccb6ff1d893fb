/*
 * Maps a configuration element holding a collection of integer entity entries and two integer
 * overlay settings. Each value is read and written through the base ConfigurationElement indexer
 * under its attribute name.
 */
using System.Configuration;

namespace DRAREREX.Framework.UI.Utility
{
    public class SubtitleCastElement : ConfigurationElement
    {
        /// <summary>
        /// Marked as the default collection, so Entity items sit directly inside this element with
        /// no Details wrapper around them.
        /// </summary>
        [ConfigurationProperty("Details", IsDefaultCollection = true)]
        [ConfigurationCollection(typeof(SubtitleInfoEntityElement), AddItemName = "Entity")]
        public SubtitleCastElementCollection Details
        {
            get => (SubtitleCastElementCollection)base["Details"];
            set => base["Details"] = value;
        }

        [ConfigurationProperty("mainOverlayMethod", DefaultValue = 0)]
        public int MainOverlayMethod
        {
            get => (int)base["mainOverlayMethod"];
            set => base["mainOverlayMethod"] = value;
        }

        [ConfigurationProperty("eventSourceOverlayMethod", DefaultValue = 0)]
        public int EventSourceOverlayMethod
        {
            get => (int)base["eventSourceOverlayMethod"];
            set => base["eventSourceOverlayMethod"] = value;
        }
    }
}
