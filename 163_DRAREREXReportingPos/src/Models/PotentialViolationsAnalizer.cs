/*
 * Runs a periodic job that regenerates data for each POS terminal from its last analysis date up
 * to now. It does this only when the PotentialViolationsEnabled app setting is "1". Run starts a
 * timer that first fires after 10 seconds and then every 15 minutes, and each tick calls Step.
 * Step uses the static flag in PVAnalizerConfig to skip a tick while an earlier pass is still
 * marked as running. While it works, it publishes the current terminal name and the count left
 * there. After the loop it clears scenario events and stores the next run time as text.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Timers;
using DRAREREX.Intellect.Pos;
using DRAREREX.Intellect.Pos.Data;
using DRAREREX.Localization;
using DRAREREX.Logging;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Pos.Code;

namespace DRAREREX.Reporting.Pos.Models
{
    public class PotentialViolationsAnalizer
    {
        private readonly PosStorage _storage;

        private System.Threading.Timer _timer;

        private volatile bool isStepRunning;

        /// <summary>
        ///     Минимально возможная дата анализа
        /// </summary>
        private readonly DateTime MIN_DATETIME = DateTime.Now.AddDays(-14);

        /// <summary>
        ///     Максимально возможная дата анализа
        /// </summary>
        private readonly DateTime MAX_DATETIME =
            DateTime.ParseExact("2038-01-01T00:00:00.000", "yyyy-MM-ddTHH:mm:ss.FFF", CultureInfo.InvariantCulture);

        // Нужно, так как в течении часа JOB может запуститься несколько раз
        private static object locker = new object();

        /// <summary>
        /// Read once in the constructor; a later change to the app setting needs a new instance to
        /// take effect.
        /// </summary>
        private readonly bool Enabled;

        public readonly int ANALYZE_STEP_COUNT;

        internal PotentialViolationsAnalizer()
        {
            _storage = PosStorage.GetInstance();            
            ANALYZE_STEP_COUNT = SweatheartingConfig.SweatheartingStepCount;
            Enabled = ConfigurationManager.AppSettings["PotentialViolationsEnabled"] == "1";
        }

        /// <summary>
        ///     Запускает обработку половы
        /// </summary>
        public void Run()
        {
            if (!Enabled) return;
            Log.Info("Run exec");
            var runonce = new Timer(10000); // Первый запуск происходит через 10 секунд после старта службы и потом каждые 15 минут
            runonce.Elapsed += (s, e) =>
            {
                Log.Info("Start Run method in PotentialViolationsAnalizer class");
                Step();
                // After the first tick the interval becomes 900000 ms (15 minutes), and AutoReset
                // keeps the timer firing at that rate.
                runonce.Interval = 900000;
            };
            runonce.AutoReset = true;
            runonce.Start(); 
        }

        /// <summary>
        ///     Шаг обработки половы
        /// </summary>
        private void Step()
        {
            if (!Enabled) return;

            // A flag still set by an earlier tick means that pass has not finished, so this tick
            // logs the expected next time (now plus 15 minutes) and returns.
            if (PVAnalizerConfig.IsRunanalyze)
            {
                Log.Info(
                    @"Previous analisis is not ended. Exit. " + SharpShooterMultiLanguage.GetInstance().GetString("Pos", "MessageNextDateAnalyze"),
                    DateTime.Now.AddMilliseconds(900000).ToString(DateTimeFormat.DateAndTime));
                return;
            }
            // Устанавливаем флаг: идет обработка
            PVAnalizerConfig.IsRunanalyze = true;

            try
            {
                var terminals = _storage.GetPosTerminalsWithDateAnalyze().ToArray(); // список ККМ
                var count = terminals.Length;
                lock (locker)
                {
                    PVAnalizerConfig.IsRunanalyze = true;
                }

                for (int i = 0; i < count; i++)
                {
                    var terminal = terminals[i];
                    // Each terminal is analyzed from its own last date; null falls back to
                    // MIN_DATETIME.
                    var lastDateAnalyze = terminal.LastDateAnalyze ?? MIN_DATETIME;
                    var now = DateTime.Now;
                    PVAnalizerConfig.CurrentTerminalAnalizer = terminal.PosName;
                    // Counts the current terminal as left: with 5 terminals, the first pass shows
                    // 5 and the last shows 1.
                    int terminalLeft = count - i;
                    PVAnalizerConfig.TerminalsLeft = terminalLeft.ToString();
                    Log.Info("Analizing cash register: {0}\n Left to analyze: {1}", terminal.PosName, count - i);

                    _storage.RegenerateDataForPosTerminal(terminal.PosNum, terminal.StoreNum, lastDateAnalyze, now);
                }

                lock (locker)
                {
                    PVAnalizerConfig.IsRunanalyze = false;
                }

                // Runs only after every terminal has been regenerated without an exception.
                _storage.ClearAllScenarioEvents();
                PVAnalizerConfig.TerminalsLeft = "";
                // CurrentTerminalAnalizer is reused to hold the next run time as current-culture
                // text once the pass ends.
                PVAnalizerConfig.CurrentTerminalAnalizer = DateTime.Now.AddMilliseconds(900000).ToString(); // время следующего запуска
            }
            catch (Exception ex)
            {
                // On any exception the terminals after the failing one are skipped for this pass,
                // and TerminalsLeft and CurrentTerminalAnalizer keep their last values; clearing
                // the flag lets the next tick start again.
                Log.Info("PotentialViolationsAnalizer error: {0}", ex.Message);
                lock (locker)
                {
                    PVAnalizerConfig.IsRunanalyze = false;
                }                
            }

        }
    }
}
