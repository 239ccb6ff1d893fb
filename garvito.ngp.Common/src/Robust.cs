using System;
using Ch.Elca.Iiop;

namespace garvito.ngp.Common
{
    /// <summary>
    /// Holds a reference to a remote object that may go away. The reference is resolved through the
    /// factory on first use; a call that fails for any reason other than an IDL user exception drops the
    /// reference, resolves it again and repeats the call once. What still fails goes to the error
    /// handler, or is thrown when there is none.
    /// </summary>
    public class Robust<T> where T : class
    {
        private readonly Func<T> _factory;
        private readonly object _lock = new object();
        private T _object;

        public delegate void ExecuteMethodDelegate(T obj);

        public Robust(Func<T> factory)
        {
            _factory = factory;
        }

        /// <summary>Starts with an already resolved object; the factory is used after it fails.</summary>
        public Robust(Func<T> factory, T obj)
        {
            _factory = factory;
            _object = obj;
        }

        public void ExecuteMethod(ExecuteMethodDelegate method)
        {
            ExecuteMethod(method, null);
        }

        public void ExecuteMethod(ExecuteMethodDelegate method, Action<Exception> onError)
        {
            T obj = null;
            try
            {
                obj = Acquire();
                method(obj);
                return;
            }
            catch (AbstractUserException e)
            {
                // A user exception is the remote object's answer, not a lost connection.
                HandleError(e, onError);
                return;
            }
            catch (Exception)
            {
                Release(obj);
            }

            try
            {
                method(Acquire());
            }
            catch (Exception e)
            {
                if (!(e is AbstractUserException))
                {
                    Release(null);
                }
                HandleError(e, onError);
            }
        }

        /// <summary>
        /// Calls method as ExecuteMethod does and hands its result to onSuccess; onSuccess runs once, after the
        /// call that succeeded.
        /// </summary>
        public void ExecuteMethod<TResult>(Func<T, TResult> method, Action<TResult> onSuccess, Action<Exception> onError)
        {
            bool succeeded = false;
            TResult result = default(TResult);
            ExecuteMethod(obj =>
            {
                result = method(obj);
                succeeded = true;
            }, onError);
            if (succeeded)
            {
                onSuccess(result);
            }
        }

        private static void HandleError(Exception e, Action<Exception> onError)
        {
            if (onError == null)
            {
                throw e;
            }
            onError(e);
        }

        private T Acquire()
        {
            lock (_lock)
            {
                if (_object == null)
                {
                    _object = _factory();
                }
                return _object;
            }
        }

        /// <summary>Forgets the object, unless another caller has already replaced it.</summary>
        private void Release(T failed)
        {
            lock (_lock)
            {
                if (failed == null || ReferenceEquals(_object, failed))
                {
                    _object = null;
                }
            }
        }
    }
}
