using DRAREREX.Framework.UI.LocalizableResources;
using System;

namespace DRAREREX.Framework.UI.Utility
{
    public static class StringResourcesExtensions
    {
        /// <summary>
        /// Looks up the name in the resources for the current StringResources culture; may return
        /// null when the name is not found.
        /// </summary>
        public static string GetString(string resourceName)
        {
            return DRAREREX.Framework.UI.LocalizableResources.StringResources.ResourceManager.GetString(resourceName, DRAREREX.Framework.UI.LocalizableResources.StringResources.Culture);
        }

        /// <summary>
        /// Получить надпись "Часов/Часа/Час" из ресов, выбрав нужный текст в зависимости от значения переменной.
        /// </summary>
        /// <param name="hours"> Значение, для которого нужно получить локализованную надпись.</param>
        public static string GetHourSuffix(this int hours)
        {
            return  getSlavicQuantityForm(hours) switch
                    {
                        QuantityForm.Form1 => StringResources.Hours1,
                        QuantityForm.Form2 => StringResources.Hours2,
                        QuantityForm.Form5 => StringResources.Hours5,
                        _ => throw new InvalidOperationException("Unexpected quantity form")
                    };
        }

        /// <summary>
        /// Получить надпись "Дней/День/Дня" из ресов, выбрав нужный текст в зависимости от значения переменной.
        /// </summary>
        /// <param name="days"> Значение, для которого нужно получить локализованную надпись.</param>
        public static string GetDaySuffix(this int days)
        {
            return  getSlavicQuantityForm(days) switch
                    {
                        QuantityForm.Form1 => StringResources.Days1,
                        QuantityForm.Form2 => StringResources.Days2,
                        QuantityForm.Form5 => StringResources.Days5,
                        _ => throw new InvalidOperationException("Unexpected quantity form")
                    };
        }

        /// <summary>
        /// Получить надпись "Минут/Минута/Минуты" из ресов, выбрав нужный текст в зависимости от значения переменной.
        /// </summary>
        /// <param name="minutes"> Значение, для которого нужно получить локализованную надпись.</param>
        public static string GetMinuteSuffix(this int minutes)
        {
            return  getSlavicQuantityForm(minutes) switch
                    {
                        QuantityForm.Form1 => StringResources.Minutes1,
                        QuantityForm.Form2 => StringResources.Minutes2,
                        QuantityForm.Form5 => StringResources.Minutes5,
                        _ => throw new InvalidOperationException("Unexpected quantity form")
                    };
        }

        /// <summary>
        /// Picks the noun form for Slavic plural rules. The last two digits 11–14 take form 5;
        /// otherwise a last digit of 1 takes form 1, 2–4 take form 2, and anything else takes form
        /// 5. For example, 21 gives form 1, 112 gives form 5, and 3 gives form 2. A negative number
        /// gives a negative remainder, so it falls to form 5 unless its last two digits are -11 to
        /// -14.
        /// </summary>
        private static QuantityForm getSlavicQuantityForm(int quantity)
        {
            var remainderFrom100 = quantity % 100;
            if (11 <= remainderFrom100 && remainderFrom100 <= 14)
            {
                return QuantityForm.Form5;
            }

            // The default arm also covers 0 and 5–9.
            return (quantity % 10) switch
                    {
                        1 => QuantityForm.Form1,
                        2 or 3 or 4 => QuantityForm.Form2,
                        _ => QuantityForm.Form5
                    };
        }

        private enum QuantityForm
        {
            Form1,

            Form2,

            Form5
        }
    }
}
