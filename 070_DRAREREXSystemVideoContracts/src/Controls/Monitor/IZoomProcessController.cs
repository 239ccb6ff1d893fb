/*
 * Declares a disposable zoom process controller. It holds the current ZoomStep, accepts step, in,
 * out and expand-or-collapse requests plus per-channel zoom permission, and signals zoom start,
 * finish and button refreshes through events.
 */
using DRAREREX.Framework.UI.Contracts.Zoom;

using System;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor {

    public interface IZoomProcessController : IDisposable {
        event EventHandler ZoomStarted;

        event EventHandler ZoomFinished;

        event EventHandler UpdateZoomButtonsRequested;

        ZoomStep Step { get; }

        void ZoomRequest(ZoomStep step);

        void ZoomInRequest();

        void ZoomOutRequest();

        void ProcessExpandOrCollapseRequest();

        void SetSelectedChannelIndex(int index, bool isZoomPermitted);

        void UpdateSelectedChannelZoomPermit(bool isZoomPermitted);

        bool IsZoomPossibleForChannel(ZoomType zoom, int channelIdx);
    }
}
