/*
 * Copies public state from one object to another of the same static type through reflection. It
 * copies writable public properties first, then public fields, all as a shallow copy.
 */
using System;
using System.Reflection;

namespace DRAREREX.Intellect.DataTypes.Extensions
{
    public static class ClassManipulate
    {
        /// <summary>
        /// Members come from typeof(T), not the runtime type. Members declared only on a subclass
        /// are skipped, and reference values end up shared between source and target.
        /// </summary>
        public static void CopyAll<T>(this T source, T target)
        {
            Type objType = typeof(T);

            foreach (PropertyInfo prop in objType.GetProperties())
            {
                PropertyInfo property = objType.GetProperty(prop.Name);

                // Read-only properties are skipped rather than causing an exception.
                if (property.CanWrite)
                {
                    property.SetValue(target, prop.GetValue(source, null), null);
                }
            }

            foreach (FieldInfo prop in objType.GetFields())
            {
                FieldInfo field = objType.GetField(prop.Name);
                field.SetValue(target, prop.GetValue(source));
            }
        }
    }
}
