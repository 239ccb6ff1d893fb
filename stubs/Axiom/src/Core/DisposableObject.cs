// Stand-in for Axiom.Core.DisposableObject of the Axiom 3D engine: the base of its disposable objects, which free
// their resources once, in dispose(bool).
using System;

namespace Axiom.Core
{
    public abstract class DisposableObject : IDisposable
    {
        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            if (IsDisposed)
                return;
            dispose(true);
            IsDisposed = true;
            GC.SuppressFinalize(this);
        }

        protected virtual void dispose(bool disposeManagedResources)
        {
        }
    }
}
