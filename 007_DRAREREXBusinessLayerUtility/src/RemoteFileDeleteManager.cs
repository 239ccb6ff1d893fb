/*
 * Removes remote files from their parent folder's file collection, retrying on a timer until each
 * removal succeeds or its timeout runs out. Register wraps the file in a RemoteFileDecorator,
 * which starts its stopwatch, and tries to delete it at once. If that attempt is not final,
 * Register queues the file and enables the timer. Each timer tick drops every queued entry that
 * tryDelete reports as finished, and stops the timer once the queue is empty. The queue and the
 * timer's Enabled flag are shared between callers and the timer thread, and both are touched only
 * under a lock on _queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Utility
{
    /// <summary>
    /// Менеджер удаления удалённых файлов
    /// </summary>
    public class RemoteFileDeleteManager: IRemoteFileDeleteManager, IDisposable
    {
        #region constants and fields

        /// <summary>
        /// These are milliseconds. With the default 5000 ms interval and 120000 ms timeout, a file
        /// that keeps failing gets about 24 timer retries after the first attempt in Register.
        /// </summary>
        private const int DEFAULT_INTERVAL = 5000;
        private const int DEFAULT_TIMEOUT = 120000;
        private readonly Timer _deleter;
        /// <summary>
        /// Decorators compare equal when they wrap the same RemoteFile instance. Registering a file
        /// that is already queued therefore keeps the first entry and its original timeout.
        /// </summary>
        private readonly HashSet<RemoteFileDecorator> _queue = new HashSet<RemoteFileDecorator>();

        #endregion

        #region constructor

        /// <summary>
        /// Инициализация класса
        /// </summary>
        /// <param name="interval">Интервал времени удаления файлов</param>
        public RemoteFileDeleteManager(int interval = DEFAULT_INTERVAL)
        {
            Guard.ArgumentInRangeInclusive(interval, "interval", 1, int.MaxValue);
            // The timer starts disabled and is enabled only by Register. AutoReset keeps it firing
            // on every interval while it stays enabled.
            _deleter = new Timer{Interval = interval, AutoReset = true, Enabled = false};
            _deleter.Elapsed += updateQueue;
        }

        private void updateQueue(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            lock (_queue)
            {
                _queue.RemoveWhere(tryDelete);
                _deleter.Enabled = _queue.Any(); // Если в очереди есть файлы - перезапустить
            }
        }

        /// <summary>
        /// Регистрирует объекты на удаления.
        /// </summary>
        /// <param name="file">Файл на удаление</param>
        /// <param name="timeout">Время таймаута удаления. По умолчанию 2 минуты.</param>
        public void Register(RemoteFile file, int timeout = DEFAULT_TIMEOUT)
        {
            Guard.ArgumentNotNull(file, "file");

            var decoratedFile = new RemoteFileDecorator(file, timeout);
            lock (_queue)
            {
                // A file removed at once, or one whose attempt is final, never enters the queue.
                if (tryDelete(decoratedFile)) return;
                _queue.Add(decoratedFile);
                // After the Add the queue is non-empty, so this always leaves the timer enabled.
                _deleter.Enabled = _deleter.Enabled || _queue.Any(); // Если, таймер был выключен и есть новые файлы - запустить.
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Returns true when the entry is finished: it was deleted, it timed out, or an
        /// ArgumentNullException showed that File, Parent or Files is missing. Returns false when
        /// the delete should be retried.
        /// </summary>
        private bool tryDelete(RemoteFileDecorator file)
        {
            try
            {
                if (file.Delete())
                {
                    Log.Debug("[RemoteFileDeleteManager] File {0} deleted during {1} with {2} attempts", file,
                        file.CurrentTime, file.Attempt);
                }
                else if (!file.IsValid)
                {
                    Log.Warn("[RemoteFileDeleteManager] File {0} didn't delete because time {1} is over", file,
                        file.CurrentTime);
                }
                else
                {
                    Log.Debug("[RemoteFileDeleteManager] Try delete file {0}. Attempt {1}, ellapsed time {2}",
                        file, file.Attempt, file.CurrentTime);
                    // The file is still within its timeout but Remove returned false, so it stays
                    // queued.
                    return false;
                }
            }
            catch (ArgumentNullException ex)
            {
                // A missing parent or collection is treated as final, and the entry is dropped
                // through the return true below.
                Log.Error(ex, "[RemoteFileDeleteManager] Delete file {0} fail.", file);
            }
            catch (Exception ex)
            {
                Log.Debug(ex, "[RemoteFileDeleteManager] Delete file {0} error.", file);
                // Other exceptions are retried on later ticks until the timeout makes Delete
                // return false.
                return false;
            }
            return true;
        }

        #endregion

        #region Implementation of IDisposable

        /// <summary>
        /// Освобождение ресурсов
        /// </summary>
        public void Dispose()
        {
            // Only the timer is released; files still queued are not retried again.
            if (_deleter != null)
                _deleter.Dispose();
        }

        #endregion
    }
}
