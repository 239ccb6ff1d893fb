/*
 * Declares a bottom toolbar widget. It raises an alert-resolved event that carries a severity and
 * an alert-escalated event, exposes a play control with a speed-change event, and takes alert info
 * text.
 */
using System;
using static Norvivio.Bl.Events.AlertState.Types;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate
{
    public interface ISubstrateBottomToolbar : IWidget
    {
        event DataEventHandler<ESeverity> AlertResolved;
        event EventHandler AlertEscalated;

        int UpdateBottomToolbarCollection();
        /// <summary>
        /// Populate and SetConstraints take no arguments, so they work from state the toolbar
        /// already holds.
        /// </summary>
        void Populate();
        void SetConstraints();

        // The rollback toolbar of the older alert substrate (133 AlertSubstrate): its play control and
        // alert text.
        event DataEventHandler<PlaySpeed> PlaySpeedChanged;
        IPlayControl PlayControl { get; }
        void SetAlertInfoText(string text);
    }
}
