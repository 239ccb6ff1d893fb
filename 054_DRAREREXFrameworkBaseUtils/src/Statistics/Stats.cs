using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace DRAREREX.Framework.BaseUtils.Statistics
{
    /// <summary>
    /// Collects the program's metric points until the statistics server flushes them. Points are
    /// kept only while something listens to PointAdded, so a program without a statistics server
    /// keeps none.
    /// </summary>
    public static class Stats
    {
        private static readonly ConcurrentQueue<StatPoint> _points = new ConcurrentQueue<StatPoint>();

        /// <summary>
        /// True while no metric server runs; the statistics server clears it when it starts one.
        /// </summary>
        public static bool IsStopped { get; set; } = true;

        /// <summary>
        /// Raised after each point is added.
        /// </summary>
        public static event EventHandler PointAdded;

        /// <summary>
        /// Raised when the metrics are about to be read, so late values can still be inserted.
        /// </summary>
        public static event EventHandler Scrape;

        /// <summary>
        /// A gauge value (the last one wins).
        /// </summary>
        public static void Insert(string key, double value, Dictionary<string, string> labels = null)
        {
            add(new StatPoint { IsCounter = false, Key = key, Hint = key, Labels = labels, Value = value });
        }

        /// <summary>
        /// A counter increment.
        /// </summary>
        public static void Increment(string key, int value, Dictionary<string, string> labels = null)
        {
            add(new StatPoint { IsCounter = true, Key = key, Hint = key, Labels = labels, Value = value });
        }

        /// <summary>
        /// Takes every point added since the last flush.
        /// </summary>
        public static IList<StatPoint> Flush()
        {
            var points = new List<StatPoint>();
            StatPoint point;
            while (_points.TryDequeue(out point))
            {
                points.Add(point);
            }
            return points;
        }

        public static void OnScrape()
        {
            Scrape?.Invoke(null, EventArgs.Empty);
        }

        private static void add(StatPoint point)
        {
            var pointAdded = PointAdded;
            if (pointAdded == null)
            {
                return;
            }
            _points.Enqueue(point);
            pointAdded(null, EventArgs.Empty);
        }
    }
}
