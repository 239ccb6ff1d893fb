/*
 * Attribute holding a maximum character count, which MaximumStringLengthValidator reads to cut
 * longer strings down to it.
 */
using System;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    public class MaximumStringLengthAttribute : Attribute
    {
        public MaximumStringLengthAttribute(int maximumLength)
        {
            MaximumLength = maximumLength;
        }

        public int MaximumLength { get; }
    }
}
