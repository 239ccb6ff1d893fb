/*
 * Holds the media source bindings that share one monitor-side group, and keeps that group and the
 * live connections in step with the list. A factory, chosen once, builds the group lazily. It
 * makes a jitter group when the jitter bounds are non-zero, and otherwise an archive group if the
 * first binding added carries archives. With neither, no group exists, and live bindings connect
 * straight to the controller. Adding or removing bindings raises SourceListChanged. The group's
 * own handler connects new live bindings, and after a removal it rebuilds the group and reconnects
 * the rest. _lock guards the list and the group.
 */
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using garvito.ngp.Common;
using garvito.ngp.Common.Logging;
using garvito.ru.MMSS.MonitorR;
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using ChangeAction = garvito.ngp.Common.ChangeAction;
using EventArgs = System.EventArgs;

namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
    class MediaSourceGroup : IMediaSourceGroup
    {
        /// <summary>
        /// Bindings in insertion order; a binding already contained is skipped on add.
        /// </summary>
        private readonly List<MediaSourceGroupBinding> _sourceList;
        private bool _multithreaded;

        private readonly object _lock = new object();

        private IGroup _group;
        /// <summary>
        /// Factory for _group. It stays null until a jitter or archive kind is known, and once set
        /// nothing replaces it.
        /// </summary>
        private Func<IGroup> _groupConstructor;
        
        public event EventHandler<SourceListChangedArgs> SourceListChanged;

        public ArchiveGroupWrap ArchiveGroup
        {
            get { return _group as ArchiveGroupWrap; }
        }

        public JitterGroup JitterGroup
        {
            get { return (_group as JitterGroupWrap)?.Group; }
        }

        public bool IsArchive { get; private set; }

        public IEnumerable<MediaSourceGroupBinding> Sources
        {
            get
            {
                lock (_lock)
                {
                    // Returns a copy, so callers can enumerate it without holding the lock.
                    return _sourceList.ToList();
                }
            }
        }

        public MediaSourceGroup(garvito.ngp.mmss.Monitor.IMonitorContainer monitorContainer, JitterBufferParams jitterBufferParams, bool multithreaded)
        {
            _sourceList = new List<MediaSourceGroupBinding>();
            MonitorContainer = monitorContainer;
            _multithreaded = multithreaded;

            // если jitterBufferParams не равно 0
            if (jitterBufferParams.LowerBound != TimeSpan.Zero || jitterBufferParams.UpperBound != TimeSpan.Zero)
            {
                // The int cast truncates the bounds to whole milliseconds; e.g. 1.9 ms becomes 1.
                // Each call of the factory creates a new jitter group.
                _groupConstructor = () => new JitterGroupWrap(monitorContainer.Controller.CreateJitterGroup((int)jitterBufferParams.LowerBound.TotalMilliseconds,(int)jitterBufferParams.UpperBound.TotalMilliseconds));
            }

            // The group subscribes to its own event, so live connections follow every list change.
            SourceListChanged += onSourceListChanged;
        }

        internal void CreateGroup(bool force)
        {
            lock (_lock)
            {
                if (_groupConstructor != null)
                {
                    // Without force an existing group is kept; with force it is destroyed and
                    // replaced by a fresh one.
                    if (force || _group == null)
                    {
                        _group?.Destroy();
                        _group = _groupConstructor();
                    }
                }
            }
        }

        public garvito.ngp.mmss.Monitor.IMonitorContainer MonitorContainer { get; }

        public IArchiveIterator CreateArchiveIterator(TimeRange range)
        {
            return new GroupArchiveIterator(this, range);
        }

        public void AddSourceBinding(MediaSourceGroupBinding binding)
        {
            AddSourceBindings(new[] { binding });
        }

        public void AddSourceBindings(IEnumerable<MediaSourceGroupBinding> bindings)
        {
            if (_groupConstructor == null)
            {
                // Only the first binding of a batch is checked, and only while no factory is set.
                if (bindings.FirstOrDefault()?.Archives?.Any()==true)
                {
                    // The factory yields null when the controller is missing, so _group can stay
                    // null.
                    _groupConstructor = () => MonitorContainer.Controller == null ? null : new ArchiveGroupWrap(MonitorContainer.Controller, _multithreaded);
                    IsArchive = true;
                }
            }

            CreateGroup(force: false);

            var eventHandler = (EventHandler<SourceListChangedArgs>)null;
            var list = new List<MediaSourceGroupBinding>();
            // The handler is read inside the lock but invoked after it, so subscribers run without
            // _lock held.
            lock (this._lock)
            {
                foreach (var binding in bindings)
                {
                    if (!this._sourceList.Contains(binding))
                    {
                        this._sourceList.Add(binding);
                        list.Add(binding);
                    }
                }

                if (list.Any())
                {
                    eventHandler = this.SourceListChanged;
                }
            }

            if (eventHandler != null)
            {
                eventHandler((object)this, new SourceListChangedArgs(list, ChangeAction.Add));
            }
        }

        public void RemoveSourceBinding(MediaSourceGroupBinding binding)
        {
            RemoveSourceBindings(new MediaSourceGroupBinding[] { binding });
        }

        public void RemoveSourceBindings(IEnumerable<MediaSourceGroupBinding> bindings)
        {
            EventHandler<SourceListChangedArgs> eventHandler = null;
            var list = new List<MediaSourceGroupBinding>();
            lock (_lock)
            {
                foreach (MediaSourceGroupBinding item in bindings)
                {
                    // Null items and bindings not in the list are ignored; only bindings actually
                    // removed are reported in the event.
                    if (item != null && _sourceList.Remove(item))
                    {
                        list.Add(item);
                    }
                }

                if (list.Any())
                {
                    eventHandler = SourceListChanged;
                }
            }

            if (eventHandler != null)
            {
                eventHandler.Invoke(this, new SourceListChangedArgs(list, ChangeAction.Remove));
            }
        }

        public void Dispose()
        {
            try
            {
                // A failing Destroy is logged, and the reference is cleared either way; the
                // bindings in the list are left as they are.
                _group?.Destroy();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }

            _group = null;
        }

        private void connectLive(MediaSourceGroupBinding binding)
        {
            // JitterGroup is null when no jitter group exists; the binding then connects through
            // the controller's live group.
            binding.DoConnectLive(JitterGroup);
        }

        private void onSourceListChanged(object sender, SourceListChangedArgs e)
        {
            // Runs after the add or remove has released the lock, so it takes _lock again.
            // Connecting also takes each binding's own lock while this one is held.
            lock (this._lock)
            {
                // Archive groups are not touched here; only live sources are connected.
                if (!IsArchive)
                {
                    if (e.ChangeAction == ChangeAction.Add)
                    {
                        e.Bindings.ForEach(connectLive);
                    }
                    else if (_sourceList.Any())
                    {
                        // Remaining bindings are disconnected first, because TryCustomConnect
                        // skips bindings still marked connected. Then the group is rebuilt, and
                        // every binding reconnects to it.
                        _sourceList.ForEach(binding => binding.Disconnect());
                        CreateGroup(force: true);
                        _sourceList.ForEach(connectLive);
                    }
                }
            }
        }
    }
}
