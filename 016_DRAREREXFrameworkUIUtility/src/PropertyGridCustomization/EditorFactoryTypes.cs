using System;
using System.ComponentModel;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    // The editor factory, editors, converters and lookup attributes that EditorFactory attributes and their
    // neighbours name on a descriptor's own properties (026's LdapTypeDescriptor). This client's grid shows the
    // descriptor's property cache, not those properties, so it reads none of them: they are named, never called.

    /// <summary>
    /// Makes the editor controls an EditorFactory attribute names.
    /// </summary>
    public class FactoryWPFControl
    {
    }

    /// <summary>
    /// Editor of a single-line or multi-line text value.
    /// </summary>
    public class StringTypeEditor
    {
    }

    /// <summary>
    /// Editor of a whole number.
    /// </summary>
    public class ClassicIntTypeEditor
    {
    }

    /// <summary>
    /// Editor that picks one value from a lookup list.
    /// </summary>
    public class LookupTypeEditor
    {
    }

    /// <summary>
    /// Editor that picks several referenced objects.
    /// </summary>
    public class MultipleReferenceTypeEditor
    {
    }

    /// <summary>
    /// Shows the objects a list of references points at.
    /// </summary>
    public class ReferenceTypeConverter : TypeConverter
    {
    }

    /// <summary>
    /// Shows a boolean as yes or no.
    /// </summary>
    public class YesNoBooleanConverter : LocalizableBooleanTypeConverter
    {
    }

    /// <summary>
    /// Names the property of the same object that lists a lookup editor's choices.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class LookupValuesPropertyNameAttribute : Attribute
    {
        public LookupValuesPropertyNameAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; }
    }

    /// <summary>
    /// Marks a property whose values are shown by their localized names.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ValueLocalizedAttribute : Attribute
    {
    }
}
