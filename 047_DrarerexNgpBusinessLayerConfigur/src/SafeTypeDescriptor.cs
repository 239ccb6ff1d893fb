/*
 * Serializes TypeDescriptor property lookups behind one static lock and adds name searches over
 * the resulting collections. A search first tries an exact match, then falls back to every
 * descriptor that UnitProperty.IsEqualsName treats as equal. A caller can narrow several such
 * matches by parent prefixes.
 */
using garvito.ngp.Common;
using garvito.ngp.Common.Logging;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    internal static class SafeTypeDescriptor
    {
        private static readonly object _syncObject = new object();
        /// <summary>
        /// Only fetching the collection is locked; the Find overloads search the returned
        /// collection outside the lock.
        /// </summary>
        public static PropertyDescriptorCollection GetProperties(object component)
        {
            lock (_syncObject)
            {
                return TypeDescriptor.GetProperties(component);
            }
        }

        public static PropertyDescriptor Find(object component, string name)
        {
            var propertyDescriptorCollection = GetProperties(component);            
            return Find(propertyDescriptorCollection, name);            
        }

        /// <summary>
        /// An exact, case-sensitive match wins. Otherwise the first loosely equal descriptor is
        /// returned, with all candidate names logged when there are several, and null when there
        /// are none.
        /// </summary>
        public static PropertyDescriptor Find(PropertyDescriptorCollection collection, string name)
        {
            var property = collection.Find(name, false);
            if (property != null)
            {
                return property;
            }

            var propertyIsNotFoundInTheItsClass = findAll(collection, name);
            if (propertyIsNotFoundInTheItsClass != null && propertyIsNotFoundInTheItsClass.Any())
            {
                if (propertyIsNotFoundInTheItsClass.Count() > 1)
                {
                    var logMessage = new StringBuilder();
                    foreach (var descriptor in propertyIsNotFoundInTheItsClass)
                    {
                        logMessage.AppendFormat("'{0}',", descriptor.Name);
                    }
                    // Drops the trailing comma, so names A and B are logged as 'A','B'.
                    logMessage.Remove(logMessage.Length - 1, 1);

                    Log.Info("Founded more than one property with same names <{0}>: {1}", name, logMessage);
                }               
                return propertyIsNotFoundInTheItsClass.First();
            }          

            return null;
        }

        /// <summary>
        /// With a null or empty prefix list this is plain Find; otherwise the exact-match step is
        /// skipped. Several loose matches are narrowed to the first whose name equals a prefix, a
        /// slash and the name. For example, prefixes ["Video"] and name "Rate" pick "Video/Rate",
        /// or give null if no candidate has that name.
        /// </summary>
        public static PropertyDescriptor Find(PropertyDescriptorCollection collection, string name, IList<string> availablePrefixParentUnitProperty)
        {
            if (availablePrefixParentUnitProperty == null || availablePrefixParentUnitProperty.Count == 0)
            {
                return Find(collection, name);
            }

            var propertyIsNotFoundInTheItsClass = findAll(collection, name);
            if (!propertyIsNotFoundInTheItsClass.Any())
            {
                return null;
            }

            if (propertyIsNotFoundInTheItsClass.Count() == 1)
            {
                return propertyIsNotFoundInTheItsClass.First();
            }
   
            var fullPropertyNames = new List<string>(availablePrefixParentUnitProperty.Count);
            fullPropertyNames.AddRange(availablePrefixParentUnitProperty.Select(parentPrefix => string.Format("{0}{1}{2}", parentPrefix, "/", name)));

            return propertyIsNotFoundInTheItsClass.FirstOrDefault(propertyDescriptor => fullPropertyNames.Contains(propertyDescriptor.Name));
        }

        private static IEnumerable<PropertyDescriptor> findAll(PropertyDescriptorCollection collection, string name)
        {
            // ToList fixes the result, so Any, Count and First do not re-run the filter.
            return collection
                .Cast<PropertyDescriptor>()
                .Where(descriptor => UnitProperty.IsEqualsName(descriptor.Name, name))
                .ToList();
        }
    }
}
