/*
 * Event data carrying the time elapsed since the previous frame.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts
{
    public class FrameTimeEventArgs : EventArgs
    {
        public float TimeSinceLastFrame { get; set; }
    }
}
