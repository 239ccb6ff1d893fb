/*
 * One map view mode as a disposable state object, linked to its previous state through
 * PrevMapViewModeState. It offers Apply, Transit, animation updates and handling of camera marker
 * clicks.
 */
using System;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.System.Map.Contracts
{
    public interface IMapViewModeState : IDisposable
    {
        MapViewMode MapViewMode { get; }

        IMapViewModeState PrevMapViewModeState { get; }

        void Apply();

        void Transit();

        void UpdateAnimations();

        void ProcessVideoCameraMarkerMouseClick(VideoCameraMarkerClickEventArgs videoCameraMarkerClickEventArgs);
    }
}
