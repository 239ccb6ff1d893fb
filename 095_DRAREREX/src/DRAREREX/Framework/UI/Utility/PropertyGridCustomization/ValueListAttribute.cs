using System;
using System.Collections;
using System.Linq;
using System.Reflection;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// Where the property grid takes the values offered for the property it marks: the member
    /// MemberName of SourceType. A static method is called with MemberType and gives the values;
    /// otherwise the member is read on each item, and MemberType is the type of what it gives.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ValueListAttribute : Attribute
    {
        public ValueListAttribute(Type sourceType)
        {
            SourceType = sourceType;
        }

        public Type SourceType { get; }

        public string MemberName { get; set; }

        public Type MemberType { get; set; }

        /// <summary>
        /// The values of a static method MemberName(Type) of SourceType; null when SourceType has
        /// no such method.
        /// </summary>
        public IList GetValues()
        {
            var method = SourceType.GetMethod(MemberName, BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(Type) }, null);
            return (method?.Invoke(null, new object[] { MemberType }) as IEnumerable)?.Cast<object>().ToList();
        }
    }
}
