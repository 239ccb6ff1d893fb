/*
 * Contract for a mask comment primitive whose data is kept per time point within BeginTime and
 * EndTime. The data at a given time can be saved, removed or selected.
 */
using System;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.EditablePrimitive
{
    public interface IEditableMaskCommentPrimitive
    {
        IEnumerable<DateTime> TimePoints { get; }

        DateTime BeginTime { get; }

        DateTime EndTime { get; }

        void SaveDataByTime(DateTime time, bool addIfNotExist);

        void RemoveDataByTime(DateTime time);

        void SelectDataByTime(DateTime time);
    }
}
