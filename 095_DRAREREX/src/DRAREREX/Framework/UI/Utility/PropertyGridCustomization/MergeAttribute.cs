using System;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>How the values of several selected objects make one value in the property grid.</summary>
    public enum MergeOperation
    {
        /// <summary>One value where all objects agree, none otherwise.</summary>
        ValueOperation,

        /// <summary>The collections of all objects are combined.</summary>
        CollectionOperation,
    }

    /// <summary>
    /// Says how the property it marks is shown and edited when several objects are selected at once.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class MergeAttribute : Attribute
    {
        public MergeOperation Operation { get; set; }
    }
}
