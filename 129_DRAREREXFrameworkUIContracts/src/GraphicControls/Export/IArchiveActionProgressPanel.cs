/*
 * Contract for a top panel that shows the progress of an archive action: the view raises user
 * requests as events, and the caller pushes status values in.
 */
using System;
using DRAREREX.Framework.UI.Contracts.TopPanel;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Export {
    public interface IArchiveActionProgressPanel : IBaseTopPanel {
        event EventHandler StopActionRequest;
        event EventHandler NextActionInfoRequest;
        event EventHandler PreviousActionInfoRequest;
        event EventHandler CloseAllMessages;
        event EventHandler CloseMessage;
        string Info { get; set; }
        /// <summary>
        /// Write-only: the panel receives the elapsed time but has no getter for it.
        /// </summary>
        TimeSpan Elapsed { set; }
        bool IsActionFinish { get; set; }
        bool IsCloseAllMessageEnable { get; set; }

        void SetGeneralInformation(int messageCount, int messageNumber, int totalPercent);
    }
}
