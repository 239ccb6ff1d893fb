/*
 * Holds SubtitleInfoEntityElement items keyed by their integer Value; SetEntities replaces the
 * whole content from a sequence of ints.
 */
using System.Collections.Generic;
using System.Configuration;

namespace DRAREREX.Framework.UI.Utility
{
    [ConfigurationCollection(typeof(SubtitleInfoEntityElement))]
    public class SubtitleCastElementCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new SubtitleInfoEntityElement();
        }

        public new SubtitleInfoEntityElement this[string name]
        {
            get => (SubtitleInfoEntityElement)BaseGet(name);
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((SubtitleInfoEntityElement)element).Value;
        }

        public void SetEntities(IEnumerable<int> entities)
        {
            // Cleared first, so the result holds only the given values; a null sequence throws
            // after the clear has already emptied the collection.
            BaseClear();
            foreach(var entity in entities)
            {
                BaseAdd(new SubtitleInfoEntityElement() { Value = entity });
            }
        }

        /// <summary>
        /// Passes throwIfExists false, so adding a value that is already present does not throw; a
        /// repeated value in SetEntities therefore leaves a single entry for that key.
        /// </summary>
        protected override void BaseAdd(ConfigurationElement element)
        {
            base.BaseAdd(element, throwIfExists: false);
        }

        public void Clear()
        {
            BaseClear();
        }
    }
}
