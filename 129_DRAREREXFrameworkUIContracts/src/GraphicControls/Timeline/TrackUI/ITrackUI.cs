using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI
{
    /// <summary>
    /// Represents UI track.
    /// </summary>
    public partial interface ITrackUI : IUIAProviderSupport, IUIAObjectGuidSupport, IUIAHelpTextSupport
    {
        /// <summary>
        /// Gets source camera.
        /// </summary>
        ICameraAdapter Camera { get; }

        /// <summary>
        /// Archive data sorces containg segments to be displayed.
        /// </summary>
        IEnumerable<IArchiveDataSource> Archives { get; set; }

        /// <summary>
        /// Track identifier.
        /// </summary>
        Guid TrackId { get; set; }

        /// <summary>
        /// Gets or sets the location of the track in timeline.
        /// </summary>
        int Location { get; set; }

        /// <summary>
        /// Gets UIs of the track segments.
        /// </summary>
        IEnumerable<ISegmentUI> Segments { get; }

        /// <summary>
        /// Gets or sets width of track container.
        /// </summary>
        int Width { get; set; }

        /// <summary>
        /// Updates track segments.
        /// </summary>
        /// <param name="segments">New archive containte segments to be displayed.</param>
        void UpdateSegments(IEnumerable<ISegmentUI> segments);
    }
}
