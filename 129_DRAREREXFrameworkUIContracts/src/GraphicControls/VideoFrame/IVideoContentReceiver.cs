/*
 * Declares a graphic control with a settable content-received flag and its change event, plus a
 * content update call paired with a ContentUpdated event.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    public interface IVideoContentReceiver : IGraphicControl
    {
        bool IsContentReceived
        {
            get;
            set;
        }

        void ProcessContentUpdate();

        event EventHandler ContentReceivedChanged;

        event EventHandler ContentUpdated;
    }
}
