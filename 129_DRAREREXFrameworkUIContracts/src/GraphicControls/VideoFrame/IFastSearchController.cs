/*
 * Declares a disposable controller with Start and Stop calls, matching Started and Stopped events,
 * an IsActivated flag and an appearance refresh.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame 
{
    public interface IFastSearchController : IDisposable
    {
        event EventHandler Started;

        event EventHandler Stopped;

        bool IsActivated { get; }

        void Start();

        void Stop();

        void UpdateAppearance();
    }
}
