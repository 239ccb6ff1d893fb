/*
 * Bundles a frame timer with a video monitor model, disposable as one unit.
 */
using System;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.System.Video.Contracts.Model
{
    public interface IVideoMonitorModelProxy : IDisposable
    {
        IFrameTimer FrameTimer { get; }
        IVideoMonitorModel Model { get; }
    }
}
