using System.Configuration;

namespace DRAREREX.Reporting.Pos.Code
{
    /// <summary>
    /// Every setting is read from appSettings on each access, so a changed value takes effect
    /// without restarting. A missing key uses the default shown in its getter.
    /// </summary>
    public class SweatheartingConfig
    {
        /// <summary>
        /// Включен ли режим анализа
        /// </summary>
        public static bool SweatheartingEnabled
        { get { var value = 0; int.TryParse(ConfigurationManager.AppSettings["SweatheartingEnabled"] ?? "0",out value); return value != 0; } }

        /// <summary>
        /// Выводит информацию о каждом событии
        /// </summary>
        public static bool SweatheartingLogEnabled
        { get { var value = 0; int.TryParse(ConfigurationManager.AppSettings["SweatheartingLogEnabled"] ?? "0", out value); return value != 0; } }

        /// <summary>
        /// Включен ли режим анализа по звуковому сигналу
        /// </summary>
        public static bool SweatheartingBeepEnabled
        { get {var value =0; int.TryParse(ConfigurationManager.AppSettings["SweatheartingBeepEnabled"] ?? "0",out value); return value != 0; } }

        /// <summary>
        /// Таймаут на события при обработке звукового сигнала
        /// </summary>
        public static int SweatheartingAddTimeoutMs
        { get { var value = -1; int.TryParse(ConfigurationManager.AppSettings["SweatheartingAddTimeoutMs"] ?? "500", out value); return value; } }

        /// <summary>
        /// Таймаут на анализаи
        /// </summary>
        public static int SweatheartingReanalyzeTimeoutMs
        { get { var value = -1; int.TryParse(ConfigurationManager.AppSettings["SweatheartingReanalyzeTimeoutMs"] ?? "900000", out value); return value; } }

        /// <summary>
        /// Кол-во событий
        /// </summary>
        public static int SweatheartingStepCount
        { get { var value = -1; int.TryParse(ConfigurationManager.AppSettings["SweatheartingStepCount"] ?? "1000", out value); return value; } }

        /// <summary>
        /// Кол-во дней предварительной загрузки событий
        /// </summary>
        public static int SweatheartingPreloadDays
        { get { var value = -1; int.TryParse(ConfigurationManager.AppSettings["SweatheartingPreloadDays"] ?? "7", out value); return value; } }

        /// <summary>
        /// Номер команды продажи товара с Pos-терминала
        /// </summary>
        public static int SweatheartingAddItemPosFunctionNumber
        { get { var value = -1; int.TryParse(ConfigurationManager.AppSettings["SweatheartingAddItemPosFunctionNumber"] ?? "2002", out value); return value; } }

        /// <summary>
        /// Номер команды начала чека с Pos-терминала
        /// </summary>
        public static int SweatheartingBeginReceiptPosFunctionNumber
        { get { var value = -1; int.TryParse(ConfigurationManager.AppSettings["SweatheartingBeginReceiptPosFunctionNumber"] ?? "2000", out value); return value; } }

        /// <summary>
        /// Номер команды окончания чека с Pos-терминала
        /// </summary>
        public static int SweatheartingEndReceiptPosFunctionNumber
        { get { var value = -1; int.TryParse(ConfigurationManager.AppSettings["SweatheartingEndReceiptPosFunctionNumber"] ?? "2001", out value); return value; } }

        /// <summary>
        /// Выбирать события для анализа по интервалу между началом и окончанием чека, а не по интервалу отчета
        /// </summary>
        public static bool SweatheartingFilterByReceiptIntervals
        { get { var value = 0; int.TryParse(ConfigurationManager.AppSettings["SweatheartingFilterByReceiptIntervals"] ?? "0",out value); return value != 0; } }

        /// <summary>
        /// Отсылать события в Интеллект
        /// </summary>
        public static bool SweatheartingSendToIntellectEnabled
        { get { var value = 0; int.TryParse(ConfigurationManager.AppSettings["SweatheartingSendToIntellectEnabled"] ?? "0", out value); return value != 0; } }
    }
}
