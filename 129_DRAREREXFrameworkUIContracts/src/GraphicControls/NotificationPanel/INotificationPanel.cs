/*
 * Top notification panel contract. Message holds the shown text, SetMessageCount passes the total
 * count and the current index, and events request accept, next, previous, close all or the
 * journal.
 */
using System;
using DRAREREX.Framework.UI.Contracts.TopPanel;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.NotificationPanel
{
    public interface INotificationPanel : IBaseTopPanel
    {
        string Message { get; set; }
        void SetMessageCount(int messageCount, int messageIndex);

        event EventHandler MessageAccepted;
        event EventHandler NextMessageRequest;
        event EventHandler PreviousMessageRequest;
        event EventHandler CloseAllMessageRequested;
        event EventHandler GoJournalRequested;
    }
}
