/*
 * Declares a widget that exposes the editing-mode, archive, live-only and search substrates plus a
 * Parts sequence of base substrates, and sets which one is active. It raises request events for
 * live, archive, search, timeline, immersion and the time compressor; the time compressor event
 * carries a bool. It takes padding updates and availability updates for the zoom and immersion
 * buttons.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate
{
    public interface ISubstrate : IWidget
    {
        event EventHandler ControlPaddingChanged;

        event EventHandler LiveStateRequested;

        event EventHandler ArchiveRequested;

        event EventHandler SearchModeRequested;

        event DataEventHandler<bool> TimeCompressorRequested;

        event EventHandler TimelineRequested;

        event EventHandler ImmersionModeRequested;

        IEnumerable<IBaseCustomSubstrate> Parts { get; }

        IEditingModeSubstrate EditingModeSubstrate { get; }

        IArchiveSubstrate ArchiveSubstrate { get; }

        ILiveOnlySubstrate LiveOnlySubstrate { get; }

        ISearchSubstrate SearchSubstrate { get; }

        bool IsImmersionAvailable { get; set; }

        void RequestImmersionMode();

        void HideAll();

        void UpdateControlPadding();

        void SetActiveSubstrate(IBaseCustomSubstrate customSubstrate);

        Padding GetControlPadding();

        void UpdateZoomButtonsAvailability(bool isZoomInAllowed, bool isZoomOutAllowed);

        /// <summary>
        /// Camera availability and map placement come in as two separate flags, and the
        /// implementation combines them into the button state.
        /// </summary>
        void UpdateImmersionInButtonAvailability(bool isCameraAvailable, bool isCameraOnMap);

        void SetTimeCompressorOn(bool on);
    }
}
