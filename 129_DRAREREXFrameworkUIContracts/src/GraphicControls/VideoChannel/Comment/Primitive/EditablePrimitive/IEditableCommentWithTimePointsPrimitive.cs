namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.EditablePrimitive
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents comment primitive with time points.
    /// </summary>
    public interface IEditableCommentWithTimePointsPrimitive
    {
        /// <summary>
        /// Gets the time points.
        /// </summary>
        /// <value>
        /// The time points.
        /// </value>
        IEnumerable<DateTime> TimePoints { get; }

        /// <summary>
        /// Gets the begin time.
        /// </summary>
        /// <value>
        /// The begin time.
        /// </value>
        DateTime BeginTime { get; }

        /// <summary>
        /// Gets the end time.
        /// </summary>
        /// <value>
        /// The end time.
        /// </value>
        DateTime EndTime { get; }

        /// <summary>
        /// Saves the primitive data by time.
        /// </summary>
        /// <param name="time">The time.</param>
        /// <param name="addIfNotExist">if set to <c>true</c> [add if not exist].</param>
        void SaveDataByTime(DateTime time, bool addIfNotExist);

        /// <summary>
        /// Removes the primitive data by time.
        /// </summary>
        /// <param name="time">The time.</param>
        void RemoveDataByTime(DateTime time);

        /// <summary>
        /// Selects the primitive data by time.
        /// </summary>
        /// <param name="time">The time.</param>
        void SelectDataByTime(DateTime time);
    }
}
