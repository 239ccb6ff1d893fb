using System;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// A value with the text that the property grid shows for it.
    /// </summary>
    [Serializable]
    public class SerializableValuePair
    {
        public SerializableValuePair(object value, string displayName)
        {
            Value = value;
            DisplayName = displayName;
        }

        public object Value { get; }

        public string DisplayName { get; }

        public override string ToString() => DisplayName;
    }
}
