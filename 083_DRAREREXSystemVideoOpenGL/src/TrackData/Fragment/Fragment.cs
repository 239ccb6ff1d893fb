/*
 * Base store for a fragment: a fixed time range plus a list of items, deduplicated with Distinct
 * in the given order. GetContent hands out a fresh list on each call, optionally filtered, so
 * callers can change that list without touching the stored content.
 */
using DRAREREX.System.Video.Contracts.Model.TrackData;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.Archive.Data;

namespace DRAREREX.System.Video.OpenGL.TrackData.Fragment
{
    public abstract class Fragment<T> : IFragment<T>
    {
        private readonly TimeRange _range;
        private IList<T> _content;
        /// <summary>
        /// Builds a logger with this fragment as its context on every access.
        /// </summary>
        protected ILogger Log => global::DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this);
        protected Fragment(TimeRange range, IEnumerable<T> content)
        {
            SetContent(content.Distinct());
            _range = range;
        }

        public DateTime Begin => _range.Begin;

        public DateTime End => _range.End;

        public TimeRange Range => _range;

        public IList<T> GetContent(Func<T, bool> predicate = null)
        {
            IEnumerable<T> result = predicate == null ? _content : _content.Where(predicate);
            return result.ToList();
        }

        public void SetContent(IEnumerable<T> content)
        {
            // Copies the input and replaces the previous content.
            _content = new List<T>(content);
        }

        public override string ToString()
        {
            return $"[TrackFragment]: Begin - {Begin}, End - {End}";

        }
    }
}
