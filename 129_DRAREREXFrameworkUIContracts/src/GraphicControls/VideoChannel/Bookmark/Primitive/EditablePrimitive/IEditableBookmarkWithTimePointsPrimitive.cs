/*
 * Contract for primitives that key their data by time point: save it, optionally adding a missing
 * point, remove, select or clear it, and read the points and time bounds.
 */
using System;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.EditablePrimitive
{
    public interface IEditableBookmarkWithTimePointsPrimitive
    {
        IEnumerable<DateTime> TimePoints { get; }
        DateTime BeginTime { get; }
        DateTime EndTime { get; }
        void SaveDataByTime(DateTime time, bool addIfNotExist);
        void RemoveDataByTime(DateTime time);
        void ClearData();
        void SelectDataByTime(DateTime time);
    }
}
