/*
 * Extends a track row with alarm flags, a selection state and a title widget that is created on
 * first access through the controls factory. Select stores the state and passes it to the title if
 * one exists. createTitle copies the current state into a title made later, so both stay in step
 * in either order. Dispose releases the title only if it was created.
 */
namespace DRAREREX.Framework.UI.GraphicControls.Timeline.Track
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using BusinessLayer.Contracts.Domain.Archive;
    using BusinessLayer.Contracts.LogicalObjects;
    using Contracts.Factories;
    using Contracts.GraphicControls.Timeline.TrackUI;
    using Contracts.GraphicControls.Widget;
    using Framework.BaseUtils;
    using Framework.Utility;
    using Framework.Utility.CustomUIA;

    public class ArchiveTrackUI : TrackUI, IArchiveTrackUi
    {
        public const String TRACK_TITLE_SKIN_ID = "{CB816CE2-B702-4405-B861-BBC6028D8F3E}";

        private readonly IGraphicControlsFactory _controlsFactory;

        private ITrackTitle _trackTitle;

        public ArchiveTrackUI(IEnumerable<ISegmentUI> segments,
                              IEnumerable<IFlagUI> flags,
                              Guid trackId,
                              ICameraAdapter camera,
                              IEnumerable<IArchiveDataSource> archives,
                              IGraphicControlsFactory controlsFactory)
            : base(segments, trackId, camera, archives)
        {
            // Guard.ArgumentNotNull rejects a null flags sequence, both here and in UpdateFlags.
            Flags = Guard.ArgumentNotNull(flags, "flags");
            _controlsFactory = Guard.ArgumentNotNull(controlsFactory, "controlsFactory");
        }

        public IEnumerable<IFlagUI> Flags { get; private set; }
        public Boolean IsSelected { get; private set; }
        public IWidget Title
        {
            get
            {
                // The title is built lazily and cached, so later reads return the same widget.
                return _trackTitle ?? (_trackTitle = createTitle());
            }
        }

        public void Select(Boolean isSelected)
        {
            IsSelected = isSelected;
            if (_trackTitle != null)
            {
                _trackTitle.IsSelected = isSelected;
            }
        }

        public void Dispose()
        {
            _trackTitle?.Dispose();
        }

        public void UpdateFlags(IEnumerable<IFlagUI> flags)
        {
            // Replaces the whole flag sequence. Nothing is merged with the old flags.
            Flags = Guard.ArgumentNotNull(flags, "flags");
        }

        public IFlagUI HasFlagInOffsetRange(Single minOffset, Single maxOffset)
        {
            // Returns the first flag whose Offset lies within the inclusive range, or null if none
            // does.
            return Flags.FirstOrDefault(flag => flag.Offset.ArgumentInRangeInclusive(minOffset, maxOffset));
        }

        private ITrackTitle createTitle()
        {
            // The title text is the camera's display id.
            ITrackTitle track = _controlsFactory.CreateTrackTitle(TRACK_TITLE_SKIN_ID, Camera.DisplayId.ToString());
            track.IsSelected = IsSelected;
            return track;
        }

        public override HelpText HelpText
        {
            get
            {
                HelpText helpText = base.HelpText;
                helpText.AddValue("IsSelected", IsSelected);
                helpText.AddValue("Flags", Flags);

                return helpText;
            }
        }
    }
}
