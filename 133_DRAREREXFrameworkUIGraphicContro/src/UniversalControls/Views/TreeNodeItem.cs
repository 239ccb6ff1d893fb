using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using DynamicData;
using DynamicData.Kernel;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Views
{
    /// <summary>
    /// Represents an item (node) inside a tree.
    /// </summary>
    public class TreeNodeItem : BaseNotifyPropertyChanged, IItem, IEquatable<TreeNodeItem>, IDisposable
    {
        private bool _isExpanded;
        private bool _isLoading;
        private bool _hasChildren;
        private string _text;
        private readonly IDisposable _cleanUp;
        /// <summary>
        /// Children are keyed by Key, so adding a child whose key is already present replaces the
        /// existing entry.
        /// </summary>
        private readonly SourceCache<TreeNodeItem, string> _items = new SourceCache<TreeNodeItem, string>(n => n.Key);

        public TreeNodeItem(object data, string key, string text, bool isSelectable = false, Optional<TreeNodeItem> parent = default)
        {
            Data = data;
            Key = key;
            Text = text;
            Parent = parent;
            IsSelectable = isSelectable;

            // HasChildren tracks the child count and raises change notification whenever the cache
            // becomes empty or non-empty.
            _items.CountChanged.Subscribe(count =>
            {
                HasChildren = count > 0;
            });

            // Disposing the node disposes the child cache, which completes ItemsChanged
            // subscriptions.
            _cleanUp = new CompositeDisposable(_items);
        }

        /// <summary>
        /// The parent node.
        /// </summary>
        public Optional<TreeNodeItem> Parent { get; set; }

        /// <summary>
        /// The text to display.
        /// </summary>
        public string Text
        {
            get => _text;
            set => SetAndRaise(ref _text, value);
        }

        /// <summary>
        /// User data associated with the item.
        /// </summary>
        public object Data { get; }

        /// <summary>
        /// Tooltip title.
        /// </summary>
        public string TooltipTitle { get; set; }

        /// <summary>
        /// The data is fixed at construction; setting it through IItem throws.
        /// </summary>
        object IItem.Data
        {
            get => Data;
            set => throw new NotSupportedException();
        }

        /// <summary>
        /// The key identifying the node among its siblings and in lookups.
        /// </summary>
        public string Key { get; }

        /// <summary>
        /// Builds a read-only snapshot on every access; later child changes do not appear in it and
        /// its mutators throw.
        /// </summary>
        IItemCollection IItem.Items => new ItemCollection(Items.Cast<IItem>().ToList());

        public event EventHandler ItemChanged;

        /// <summary>
        /// Child nodes.
        /// </summary>
        public IEnumerable<TreeNodeItem> Items => _items.Items;

        /// <summary>
        /// Emitted whenever items change.
        /// </summary>
        public IObservable<IChangeSet<TreeNodeItem, string>> ItemsChanged => _items.Connect();

        /// <summary>
        /// Determines if the node has a parent.
        /// </summary>
        public bool IsRoot => !Parent.HasValue;

        /// <summary>
        /// Changes when the node is expanded or collapsed.
        /// </summary>
        public bool IsExpanded
        {
            get => _isExpanded;
            set => SetAndRaise(ref _isExpanded, value);
        }

        /// <summary>
        /// Changes when the node enters or leaves a loading state.
        /// </summary>
        public bool IsLoading
        {
            get => _isLoading;
            set => SetAndRaise(ref _isLoading, value);

        }

        /// <summary>
        /// Determines if the node has children.
        /// </summary>
        public bool HasChildren
        {
            get => _hasChildren;
            private set => SetAndRaise(ref _hasChildren, value);
        }

        /// <summary>
        /// Determines if an item can be selected or not.
        /// </summary>
        public bool IsSelectable { get; set; }

        /// <summary>
        /// Used to find a child node.
        /// </summary>
        /// <param name="key">The key to the child node.</param>
        /// <returns>The named child node; or none.</returns>
        public Optional<TreeNodeItem> Lookup(string key)
        {
            var item = _items.Lookup(key);
            if (item.HasValue)
            {
                return item.Value;
            }

            foreach (var node in Items)
            {
                item = node.Lookup(key);
                if (item.HasValue)
                {
                    return item.Value;
                }
            }

            return default(TreeNodeItem);
        }

        /// <summary>
        /// Used to update the collection of children of the node.
        /// </summary>
        /// <param name="updateAction">Invoked for each child update.</param>
        public void Update(Action<ISourceUpdater<TreeNodeItem, string>> updateAction)
        {
            _items.Edit(updateAction);
        }

        /// <summary>
        /// Provides a description of the current node and its state.
        /// </summary>
        public TreeItemDescription Description => new TreeItemDescription(Text, Key, IsExpanded, false, null, IsSelectable);

        /// <summary>
        /// Nodes are never hidden by a filter; writes are ignored.
        /// </summary>
        public bool IsHiddenByFilter { get => false; set { } }

        public void Dispose()
        {
            _cleanUp.Dispose();
        }

        /// <summary>
        /// Two nodes are equal when their keys match, whatever their text, data or parent;
        /// GetHashCode follows the same key.
        /// </summary>
        public bool Equals(TreeNodeItem other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return string.Equals(Key, other.Key);
        }

        /// <summary>
        /// Unlike the typed overload, comparison through IItem uses Data, so two nodes can be
        /// unequal here yet equal by key.
        /// </summary>
        public bool Equals(IItem other)
        {
            return Equals(Data, other?.Data);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return Equals(obj as TreeNodeItem);
        }

        public override int GetHashCode()
        {
            return Key?.GetHashCode() ?? 0;
        }

        private class ItemCollection : IItemCollection
        {
            private readonly List<IItem> _source;

            public ItemCollection(List<IItem> source)
            {
                _source = source;
            }
            public IEnumerator<IItem> GetEnumerator()
            {
                return _source.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            public void Add(IItem item)
            {
                throw new NotSupportedException();
            }
            public void Clear()
            {
                throw new NotSupportedException();
            }

            public bool Contains(IItem item)
            {
                return _source.Contains(item);
            }

            public void CopyTo(IItem[] array, int arrayIndex)
            {
                _source.CopyTo(array, arrayIndex);
            }

            public bool Remove(IItem item)
            {
                throw new NotSupportedException();
            }

            public int Count => _source.Count;
            public bool IsReadOnly => true;

            public int IndexOf(IItem item)
            {
                return _source.IndexOf(item);
            }

            public void Insert(int index, IItem item)
            {
                throw new NotSupportedException();
            }

            public void RemoveAt(int index)
            {
                throw new NotSupportedException();
            }

            public IItem this[int index]
            {
                get => _source[index];
                set => throw new NotSupportedException();
            }
        }
    }
}
