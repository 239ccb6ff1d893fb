/*
 * Counts case-insensitive matches of a string among an array's elements.
 */
using System;

namespace DRAREREX.Intellect.DataTypes.Extensions
{
    public static class Extension
    {
        public static int NumberRepetitions(this Array array, string value)
        {
            var countArray=array.Length;
            int repeatedValue = 0;
            for (int i = 0; i < countArray; i++)
            {
                // Each element is compared via ToString and culture-sensitive ToLower, so a null
                // element throws NullReferenceException.
                if (array.GetValue(i).ToString().ToLower().Equals(value.ToLower()))
                    repeatedValue++;
            }

            return repeatedValue;
        }

    
    }
}
