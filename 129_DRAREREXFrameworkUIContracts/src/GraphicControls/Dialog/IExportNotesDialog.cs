/*
 * Export dialog that is both a time range dialog and a primary dialog. It collects output path and
 * format, codec and quality, frame frequency, size limit, fps and speed, password, mask and player
 * options, supervisor credentials and track detectors. Callers feed it export settings with live
 * and video-only flags, plus the privacy video switch with per-camera detectors, and then read the
 * chosen values back.
 */
using Norvivio.Bl.Mmexport;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Utility;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog
{
    public interface IExportNotesDialog : ITimeRangeDialog, IPrimaryDialog
    {
        string Notes { get; }
        string OutputPath { get; }
        bool AllInOne { get; }
        EOutputFormat OutputFormat { get; }
        string VideoCodec { get; }
        EQuality VideoCodecQuality { get; }
        EFrameFrequency FrameFrequency { get; }
        int MaxFileSizeInMb { get; }
        float Fps { get; }
        float Speed { get; }
        string Password { get; }
        bool ApplyMask { get; }
        bool InvertMask { get; }
        bool AddPlayer { get; }
        string SupervisorLogin { get; }
        string SupervisorPassword { get; }
        IReadOnlyCollection<string> TrackDetectors { get; }
        IBaseExportSettings ExportSettings { get; }

        /// <summary>
        /// Each entry is a named tuple pairing a camera with its own list of track detectors.
        /// </summary>
        void SetShowPrivacyVideo(bool showPrivacyVideo, IReadOnlyCollection<(ICameraAdapter Camera, IList<IDetector> TrackDetectors)> trackDetectors);

        void SetExportSettings(IBaseExportSettings exportSettings, bool isLive, bool videoOnly);
    }
}
