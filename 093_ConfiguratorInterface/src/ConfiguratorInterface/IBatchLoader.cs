/*
 * Lets callers get a disposable object by id, supplying a factory delegate that creates it.
 */
using System;

namespace ConfiguratorInterface
{
    public delegate T BLAcquireDelegate<T>();

    public interface IBatchLoader
    {
        T Get<T>(string id, BLAcquireDelegate<T> acquire) where T : class, IDisposable;
    }
}
