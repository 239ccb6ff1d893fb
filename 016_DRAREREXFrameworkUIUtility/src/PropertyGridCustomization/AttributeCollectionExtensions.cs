using System;
using System.ComponentModel;
using System.Linq;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    public static class AttributeCollectionExtensions
    {
        /// <summary>
        /// The first attribute of type T in the collection, or null when it has none (unlike the
        /// collection's indexer, which gives the attribute's default then).
        /// </summary>
        public static T GetAttributeOfType<T>(this AttributeCollection attributes) where T : Attribute
        {
            return attributes.OfType<T>().FirstOrDefault();
        }
    }
}
