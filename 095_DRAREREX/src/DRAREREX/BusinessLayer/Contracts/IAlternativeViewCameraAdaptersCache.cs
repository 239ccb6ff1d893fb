/*
 * Contract for a cache of alternative-view camera name pairs. It has Start and Stop, an
 * invalidation flag and event, and a query that leaves out one camera adapter.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.BusinessLayer.Contracts
{
    public interface IAlternativeViewCameraAdaptersCache
    {
        event EventHandler CacheInvalidated;
        bool IsInvalidated { get; }
        void Start();
        void Stop();
        void Invalidate();
        IEnumerable<KeyValuePair<string, string>> GetAlternativeCamerasExcept(ICameraAdapter cameraAdapter);
    }
}
