/*
 * Splits a date/time format string such as "dd/MM/yyyy" into runs of one repeated letter and maps
 * each run that appears in a fixed table to a DateTimeFormatEntity. The table is built once, in
 * the static constructor, before Parse can run. Parse returns the matched runs in the order they
 * occur, each paired with its literal text. Separators, other characters and runs longer than any
 * table key produce no entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.Framework.UI.Utility
{
    public static partial class DateTimeFormatParser
    {
        private static readonly Dictionary<string, DateTimeFormatEntity> FORMAT_DICTIONARY;

        /// <summary>
        /// Keys are case-sensitive, so "M" (month) and "m" (minute) differ, as do "H" (24-hour) and
        /// "h" (12-hour); each letter lists every repeat count that it accepts.
        /// </summary>
        static DateTimeFormatParser()
        {
            FORMAT_DICTIONARY = new Dictionary<string, DateTimeFormatEntity>
            {
                { "d", DateTimeFormatEntity.Day },
                { "dd", DateTimeFormatEntity.Day },
                { "ddd", DateTimeFormatEntity.DayName },
                { "dddd", DateTimeFormatEntity.DayName },
                { "H", DateTimeFormatEntity.Hour24 },
                { "HH", DateTimeFormatEntity.Hour24 },
                { "h", DateTimeFormatEntity.Hour12 },
                { "hh", DateTimeFormatEntity.Hour12 },
                { "m", DateTimeFormatEntity.Minute },
                { "mm", DateTimeFormatEntity.Minute },
                { "M", DateTimeFormatEntity.Month },
                { "MM", DateTimeFormatEntity.Month },
                { "MMM", DateTimeFormatEntity.MonthName },
                { "MMMM", DateTimeFormatEntity.MonthName},
                { "s", DateTimeFormatEntity.Second },
                { "ss", DateTimeFormatEntity.Second },
                { "f", DateTimeFormatEntity.SecondFraction },
                { "ff", DateTimeFormatEntity.SecondFraction },
                { "fff", DateTimeFormatEntity.SecondFraction },
                { "y", DateTimeFormatEntity.Year },
                { "yy", DateTimeFormatEntity.Year },
                { "yyy", DateTimeFormatEntity.Year },
                { "yyyy", DateTimeFormatEntity.Year },
                { "t", DateTimeFormatEntity.AmPM },
                { "tt", DateTimeFormatEntity.AmPM },
            };
        }

        /// <summary>
        /// Each call returns a new list; the result is empty when no run matches the table.
        /// </summary>
        public static List<KeyValuePair<DateTimeFormatEntity, string>> Parse(string format)
        {
            DRAREREX.Framework.BaseUtils.Guard.ArgumentNotNullOrEmpty(format, "format");

            List<KeyValuePair<DateTimeFormatEntity, string>> resultSet = new List<KeyValuePair<DateTimeFormatEntity, string>>();

            // Holds the current run; it only ever grows by repeating the same character, so the
            // Contains test below means "same letter as the run".
            string previousSymbols = "";
            for (int i = 0; i < format.Length; i++)
            {
                string currentSymbol = format[i].ToString();

                // A run ends when a different character arrives or the last index is reached.
                // Trace for "dd/MM/yyyy": at '/' the run "dd" emits Day; at 'M' the run "/" is not
                // in the table and is skipped; at the second '/' "MM" emits Month; at the final
                // 'y' the run becomes "yyyy" and emits Year.
                if ((previousSymbols.Length > 0 && !previousSymbols.Contains(currentSymbol)) || i == format.Length - 1)
                {
                    // On the last character there is no later character to close the run, so it is
                    // completed here before the lookup; for a one-character format the empty run
                    // takes that character.
                    if (i == format.Length - 1)
                    {
                        if (previousSymbols.Contains(currentSymbol))
                        {
                            previousSymbols += currentSymbol;
                        }
                        else
                        {
                            previousSymbols = currentSymbol;
                        }
                    }

                    // A run with no table key, such as "/" or "ddddd", is dropped without error.
                    if (previousSymbols.Length > 0 && FORMAT_DICTIONARY.ContainsKey(previousSymbols))
                    {
                        resultSet.Add(new KeyValuePair<DateTimeFormatEntity, string>(FORMAT_DICTIONARY[previousSymbols], previousSymbols));
                    }

                    // The character that ended the run starts the next run.
                    previousSymbols = currentSymbol;
                }
                else
                {
                    previousSymbols += currentSymbol;
                }
            }

            return resultSet;
        }
    }
}
