using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.BusinessLayer.Model.BusinessLayerObserver
{
    /// <summary>
    /// Класс для организации очистки ресурсов
    /// </summary>
    internal class CleanupHandler
    {
        #region Fields

        /// <summary>
        /// Key under which this handler sits in the shared registry; the root keeps an empty name
        /// and is never added to the registry.
        /// </summary>
        private readonly string _name;

        private Action _cleanup;

        private CleanupHandler _parent;

        private List<CleanupHandler> _children;

        /// <summary>
        /// One dictionary shared by the root and every handler created through it, so a name is
        /// unique across the whole tree and one lock covers all of them.
        /// </summary>
        private Dictionary<string, CleanupHandler> _allHandlers;

        #endregion

        #region .ctor

        /// <summary>
        /// Конструктор управляющего класса
        /// </summary>
        public CleanupHandler()
        {
            _allHandlers = new Dictionary<string, CleanupHandler>();
            _name = string.Empty;
        }

        /// <summary>
        /// Конструктор именованного объекта, который будет регистриоваться в управляющем классе
        /// </summary>
        private CleanupHandler(Action cleanup, Dictionary<string, CleanupHandler> allHandlers, CleanupHandler parent, string name)
        {
            _cleanup = cleanup;
            _allHandlers = allHandlers;
            _parent = parent;
            _name = name;

        }

        #endregion

        #region Public methods

        /// <summary>
        /// Метод регистрации объекта в управляющем классе
        /// </summary>
        /// <param name="name">Имя объекта</param>
        /// <param name="parentName">Имя родительского обхекта, отпадет автоматически при очистке родительского</param>
        /// <param name="cleanup">Метод очистки</param>
        public bool Add(string name, string parentName, Action cleanup)
        {
            // Every handler locks the same shared dictionary, so nested calls from a parent's Add
            // or Cleanup re-enter a lock this thread already holds.
            lock (_allHandlers)
            {
                // An unknown parent name makes the call return false without registering anything;
                // a known one registers the child one level under that parent.
                if (!string.IsNullOrEmpty(parentName))
                {
                    CleanupHandler parent;
                    if (_allHandlers.TryGetValue(parentName, out parent))
                    {
                        // Passing null as the parent name makes the parent take the direct branch
                        // below, which also refuses a name that is already registered.
                        return parent.Add(name, null, cleanup);
                    }
                }
                else if (!_allHandlers.ContainsKey(name))
                {
                    CleanupHandler child = new CleanupHandler(cleanup, _allHandlers, this, name);
                    _allHandlers.Add(name, child);
                    if (_children == null)
                    {
                        _children = new List<CleanupHandler>();
                    }
                    _children.Add(child);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Вызов очистки по имени
        /// </summary>
        /// <param name="name">Имя объекта для очистки</param>
        public void Cleanup(string name)
        {
            lock (_allHandlers)
            {
                CleanupHandler handler;
                // An unknown name is ignored silently.
                if (_allHandlers.TryGetValue(name, out handler))
                {
                    handler.Cleanup();
                }
            }
        }

        /// <summary>
        /// Вызов очистки объекта, вложенного в родительский
        /// </summary>
        /// <param name="name">Имя объекта для очистки</param>
        /// <param name="parent">Имя родительского объекта</param>
        public void Cleanup(string name, string parent)
        {
            lock (_allHandlers)
            {
                CleanupHandler handler;
                // Only the parent's presence is checked; the name is then looked up in the whole
                // shared registry, so a handler registered under another parent is cleaned as
                // well.
                if (_allHandlers.TryGetValue(parent, out handler))
                {
                    handler.Cleanup(name);
                }
            }
        }

        /// <summary>
        /// Вызов очистки всех потомков и самого объекта
        /// </summary>
        public void Cleanup()
        {
            lock (_allHandlers)
            {
                // Decided before _parent is cleared: only a handler with no parent, which is the
                // root, goes on to drain the whole registry.
                var removeFromParent = _parent != null;
                if (removeFromParent)
                {
                    // Detaching first stops a later cleanup of the former parent from reaching
                    // this handler a second time.
                    _parent._children.Remove(this);
                    _parent = null;
                }
                doCleanup();
                if (!removeFromParent)
                {
                    // The root's doCleanup only runs its direct children, so this loop clears
                    // every entry that is still left. Each Cleanup call removes at least its own
                    // entry, so the loop ends.
                    while (_allHandlers.Any())
                    {
                        _allHandlers.First().Value.Cleanup();
                    }
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Рекурсивный метод очистки
        /// </summary>
        private void doCleanup()
        {
            if (_cleanup != null)
            {
                _cleanup();
                // Cleared after the call so the action runs at most once. If the action throws, it
                // stays set and the handlers below are not processed.
                _cleanup = null;
            }

            if (_children != null)
            {
                // Recursion goes through doCleanup and not Cleanup, so children are not removed
                // from this list while it is being enumerated.
                _children.ForEach(child => child.doCleanup());
                _children.Clear();
            }

            // The root's name is empty and was never added, so this removes nothing for the root.
            _allHandlers.Remove(_name);
        }

        #endregion
    }
}
