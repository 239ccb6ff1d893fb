/*
 * A top panel with a tabbed toolbar, pin and unpin buttons with a Pinned state, and a request to
 * minimize to the tray.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TabbedToolbar;

namespace DRAREREX.Framework.UI.Contracts.TopPanel
{
    public interface ITopPanel : IBaseTopPanel
    {
        bool CanMinimize { get; set; }

        ITabbedToolbar TabbedToolbar { get; set; }

        /// <summary>
        /// The pin and unpin buttons are exposed separately, alongside the Pinned flag and the
        /// PinnedStateChanged event.
        /// </summary>
        ISimpleButton UnPinButton { get; }
        ISimpleButton PinButton { get; }
        bool Pinned { get; set; }
        bool IsMonitoringState { get; set; }

        event EventHandler MinimizeToTrayRequested;
        event EventHandler PinnedStateChanged;
    }
}
