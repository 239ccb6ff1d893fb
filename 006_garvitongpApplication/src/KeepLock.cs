/*
 * Holds a BaseCorbaService lock for a using block: Lock on construction, Unlock on Dispose, so
 * dispose each instance once.
 */
using System;

namespace garvito.ngp.Application
{
    class KeepLock : IDisposable
    {
        BaseCorbaService obj;

        internal KeepLock(BaseCorbaService obj)
        {
            this.obj = obj;
            obj.Lock();
        }

        #region IDisposable Members

        public void Dispose()
        {
            obj.Unlock();
        }

        #endregion
    }
}
