/*
 * Matches POS receipt events against camera detector alarms on a timer and records an event for
 * each alarm with no nearby item scan. Run starts a one-shot timer, and each tick skips itself if
 * a step is still running, calls Step, then builds a fresh timer so that step starts are spaced
 * about RUN_REANALYZE_TIMEOUT_MS apart. Step first re-examines checks saved as incomplete, then
 * reads each terminal's events since its stored watermark and moves the watermark forward.
 * CheckSweathertingEvent groups events by check, sets aside recent incomplete receipts as a comma
 * list, and compares detector alarms with add-item times.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Timers;
using DRAREREX.Intellect.Pos;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Logging;
using DRAREREX.Reporting.Pos.Code;

namespace DRAREREX.Reporting.Pos.Models
{
    /// <summary>
    /// Выполняет анализ событий POS терминалов и камер и создает события подозрительных действий
    /// </summary>
    public class SweatheartingAnalizer
    {
        /// <summary>
        /// All thresholds, function numbers and switches are read once from configuration here,
        /// because the fields are readonly.
        /// </summary>
        internal SweatheartingAnalizer()
        {
            _storage = PosStorage.GetInstance();
            ADD_ITEM_TIMEOUT_MS = SweatheartingConfig.SweatheartingAddTimeoutMs;
            RUN_REANALYZE_TIMEOUT_MS = SweatheartingConfig.SweatheartingReanalyzeTimeoutMs;
            ADD_ITEM = SweatheartingConfig.SweatheartingAddItemPosFunctionNumber;
            BEGIN_RECEIPT = SweatheartingConfig.SweatheartingBeginReceiptPosFunctionNumber;
            END_RECEIPT = SweatheartingConfig.SweatheartingEndReceiptPosFunctionNumber;
            Enabled = SweatheartingConfig.SweatheartingEnabled;
            LogEnabled = SweatheartingConfig.SweatheartingLogEnabled;
        }

        /// <summary>
        /// Function numbers that mark an item scan, a receipt start and a receipt end among a
        /// check's POS events.
        /// </summary>
        public readonly int ADD_ITEM;
        public readonly int BEGIN_RECEIPT;
        public readonly int END_RECEIPT;
        /// <summary>
        /// Milliseconds of slack on each side of an alarm within which an item scan clears that
        /// alarm.
        /// </summary>
        public readonly int ADD_ITEM_TIMEOUT_MS;
        /// <summary>
        /// Target gap between step starts; RestartTimer subtracts the time the last step already
        /// took.
        /// </summary>
        public readonly int RUN_REANALYZE_TIMEOUT_MS;

        private readonly PosStorage _storage;
        private readonly bool Enabled;
        private readonly bool LogEnabled;
        private readonly object _timerLock = new object();
        /// <summary>
        /// Set while a step runs, so that a tick arriving during the step returns at once instead
        /// of running a second step alongside it.
        /// </summary>
        private volatile bool _isStepRunning;
        /// <summary>
        /// Start time of the latest step; it is MinValue until the first tick.
        /// </summary>
        private DateTime _lastRunTime = DateTime.MinValue;

        /// <summary>
        /// Replaced after every tick, because each timer fires only once.
        /// </summary>
        private Timer _reanalyzeTimer;

        public void Run()
        {
            lock (_timerLock)
            {
                // Returns without effect when disabled or already started, so repeated calls leave
                // a single timer.
                if (!Enabled || _reanalyzeTimer != null)
                    return;
                // When storage reports no support, the analyzer never starts and only logs.
                if (!_storage.IsSweatheartingSupported())
                {
                    Log.Info("IsSweatheartingSupported returned false, please check DB");
                    return;
                }

                Log.Info("SweatheartingAnalyzer Run()");
                _reanalyzeTimer = new Timer(RUN_REANALYZE_TIMEOUT_MS);
                _reanalyzeTimer.Elapsed += OnTimerElapsed;
                // With AutoReset false the timer fires once; OnTimerElapsed schedules the next
                // one.
                _reanalyzeTimer.AutoReset = false;
            }

            _reanalyzeTimer.Start();
        }

        private void RestartTimer()
        {
            var elapsedSinceLastRun = DateTime.Now - _lastRunTime;
            // Takes the time spent since the step started away from the period and never goes
            // below 500 ms: with a 60000 ms period and a 45000 ms step, the next tick comes after
            // 15000 ms, and a step longer than the period leaves 500 ms.
            var interval = Math.Max(500, RUN_REANALYZE_TIMEOUT_MS - elapsedSinceLastRun.TotalMilliseconds);
            Log.Debug("=================Restart sweathearting timer " + interval);

            _reanalyzeTimer = new Timer(interval);
            _reanalyzeTimer.Elapsed += OnTimerElapsed;
            _reanalyzeTimer.AutoReset = false;
            _reanalyzeTimer.Start();
        }

        /// <summary>
        /// Отработка шага на Таймере
        /// </summary>
        private void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            lock (_timerLock)
            {
                if (_isStepRunning)
                {
                    Log.Debug("Previous Step execution is still running, skipping this tick");
                    return;
                }

                _isStepRunning = true;
            }
            // Recorded before the step runs, so RestartTimer measures from the step's start.
            _lastRunTime = DateTime.Now;

            try
            {
                Step();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error in Step execution");
            }
            finally
            {
                lock (_timerLock)
                {
                    _isStepRunning = false;
                }
                // This runs in finally, so the timer chain continues even after a step throws.
                _reanalyzeTimer.Stop();
                _reanalyzeTimer.Dispose();
                RestartTimer();
            }
        }

        /// <summary>
        /// Шаг обработки
        /// </summary>
        private void Step()
        {
            if (LogEnabled)
                Log.Debug("==========Step=========");
            СheckInvalidСhecks();
            var posTerminals = _storage.GetPosTerminals(null);

            foreach (var terminal in posTerminals)
            {
                // Per-terminal watermark: only events after the last analyzed timestamp are read.
                var dateFrom = _storage.GetSweatheartingAlreadyAnalyzedDateTime(terminal.Id);

                DateTime start = dateFrom;
                DateTime end = DateTime.Now;
                var somePosEvents = _storage.GetPosEventsFiltered(start, end, terminal.Id).ToList();

                if (LogEnabled)
                    Log.Debug("posEvents.Count()=" + somePosEvents.Count().ToString());

                // With no events the watermark stays where it was.
                if (!somePosEvents.Any())
                    continue;

                // Passing true lets incomplete receipts from this window be saved for another look
                // on the next step.
                CheckSweathertingEvent(terminal, somePosEvents, true);
                // The newest event timestamp becomes the terminal's new watermark.
                var last = somePosEvents.OrderByDescending(x => x.TimeStamp).First();
                DateTime dt = last.TimeStamp;
                dateFrom = dt;
                _storage.SetSweatheartingAlreadyAnalyzedDateTime(dateFrom, terminal.Id);
            }
        }

        /// <summary>
        /// Проверка неоконченных чеков из фильтра.
        /// </summary>
        private void СheckInvalidСhecks()
        {
            var posTerminals = _storage.GetPosTerminals(null);
            // Loads the pending-check records of all terminals in one call; each record's
            // Description holds the comma-separated check ids that CheckSweathertingEvent saved.
            IEnumerable<PosFuncFilter> filteredPos = _storage.GetFilteredChecks(posTerminals.Select(x=>x.Name).ToList());
            
            foreach (var terminal in posTerminals)
            {
                // SingleOrDefault throws if two records share a terminal name.
                PosFuncFilter currentPosFuncFilter = filteredPos.SingleOrDefault(x => x.Name == terminal.Name);

                if (currentPosFuncFilter != null)
                {
                    string[] checkIds = currentPosFuncFilter.Description.Split(new[] {","},
                        StringSplitOptions.RemoveEmptyEntries);
                    foreach (string checkIdString in checkIds)
                    {
                        int checkId;
                        // An id that cannot be parsed is logged and skipped, and the rest of the
                        // list is still processed.
                        if (!int.TryParse(checkIdString, out checkId))
                        {
                            Log.Error("Terminal: " + terminal.Name + ". Failed to parse checkId: " + checkIdString);
                            continue;
                        }
                        List<PosEventFull> somePosEvents = _storage.GetPosEventsByCheckNumber(terminal.Id, checkId).ToList();
                        // An empty result is still passed on; with no groups, nothing is created
                        // and nothing is saved.
                        if (somePosEvents.Count() == 0)
                        {
                            Log.Error("Terminal: " + terminal.Name + ". Not found posEvents for check: " + checkIdString);
                        }
                        
                        // Passing false means a check that is still incomplete is not saved again
                        // from here.
                        CheckSweathertingEvent(terminal, somePosEvents, false);
                    }
                    // The stored checks have had their retry, so the list is emptied; the row is kept.
                    if (checkIds.Length > 0)
                        _storage.UpdateValidatedCheck(terminal.Name, string.Empty);
                }
            }
        }

        /// <summary>
        /// Создает SweatheartingEvents.
        /// </summary>
        /// <param name="terminal">Терминал.</param>
        /// <param name="somePosEvents">События.</param>
        /// <param name="rememberInvaliCheck">Сохранять ли неполный чек.</param>
        private void CheckSweathertingEvent(IPosTerminal terminal, List<PosEventFull> somePosEvents, bool rememberInvaliCheck)
        {
            var listInvalidCheck = new List<string>();
            // Adds the separate millisecond Fraction to TimeStamp before any sorting or comparing.
            somePosEvents.ForEach(x => x.TimeStamp = x.TimeStamp.AddMilliseconds(x.Fraction));
            // Events are sorted by time and then grouped by check_id; GroupBy keeps that order
            // inside each group.
            var posEventsByCheck = somePosEvents.OrderBy(x => x.TimeStamp)
                    .GroupBy(x => new { x.check_id })
                    .ToList();
            foreach (var oneCheckPosEvents in posEventsByCheck)
            {
                // A check is analyzed only if it has both a begin record and an end record.
                if (!oneCheckPosEvents.Any(x => x.FunctionNumber == BEGIN_RECEIPT)
                    || !oneCheckPosEvents.Any(x => x.FunctionNumber == END_RECEIPT))
                {
                    // Only checks with an event less than two whole days old are remembered; older
                    // ones are dropped without being saved.
                    if (rememberInvaliCheck
                        && oneCheckPosEvents.Any(s=>(DateTime.Now - s.TimeStamp).Days < 2))
                    {
                        Log.Debug("Add this check for additional analisis in next cycle");
                        listInvalidCheck.Add(oneCheckPosEvents.Key.check_id.ToString());
                    }
                    Log.Error(" Terminal: " + terminal.Name + ".This check not contain begin or end record. Check id: " + oneCheckPosEvents.Key.check_id);
                    continue;
                }
                // A check with no item scan has nothing to compare against, so it is handled like
                // an incomplete one but without the error log.
                if (!oneCheckPosEvents.Any(x => x.FunctionNumber == ADD_ITEM))
                {
                    if (rememberInvaliCheck
                        && oneCheckPosEvents.Any(s => (DateTime.Now - s.TimeStamp).Days < 2))
                    {
                        Log.Debug("Add this check for additional analisis in next cycle");
                        listInvalidCheck.Add(oneCheckPosEvents.Key.check_id.ToString());
                    }
                    continue;
                }

                // Checks in which any event has an empty cashier number are skipped without
                // creating an event and without being saved.
                if (!oneCheckPosEvents.Any(x => x.CashierNumber.Length == 0))
                {
                    DateTime dateFirst;
                    DateTime dateLast;
                    DateTime dateFirstBegin = oneCheckPosEvents.Where(x => x.FunctionNumber == BEGIN_RECEIPT).Select(x => x.TimeStamp).Min();
                    DateTime dateFirstEnd = oneCheckPosEvents.Where(x => x.FunctionNumber == END_RECEIPT).Select(x => x.TimeStamp).Min();
                    DateTime dateLastEnd = oneCheckPosEvents.Where(x => x.FunctionNumber == END_RECEIPT).Select(x => x.TimeStamp).Max();

                    // An item scan between the first and the last end record stretches the window
                    // to the last end. For example, begin 10:00:00, ends at 10:01:00 and 10:03:00,
                    // and a scan at 10:02:00 give 10:00:00..10:03:00; without that scan the window
                    // is 10:00:00..10:01:00.
                    bool isExistStartAddItem =  oneCheckPosEvents.Any(x => x.FunctionNumber == ADD_ITEM && x.TimeStamp >= dateFirstEnd && x.TimeStamp <= dateLastEnd);
                    dateFirst = dateFirstBegin;
                    dateLast = isExistStartAddItem? dateLastEnd : dateFirstEnd;

                    var posIdToCameraDictionary = _storage.GetPosIdToCameraDictionary();
                    
                    var cameraGuid = posIdToCameraDictionary.ContainsKey(terminal.Id)
                        ? posIdToCameraDictionary[terminal.Id]
                        : string.Empty;

                    // A terminal with no mapped camera, or an empty one, has this check skipped.
                    if (string.IsNullOrEmpty(cameraGuid))
                    {
                        Log.Error("Not found camera from posId. PosId=" + terminal.Id);
                        continue;
                    }

                    // Detector alarms for this camera within the check's window, sorted oldest
                    // first; the filter below depends on that order.
                    var dateSwetheartingEvents = _storage.GetSweatheartingDetectorEvents(dateFirst, dateLast, cameraGuid)
                                               .OrderBy(x => x.TimeStamp).ToList();
                    if (dateSwetheartingEvents.Count() == 0)
                    {
                        Log.Error("Terminal: " + terminal.Name + ". CameraGuid: " + cameraGuid + " Not found Detector Event for check id " + oneCheckPosEvents.Key.check_id + " in interval date: " + dateFirst.ToString("dd.MM.yyyy hh:mm:ss.FFF") + "..." + dateLast.ToString("dd.MM.yyyy hh:mm:ss.FFF"));
                    }
                    else
                    {
                        Log.Debug("Got events from database!");
                    }

                    // дополнительный фильтр по таймстемп: срабатывание берется, если с предыдущего прошло больше секунды
                    var swetheartingEvents = new List<SweatheartingDetectorEvent>();
                    // prev follows every alarm, whether kept or not, so a run of alarms each
                    // within a second of the one before collapses to its first: alarms at 0.0,
                    // 0.8, 1.6 and 3.0 s keep only 0.0 and 3.0.
                    DateTime prev = new DateTime();
                    for (int i = 0; i < dateSwetheartingEvents.Count(); i++)
                    {
                        if (swetheartingEvents.Count() > 0)
                        {
                            var seconds = Math.Abs((dateSwetheartingEvents[i].TimeStamp - prev).TotalSeconds);
                            if (seconds > 1)
                            {
                                swetheartingEvents.Add(dateSwetheartingEvents[i]);
                            }
                            prev = dateSwetheartingEvents[i].TimeStamp;
                        }
                        else
                        {
                            swetheartingEvents.Add(dateSwetheartingEvents[i]);
                            prev = dateSwetheartingEvents[i].TimeStamp;
                        }
                    }

                    // An alarm is cleared if any item scan of the check lies within
                    // ADD_ITEM_TIMEOUT_MS before its start or after its finish. With 2000 ms, an
                    // alarm from 10:00:05 to 10:00:06 is cleared by a scan at 10:00:04 or at
                    // 10:00:07.5.
                    foreach (var item in swetheartingEvents)
                    {
                        // Между срабатываниями в детекторе за 1 сек. как и чеков с операциями add item нет
                        if (
                            !oneCheckPosEvents.Where(x => x.FunctionNumber == ADD_ITEM)
                                .Any(
                                    x =>
                                    x.TimeStamp >= item.AlarmStartTime.AddMilliseconds(-ADD_ITEM_TIMEOUT_MS) &&
                                    x.TimeStamp <= item.AlarmFinishTime.AddMilliseconds(ADD_ITEM_TIMEOUT_MS)))
                        {
                            #region Создание SweatheartingEvents

                            // One event per uncleared alarm; it reuses the alarm's Id and
                            // TimeStamp and takes the cashier from the check's earliest event,
                            // along with a fixed status id.
                            var ps = new SweatheartingEvent
                                         {
                                             Id = item.Id,
                                             TimeStamp = item.TimeStamp,
                                             PosId = terminal.Id,
                                             CashierNumber = oneCheckPosEvents.First().CashierNumber,
                                             StatusId = Guid.Parse("d22ed4c5-aedd-df11-bb6a-0017315ee8ce"),
                                             Comment = "check id: " + oneCheckPosEvents.Key.check_id
                                         };
                            _storage.CreateSweatheartingEvent(ps);
                            if (LogEnabled)
                                Log.Debug("CreateSweatheartingEvent=" + ps.Id.ToString() + "  terminal = " + terminal.Id + " check id = " + oneCheckPosEvents.Key.check_id + "  time = " + item.TimeStamp.ToString("dd.MM.yyyy hh:mm:ss.FFF"));

                            #endregion
                        }
                    }
                }

            }
            // Данные из неполных чеков сохраняем,  для того чтобы проанализировать их в последующем с учетом окончания формирования чека
            if (listInvalidCheck.Count() > 0)
            {
                // Overwrites the terminal's pending list with the incomplete checks from this
                // call; when none were found, the stored list is left unchanged.
                _storage.UpdateValidatedCheck(terminal.Name, string.Join(",", listInvalidCheck));
            }
        }
    }
}
