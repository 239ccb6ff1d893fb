/*
 * Stores build properties as named string values in a dictionary keyed by name. Property rejects
 * null and can limit its value to an allowed list, which subclasses declare. PropertiesContext
 * rejects duplicate names in Add but replaces silently in Update. Adding a QcsvProperty picks its
 * 32-bit or 64-bit value from the Platform property, so Platform has to be added first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WixBuilderT4Lib.Qcsv;

namespace WixBuilderT4Lib.BuildProperties
{
    public interface IProperty
    {
        string PropertyName { get; }
        string StrValue { get; }
        bool TestStrValue(string value);
    }

    public class PropertiesContext : IEnumerable<IProperty>
    {
        public PropertiesContext()
        {
        }

        public PropertiesContext(IEnumerable<IProperty> properties) : this()
        {
            AddRange(properties);
        }

        /// <summary>
        /// Builds a new dictionary that holds the same property objects, so adding to or updating
        /// the copy leaves the original's entries unchanged.
        /// </summary>
        public PropertiesContext ShallowCopy()
        {
            return new PropertiesContext(_properties.Values);
        }

        public Platform GetPlatform()
        {
            // Throws through Get if no "Platform" entry exists, and throws InvalidCastException if
            // that entry is not a Platform instance.
            return (Platform)Get("Platform");
        }

        public string GetProjectDir()
        {
            return Get("ProjectDir").StrValue;
        }

        /// <summary>
        /// Use TryGetValue when the property may be missing; this throws instead.
        /// </summary>
        public IProperty Get(string propertyName)
        {
            if (!_properties.TryGetValue(propertyName, out IProperty result))
                throw new Exception("PropertiesContext doesn't contains propertyName='" + propertyName + "'");

            return result;
        }

        public bool TryGetValue(string propertyName, out IProperty property)
        {
            return _properties.TryGetValue(propertyName, out property);
        }

        public void AddRange(IEnumerable<IProperty> properties)
        {
            foreach (IProperty property in properties)
                Add(property);
        }

        /// <summary>
        /// Names are compared with the default string comparer, so "platform" and "Platform" are
        /// different keys.
        /// </summary>
        public void Add(IProperty property)
        {
            string propertyName = property.PropertyName;
            if (_properties.ContainsKey(propertyName))
                throw new Exception("PropertiesContext already contains '" + propertyName + "'.");

            _properties.Add(propertyName, property);
        }

        public void Add(QcsvProperty qcsvProperty)
        {
            // GetPlatform throws unless a Platform was added to this context earlier.
            Property property = new Property(qcsvProperty, GetPlatform());
            Add(property);
        }

        public void Update(IProperty property)
        {
            // Inserts when the name is new; otherwise it replaces the existing entry without a
            // check.
            _properties[property.PropertyName] = property;
        }

        public IEnumerator<IProperty> GetEnumerator()
        {
            return _properties.Values.Cast<IProperty>().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }


        readonly Dictionary<string, IProperty> _properties = new Dictionary<string, IProperty>();
    }

    public class Property : IProperty
    {
        /// <summary>
        /// The value is chosen from the platform, e.g. Value64bitStr when the Platform value is
        /// "x64".
        /// </summary>
        public Property(QcsvProperty qcsvProperty, Platform platform)
            : this(qcsvProperty.PropertyName, platform.IsWin64
                ? qcsvProperty.Value64bitStr
                : qcsvProperty.Value32bitStr
            )
        {

        }

        public Property(string propertyName, string strValue)
        {
            // A null value is rejected, but an empty string is accepted.
            if (strValue == null)
                throw new Exception("Property .ctor error: strValue==null for property '" + propertyName + "'");

            // PropertyName is set before validation because the error message built through
            // ToString includes it.
            PropertyName = propertyName;
            StrValue     = CheckAndNormalizeValue(strValue);
        }

        protected struct AllowedStrValue
        {
            public string     StrValue;
            public StringComparison Comparison;
        }

        /// <summary>
        /// An empty list, the default, means any string is accepted unchanged.
        /// </summary>
        protected virtual AllowedStrValue[] AllowedStrValues { get => new AllowedStrValue[] { }; }

        /// <summary>
        /// Returns the spelling of the allowed entry that matched, not the input; an entry "x64"
        /// with OrdinalIgnoreCase would turn "X64" into "x64".
        /// </summary>
        private string CheckAndNormalizeValue(string strValue)
        {
            if (AllowedStrValues.Length == 0)
                return strValue;

            AllowedStrValue allowedStrValue         = AllowedStrValues.FirstOrDefault(a => a.StrValue.Equals(strValue, a.Comparison));
            // FirstOrDefault returns the all-default struct when nothing matches, so comparing
            // with default(AllowedStrValue) detects "not found".
            bool            notFoundAllowedStrValue = allowedStrValue.Equals(default(AllowedStrValue));

            if (notFoundAllowedStrValue)
            {
                string allowed = Environment.NewLine
                                 + string.Join("," + Environment.NewLine
                                               , AllowedStrValues.Select(a => $"'{a.StrValue}', {a.Comparison}")
                                 )
                                 + Environment.NewLine;

                throw new Exception($"Invalid strValue '{strValue}' for '{this}' property. AllowedStrValues=[{allowed}].");
            }

            return allowedStrValue.StrValue;
        }

        public string StrValue { get; }
        public string PropertyName { get; }

        public virtual bool TestStrValue(string value)
        {
            // Plain ordinal equality against the normalized stored value; subclasses may override
            // it.
            return StrValue == value;
        }

        public override string ToString()
        {
            return "<" + this.GetType().Name + ": PropertyName=" + PropertyName + ">";
        }
    }
}
