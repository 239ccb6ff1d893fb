/*
 * Process-wide single instance that records when each request id was created and which (request
 * id, viewport id) pairs have been seen. Add records the creation time in UTC. IsFirstFrame
 * returns the time elapsed since Add, or zero if the id was never added. It returns true only the
 * first time a given pair is passed. Clear resets both collections.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.OpenGL.Model
{
    /// <summary>
    /// Хранилище реквестов. Для возможности лучшей отладки фиксируется время создания. 
    /// </summary>
    public class ArchiveIteratorRequestIdStorage
    {
        private static ArchiveIteratorRequestIdStorage _myInstance;
        private HashSet<Pair<int, int>> _viewPorts = new HashSet<Pair<int, int>>();
        private ConcurrentDictionary<int, DateTime> _requestCreatingTimes = new ConcurrentDictionary<int, DateTime>();

        private object _lock = new object();

        private ArchiveIteratorRequestIdStorage()
        {
        }

        public static ArchiveIteratorRequestIdStorage Instance
        {
            get { return _myInstance ?? (_myInstance = new ArchiveIteratorRequestIdStorage()); }
        }

        public void Clear()
        {
            lock (_lock)
            {
                _viewPorts.Clear();
                _requestCreatingTimes.Clear();
            }
        }

        public void Add(int requestId)
        {
            // TryAdd keeps the first time recorded, so adding a duplicate id does not restart its
            // clock.
            _requestCreatingTimes.TryAdd(requestId, DateTime.UtcNow);
        }

        public bool IsFirstFrame(int requestId, int viewPortId, out TimeSpan requestDuration)
        {
            if (_requestCreatingTimes.TryGetValue(requestId, out DateTime creatingTime))
            {
                requestDuration = DateTime.UtcNow - creatingTime;
            }
            else
            {
                requestDuration = new TimeSpan();
            }

            // The lock guards the HashSet, which unlike the concurrent dictionary is not built for
            // use from several threads at once.
            lock (_lock)
            {
                return _viewPorts.Add(new Pair<int, int>(requestId, viewPortId));
            }
        }
    }
}
