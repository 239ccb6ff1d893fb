using System;
using System.Collections.Generic;

using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI
{
    /// <summary>
    /// Represents a timeline flag.
    /// </summary>
    public interface IFlagUI : IUIAObjectGuidSupport, IUIAHelpTextSupport
    {
        /// <summary>
        /// Gets a flag alert guid.
        /// </summary>
        Guid AlertGuid { get; }

        /// <summary>
        /// Gets the type of flag.
        /// </summary>
        FlagType Type { get; }

        /// <summary>
        /// Gets a value indicating whether flag is group.
        /// </summary>
        bool IsGroup { get; }

        /// <summary>
        /// Gets a flag offset to the track start.
        /// </summary>
        float Offset { get; }

        /// <summary>
        /// Gets a flag's tool tip text.
        /// </summary>
        string ToolTipText { get; }

        /// <summary>
        /// Gets a flag's tool tip title.
        /// </summary>
        string ToolTipTitle { get; }

        /// <summary>
        /// Gets a value indicating whether flag is selected.
        /// </summary>
        bool IsSelected { get; }

        /// <summary>
        /// Gets the flag children flag datas.
        /// </summary>
        IEnumerable<ITimelineTrackFlagData> ChildFlagDatas { get; }

        /// <summary>
        /// Updates the position of a flag.
        /// </summary>
        /// <param name="newOffset">New offet to the track start.</param>
        void UpdateOffset(float newOffset);

        /// <summary>
        /// Sorts the flag children by their offsets.
        /// </summary>
        void Sort();
    }
}
