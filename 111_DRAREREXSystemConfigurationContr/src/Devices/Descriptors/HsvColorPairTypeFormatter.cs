/*
 * Converts a pair of HSV colors to and from text of six numbers separated by semicolons, in the
 * order hue, hue, saturation, saturation, value, value. A fixed '.' decimal separator keeps the
 * text independent of the current culture. Value components are kept only when both hues are zero
 * (monochrome); for other hues, formatting writes 0;1 and parsing sets both values to 1. Errors in
 * either direction are logged through Guard. Formatting then returns an empty string, and parsing
 * returns the full-range pair.
 */
using System;
using System.Globalization;
using System.Text;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;


namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    public class HsvColorPairTypeFormatter
    {
        public const string COLOR_FORMAT_DECIMAL_DELIMETER = ".";
        public const string COLOR_FORMAT_GROUP_DELIMETER = "";
        public const string COLOR_RANGE_COMPONENTS_DELIMETER = ";";

        private const float VALUE_MIN = 0.0f;
        private const float VALUE_MAX = 1.0f;

        /// <summary>
        /// Uses '.' for decimals and no group separator, so float.Parse and ToString read and write
        /// the same text on any machine.
        /// </summary>
        private static readonly NumberFormatInfo _numberFormat = new NumberFormatInfo
                                                                     {
                                                                         NumberDecimalSeparator
                                                                             = COLOR_FORMAT_DECIMAL_DELIMETER,
                                                                         NumberGroupSeparator =
                                                                             COLOR_FORMAT_GROUP_DELIMETER
                                                                     };
        

        static HsvColorPairTypeFormatter()
        {
            // Hue 0 to 360, with saturation and value 0 to 1. This is returned for empty, short or
            // unparsable input.
            FullRangeColorPair =
                new Pair<HsvColor, HsvColor>(new HsvColor(0, 0, 0), new HsvColor(360, 1, 1));
        }

        public static string GetFormattedValue(Pair<HsvColor, HsvColor> colorPair)
        {
            return createValueStringFromColorPair(colorPair);
        }

        public static Pair<HsvColor, HsvColor> ParseColorPair(string formattedValue)
        {
            return parseStringForHsvColorRange(formattedValue);
        }

        
        public static Pair<HsvColor, HsvColor> FullRangeColorPair
        {
            get;
            private set;
        }
        
        #region Private methods to format string to color range and color range to string

        /// <summary>
        /// Null or empty input, or fewer than six entries, gives the full range. Entries beyond six
        /// are parsed but ignored, so a malformed seventh entry still sends the whole parse to the
        /// catch. Empty entries are dropped before positions are read, so "10;;20" yields two
        /// entries.
        /// </summary>
        private static Pair<HsvColor, HsvColor> parseStringForHsvColorRange(string source)
        {
            if (string.IsNullOrEmpty(source))
            {
                return FullRangeColorPair;
            }
            try
            {
                string[] sourceComponents = source.Split(new[] { COLOR_RANGE_COMPONENTS_DELIMETER },
                                                         StringSplitOptions.RemoveEmptyEntries);
                
                if(sourceComponents.Length < 6)
                {
                    return FullRangeColorPair;
                }
                
                var pairComponents = new float[sourceComponents.Length];
                for (int i = 0; i < pairComponents.Length; i++)
                {
                    pairComponents[i] = float.Parse(sourceComponents[i], _numberFormat);
                }

				// Example: "350;10;0.2;0.8;0;1" gives hues 350 and 10 and saturations 0.2 and 0.8.
				// Both values become 1 because the hues are not both zero.
				return createColorPairByParsedValues(pairComponents[0], pairComponents[2], pairComponents[4], pairComponents[1], pairComponents[3], pairComponents[5]);
            }
            /// ошибка, прекращаем работу
            catch (Exception ex)
            {
                Guard.RegisterException(ex, String.Format("[HsvColorTypeEditor].[parseStringForHsvColorRange] error when parsing, source string {0}. Error details {1}", source, ex.Message));
            }
            return FullRangeColorPair;
        }

        /// <summary>
        /// Example: First (hue 10, saturation 0.8, value 0.3) and Second (hue 350, saturation 0.2,
        /// value 0.6). The hues span 340, so they are written as 350;10. Saturation is written
        /// ascending as 0.2;0.8. The hues are not both zero, so the value part is 0;1. The result
        /// is "350;10;0.2;0.8;0;1".
        /// </summary>
        private static string createValueStringFromColorPair(Pair<HsvColor, HsvColor> colorPair)
        {
            try
            {
                var resultStringBuilder = new StringBuilder();
                appendPairHueValues(colorPair.First.Hue, colorPair.Second.Hue, resultStringBuilder);
                resultStringBuilder.Append(COLOR_RANGE_COMPONENTS_DELIMETER);
                appendPairFirstMin(colorPair.First.Saturation, colorPair.Second.Saturation, resultStringBuilder);
                resultStringBuilder.Append(COLOR_RANGE_COMPONENTS_DELIMETER);

                //for colored range we must ignore value component
                if (!isMonochromeColors(colorPair.First.Hue, colorPair.Second.Hue))
                {
                    // For a colored range, the stored values of the two colors are discarded.
                    appendPairFirstMin(VALUE_MIN, VALUE_MAX, resultStringBuilder);
                }
                else
                {
                    appendPairFirstMin(colorPair.First.Value, colorPair.Second.Value, resultStringBuilder);
                }

                return resultStringBuilder.ToString();
            }
            /// ошибка, прекращаем работу
            catch (Exception ex)
            {
                Guard.RegisterException(ex,
                                        "[HsvColorPairFormatter].[createValueStringFromColorPair] exception occured during formatting.");
            }
            return string.Empty;
        }

        /// <summary>
        /// A span greater than 180 and less than 360 is treated as wrapping through 0, so the
        /// larger hue is written first. Spans of 180 or less, and exactly 360 (for example 0 and
        /// 360), are written ascending.
        /// </summary>
        private static void appendPairHueValues(float firstVal, float secondVal, StringBuilder result)
        {
            float minVal = Math.Min(firstVal, secondVal);
            float maxVal = Math.Max(firstVal, secondVal);

            if(Math.Abs(maxVal - minVal) > 180 && Math.Abs(maxVal - minVal) < 360)//the range go throgh 0 value
            {
                appendPair(maxVal, minVal, result);
                return;
            }
         
            appendPair(minVal, maxVal, result);
        }

        private static void appendPairFirstMin(float firstVal, float secondVal, StringBuilder result)
        {
            float minVal = Math.Min(firstVal, secondVal);
            float maxVal = Math.Max(firstVal, secondVal);
            appendPair(minVal, maxVal, result);
        }

        private static void appendPair(float firstVal, float secondVal, StringBuilder result)
        {
            float firstValue = firstVal;
            float secondValue = secondVal;
            result.AppendFormat("{0}{1}{2}", firstValue.ToString(_numberFormat),
                                COLOR_RANGE_COMPONENTS_DELIMETER,
                                secondValue.ToString(_numberFormat));
        }

        /// <summary>
        /// Hue, saturation and value arrive already matched to their color. Any exception while
        /// building the colors falls back to the full range.
        /// </summary>
        private static Pair<HsvColor, HsvColor> createColorPairByParsedValues(
            float hue1, float sat1, float val1, float hue2, float sat2, float val2)
        {
            try
            {
                float resVal1 = val1;
                float resVal2 = val2;

                if (!isMonochromeColors(hue1, hue2))
                {
                    resVal1 = VALUE_MAX;
                    resVal2 = VALUE_MAX;
                }
                return new Pair<HsvColor, HsvColor>(new HsvColor(hue1, sat1, resVal1), new HsvColor(hue2, sat2, resVal2));
            }
                /// ошибка, прекращаем работу
            catch (Exception ex)
            {
                Guard.RegisterException(ex,
                                        "[HsvColorPairFormatter].[createColorPairByParsedValues] exception occured during formatting.");
            }
            return FullRangeColorPair;
        }

        /// <summary>
        /// Проверка, одинаковые ли цвета (на их основе формируется цветовой спектр, при одинаковых значениях получается монтохромная градация по яркости)
        /// </summary>
        private static bool isMonochromeColors(float hue1, float hue2)
        {
            // True only when both hues equal zero, not merely when they equal each other; hues 120
            // and 120 still count as colored.
            return MathHelper.FloatEqual(hue1, 0) && MathHelper.FloatEqual(hue2, 0);
        }
#endregion        
    }
}
