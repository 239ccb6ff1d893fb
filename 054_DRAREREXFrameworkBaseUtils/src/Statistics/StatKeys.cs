/*
 * String keys naming runtime measurements: scheduled-task wait time in milliseconds, thread count,
 * available thread-pool threads and event count.
 */
namespace DRAREREX.Framework.BaseUtils.Statistics
{
    public static class StatKeys
    {
        /// <summary>
        /// 调度任务等待执行的最大时间，单位ms
        /// </summary>
        public const string TASK_INVOCATION_WAIT_TIME = "task_invocation_wait_time";

        public const string THREADS_COUNT = "threads_count";

        public const string THREAD_POOL = "tp_avail_threads_count";

        public const string EventsCount = "events_count";
    }
}
