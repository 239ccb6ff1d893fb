namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.Terms
{
    /// <summary>
    /// Helper class for building names of aux properties 
    /// </summary>
    public static class PropertyNameBuilder
    {
        /// <summary>
        /// Suffix of the property name which represents a reference on composite property
        /// </summary>
        public const string refSufix = "Ref";

        #region MakeXXXName, MakeXXXName

        /// <summary>
        /// Returns name of the MaximumValueRange property based on name of the property 
        /// </summary>
        /// <param name="propertyName">name of the property</param>
        /// <returns>new names</returns>
        public static string MakeMaximumValueRangeName(string propertyName)
        {
            // Appends the suffix with no separator. For example, "Gain" becomes
            // "GainMaximumValueRange". The same scheme applies to every method below, so a changed
            // suffix breaks name lookups that rely on it.
            return propertyName + "MaximumValueRange";
        }

        /// <summary>
        /// Returns name of the MinimumValueRange property based on name of the property 
        /// </summary>
        /// <param name="propertyName">name of the property</param>
        /// <returns>new names</returns>
        public static string MakeMinimumValueRangeName(string propertyName)
        {
            // For example, "Gain" becomes "GainMinimumValueRange".
            return propertyName + "MinimumValueRange";
        }

        /// <summary>
        /// Returns name of the DefaultValue property based on name of the property 
        /// </summary>
        /// <param name="propertyName">name of the property</param>
        /// <returns>new names</returns>
        public static string MakeDefaultValueName(string propertyName)
        {
            // For example, "Gain" becomes "GainDefaultValue".
            return propertyName + "DefaultValue";
        }

        /// <summary>
        /// Returns name of the ReadOnly property based on name of the property 
        /// </summary>
        /// <param name="propertyName">name of the property</param>
        /// <returns>new names</returns>
        public static string MakeReadOnlyName(string propertyName)
        {
            // For example, "Gain" becomes "GainReadOnly".
            return propertyName + "ReadOnly";
        }

        /// <summary>
        /// Returns name of the Visible property based on name of the property 
        /// </summary>
        /// <param name="propertyName">name of the property</param>
        /// <returns>new names</returns>
        public static string MakeVisibleName(string propertyName)
        {
            // For example, "Gain" becomes "GainVisible".
            return propertyName + "Visible";
        }

        /// <summary>
        /// Returns name of the Enabled property based on name of the property 
        /// </summary>
        /// <param name="propertyName">name of the property</param>
        /// <returns>new names</returns>
        public static string MakeEnabledName(string propertyName)
        {
            // For example, "Gain" becomes "GainEnabled".
            return propertyName + "Enabled";
        }

        /// <summary>
        /// Returns name of the AllowedValues property based on name of the property 
        /// </summary>
        /// <param name="propertyName">name of the property</param>
        /// <returns>new names</returns>
        public static string MakeValueEnumName(string propertyName)
        {
            // The suffix is "ValueEnum", not "AllowedValues". For example, "Gain" becomes
            // "GainValueEnum".
            return propertyName + "ValueEnum";
        }

        #endregion
    }
}
