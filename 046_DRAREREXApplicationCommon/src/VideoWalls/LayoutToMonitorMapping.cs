/*
 * Records which layout Guid is shown in each screen area, stored as a list of rectangle and Guid
 * pairs. Add and TryGetLayout both locate an entry through getIndexByBoundsCenter, which matches
 * the first stored rectangle that holds the center of the rectangle passed in. The whole list is
 * written and read as one SerializationInfo entry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;

using DRAREREX.Framework.Contracts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.Common.VideoWalls
{
    [Serializable]
    public class LayoutToMonitorMapping : ILayoutToMonitorMapping, ISerializable
    {
        private readonly IList<KeyValuePair<RectangleF, Guid>> _layoutsMap;

        public IEnumerable<Guid> LayoutGuids => _layoutsMap.Select(pair => pair.Value);

        private const string ENTRY_LAYOUT_IDS = "layout_ids";

        public LayoutToMonitorMapping()
        {
            _layoutsMap = new List<KeyValuePair<RectangleF, Guid>>();
        }

        protected LayoutToMonitorMapping(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                return;
            }
            _layoutsMap = info.TryGetValue<IList<KeyValuePair<RectangleF, Guid>>>(ENTRY_LAYOUT_IDS, new List<KeyValuePair<RectangleF, Guid>>());
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue<IList<KeyValuePair<RectangleF, Guid>>>(ENTRY_LAYOUT_IDS, _layoutsMap);
        }

        /// <summary>
        /// The old entry is removed and the new one appended, so a replaced entry moves to the end
        /// of the list and keeps the new bounds, not the stored ones.
        /// </summary>
        public void Add(RectangleF bounds, Guid layoutGuid)
        {
            int index = getIndexByBoundsCenter(bounds);

            if (index >= 0 && index < _layoutsMap.Count)
            {
                _layoutsMap.RemoveAt(index);
            }

            _layoutsMap.Add(new KeyValuePair<RectangleF, Guid>(bounds, layoutGuid));
        }

        public Guid TryGetLayout(RectangleF bounds)
        {
            int index = getIndexByBoundsCenter(bounds);

            if (index >= 0 && index < _layoutsMap.Count)
            {
                return _layoutsMap[index].Value;
            }

            // Guid.Empty signals that no stored rectangle contains the center of bounds.
            return Guid.Empty;
        }

        /// <summary>
        /// Matching uses containment, not equality. With a stored (0,0,100,100), bounds
        /// (10,10,20,20) matches if GetCenter gives its middle point (20,20). When no key contains
        /// the center, FirstOrDefault gives the default pair, and IndexOf returns -1 unless the
        /// list holds a pair equal to it.
        /// </summary>
        private int getIndexByBoundsCenter(RectangleF bounds)
        {
            var center = bounds.GetCenter();
            return _layoutsMap.IndexOf(_layoutsMap.FirstOrDefault(pair => pair.Key.Contains(center)));
        }
    }
}
