/*
 * Collects archive segments in the order they are added and also sorts them into two lists
 * relative to a fixed cursor time. BeforeCursorTimeSegments holds segments starting before the
 * cursor, newest addition first. AfterCursorTimeSegments holds segments ending after the cursor,
 * in the order they were added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Horizontal;
using DRAREREX.BusinessLayer.Utility;

namespace DRAREREX.System.Video.Controllers.Archive.ChannelArchive
{
    public class WithoutArchiveSegments : IEnumerable<ISegmentWithRange>
    {
        private readonly List<ISegmentWithRange> _items;
        private readonly DateTime _cursorTime;

        public readonly IList<ISegmentWithRange> BeforeCursorTimeSegments = new List<ISegmentWithRange>();
        public readonly IList<ISegmentWithRange> AfterCursorTimeSegments = new List<ISegmentWithRange>();

        public WithoutArchiveSegments(DateTime cursorTime)
        {
            _cursorTime = cursorTime;
            _items = new List<ISegmentWithRange>();
        }

        public void Add(ISegmentWithRange segment)
        {
            _items.Add(segment);
            // With the cursor at 10:00, a 09:00–11:00 segment goes into both lists, 10:00–12:00
            // only into the after list, and 10:00–10:00 into neither.
            if (segment.Range.Begin < _cursorTime)
            {
                BeforeCursorTimeSegments.Insert(0, segment);
            }
            if (segment.Range.End > _cursorTime)
            {
                AfterCursorTimeSegments.Add(segment);
            }
        }

        public IEnumerator<ISegmentWithRange> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        /// <summary>
        /// Reorders only the full list. The before and after lists keep their original order.
        /// </summary>
        public void Sort(IComparer<ISegmentWithRange> comparer)
        {
            _items.Sort(comparer);
        }

        /// <summary>
        /// Returns the internal list itself, so changes made through it also change what this
        /// object enumerates.
        /// </summary>
        public List<ISegmentWithRange> AsList()
        {
            return _items;
        }
    }
}
