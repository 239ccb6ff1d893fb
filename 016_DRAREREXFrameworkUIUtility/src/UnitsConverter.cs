/*
 * Converts sizes between bytes, megabytes and gigabytes using binary multiples of 1024, and
 * formats gigabyte values through the localized StringResources formats.
 */
using System;
using DRAREREX.Framework.UI.LocalizableResources;


namespace DRAREREX.Framework.UI.Utility
{
    public static partial class UnitsConverter
    {
        #region Double bytes coversation

        public static double ConvertBytesToGigabytes(ulong sizeInBytes)
        {
            // Divides by 2^30, so 1610612736 bytes give 1.5.
            return sizeInBytes / 1073741824d;
        }

        public static double ConvertBytesToMegabytes(ulong sizeInBytes)
        {
            return sizeInBytes / 1048576d;
        }

        public static double ConvertMegaBytesToGigabytes(ulong sizeInMegaBytes)
        {
            return sizeInMegaBytes / 1024d;
        }

        public static ulong ConvertGigabytesToBytes(double sizeInGigabytes)
        {
            // Rounds half away from zero before the cast, so a product of 2.5 bytes becomes 3 and
            // not 2.
            return (ulong) Math.Round(sizeInGigabytes*1073741824d, MidpointRounding.AwayFromZero);
        }

        #endregion


        public static string FormatSizeAsFloatGigabytes(ulong sizeInBytes)
        {
            return FormatGigabytes(ConvertBytesToGigabytes(sizeInBytes));
        }

        public static string FormatGigabytes(double sizeInGigabytes)
        {
            // A value that rounds to zero at two decimals, such as 0.004, uses the integer format;
            // anything else, such as 0.006 or 1.25, uses the fractional format.
            if (Math.Round(sizeInGigabytes, 2) != 0)
            {
                return StringResources.FloatGigabytePostfixFormat(sizeInGigabytes);
            }

            return StringResources.IntegerGigabytePostfixFormat(sizeInGigabytes);
        }

        /// <summary>
        /// Takes a count of megabytes, not bytes, and always uses the fractional format.
        /// </summary>
        public static string FormatSizeAsGigabytes(ulong sizeInMegaBytes)
        {
            return StringResources.FloatGigabytePostfixFormat(ConvertMegaBytesToGigabytes(sizeInMegaBytes));
        }

        public static string FormatSizeAsIntegerGigabytes(ulong sizeInBytes)
        {
            return StringResources.IntegerGigabytePostfixFormat(ConvertBytesToGigabytes(sizeInBytes));
        }

        /// <summary>
        /// One gigabyte in bytes (1024^3): the smallest archive on a disk (053's DiskSpaceSelector).
        /// </summary>
        public const long OneGByte = 1073741824;
    }
}
