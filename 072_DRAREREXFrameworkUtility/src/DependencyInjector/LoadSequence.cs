using System;
using System.Collections.Generic;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.Framework.Utility.DependencyInjector
{
    /// <summary>
    /// What an owner loads (services it registers in the <see cref="ServiceLocator"/> and objects it keeps) and
    /// unloads together, in reverse order: each service is unregistered, each unload action run and each
    /// disposable disposed.
    /// </summary>
    public sealed class LoadSequence : IDisposable
    {
        private static ILogger Log => BaseUtils.Logging.Log.WithContext<LoadSequence>();

        private readonly List<Action> _unloads = new List<Action>();
        private readonly string _name;

        public LoadSequence(object owner, string name = "")
        {
            _name = owner?.GetType().Name + (string.IsNullOrEmpty(name) ? "" : " " + name);
        }

        public void Add(object item, Action onUnload = null)
        {
            lock (_unloads)
            {
                _unloads.Add(() =>
                {
                    onUnload?.Invoke();
                    (item as IDisposable)?.Dispose();
                });
            }
        }

        public void Register<T>(T service, Action onUnload = null)
        {
            ServiceLocator.RegisterInstance(service);
            Add(service, () =>
            {
                ServiceLocator.UnregisterInstance(service);
                onUnload?.Invoke();
            });
        }

        public void UnloadAll()
        {
            Action[] unloads;
            lock (_unloads)
            {
                unloads = _unloads.ToArray();
                _unloads.Clear();
            }

            for (int i = unloads.Length - 1; i >= 0; i--)
            {
                try
                {
                    unloads[i]();
                }
                catch (Exception exception)
                {
                    Log.Error(exception, $"Unloading of {_name} failed");
                }
            }
        }

        public void Dispose()
        {
            UnloadAll();
        }
    }
}
