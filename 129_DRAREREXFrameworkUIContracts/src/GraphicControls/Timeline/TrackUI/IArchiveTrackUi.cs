using System;
using System.Collections.Generic;

using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI
{
    /// <summary>
    /// Represents a track with segments for timeline browser.
    /// </summary>
    public interface IArchiveTrackUi : ITrackUI, IUIAProviderSupport, IUIAObjectGuidSupport, IUIAHelpTextSupport, IDisposable
    {
        /// <summary>
        /// Gets collection of existing flags at track for timeline browser.
        /// </summary>
        IEnumerable<IFlagUI> Flags { get; }

        /// <summary>
        /// Gets a value indicating whether track is selected.
        /// </summary>
        bool IsSelected { get; }

        /// <summary>
        /// Gets a track title.
        /// </summary>
        IWidget Title { get; }

        /// <summary>
        /// Selects/unselects a track.
        /// </summary>
        /// <param name="isSelected">Selection flag.</param>
        void Select(bool isSelected);

        /// <summary>
        /// Updates flags at track.
        /// </summary>
        /// <param name="flags">New flags.</param>
        void UpdateFlags(IEnumerable<IFlagUI> flags);

        /// <summary>
        /// Determines flags on track by the specified offset range.
        /// </summary>
        /// <param name="minOffset">The min offset to the track start.</param>
        /// <param name="maxOffset">The max offset to the track start.</param>
        /// <returns>Flags between limits.</returns>
        IFlagUI HasFlagInOffsetRange(float minOffset, float maxOffset);
    }
}
