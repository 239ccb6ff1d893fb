/*
 * Backs a property-grid entry whose value is a string array. When the user sets it, each entry is
 * trimmed and blank ones are dropped. The cleaned array is kept as the descriptor's own value and
 * is also written to the wrapped unit under the property name as one string. That string is JSON
 * text, or an empty string when no entries remain. A nested collection converter turns a string
 * array into display text using the same serialization.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

#nullable enable

namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    public class TextEventSourceBeginEndWordsPropertyDescriptor : ValuePropertyDescriptor
    {
        private readonly IUnitTypeDescriptor _textEventSource;

        private TextEventSourceBeginEndWordsPropertyDescriptor(string name, IUnitTypeDescriptor textEventSource, object value, Attribute[] attributes)
            : base(name, value, typeof(string[]), attributes)
        {
            _textEventSource = textEventSource;
        }

        public override void SetValue(object? component, object? value)
        {
            // Whenever the conversion yields null, an empty array is used, so the trimming below
            // never runs on a null array.
            var array = value.As<string[]>() ?? Array.Empty<string>();
            // For example, { " a ", "", "   " } becomes { "a" }, because entries that are empty
            // after trimming are removed.
            array = array.Select(item => item.Trim()).Where(item => item.Length > 0).ToArray();
            base.SetValue(component, array);
            _textEventSource.SetPropertyValue(Name, serializeStringArray(array));
        }

        /// <summary>
        /// An empty array is stored as an empty string rather than "[]", so clearing every entry
        /// clears the stored property.
        /// </summary>
        private static string serializeStringArray(string[] stringArray) =>
            stringArray.Length == 0 ? "" : JsonConvert.SerializeObject(stringArray);

        private class StringArrayTypeConverter : CollectionConverter
        {
            public override object? ConvertTo(ITypeDescriptorContext? context, CultureInfo? culture, object? value,
                Type destinationType)
            {
                if (destinationType == null)
                    throw new ArgumentNullException(nameof(destinationType));
                if (destinationType == typeof(string) && value is string[] array)
                    return serializeStringArray(array);
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }
    }
}
