/*
 * A live connection bound to one viewport id. It connects with the screen and viewport sizes and a
 * green-stream scale ratio.
 */
using System;
using System.Drawing;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer
{
    /// <summary>
    /// Represents the live connection.
    /// </summary>
    public interface ILiveConnection : IMultimediaConnection, IDisposable
    {
        int ViewportId { get; }
        void Connect(Size screenSize, Size viewportSize, float greenStreamScaleRatio);
    }
}
