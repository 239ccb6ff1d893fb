namespace DRAREREX.System.Configuration.Controllers
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Linq;
    using global::System.Reactive;
    using global::System.Reactive.Disposables;
    using global::System.Reactive.Linq;
    using global::System.Reactive.Subjects;
    using global::System.Threading;
    using global::System.Threading.Tasks;
    using global::System.Windows.Forms;
    using DynamicData;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
    using DRAREREX.Framework.Utility;

    /// <summary>
    /// A node of a configuration tree over one business object: its children (kept by Guid), its
    /// state while edits are pending, its descriptor for the property grid, and applying or
    /// cancelling its own and its children's changes. The root node (RootConfigurableObject) keeps
    /// every node of the tree by Guid and unit uid; the other nodes ask it.
    /// </summary>
    public partial class BaseConfigurableObject<T> : IConfigurableObject, IDisposable
        where T : class
    {
        protected readonly CompositeDisposable Cleanup = new CompositeDisposable();

        protected DRAREREX.Framework.BaseUtils.Logging.ILogger Log => DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this);

        private readonly SourceCache<IConfigurableObject, Guid> _children = new SourceCache<IConfigurableObject, Guid>(child => child.Guid);
        private readonly Subject<T> _businessObjectUpdated = new Subject<T>();
        private readonly Subject<IBaseObjectDescriptor> _descriptorUpdated = new Subject<IBaseObjectDescriptor>();
        private readonly Subject<Unit> _updated = new Subject<Unit>();
        private readonly Subject<IConfigurableObject> _statusChanged = new Subject<IConfigurableObject>();
        private readonly Subject<ObjectPropertyChangedEventArgs> _objectPropertyChanged = new Subject<ObjectPropertyChangedEventArgs>();
        private readonly Subject<IDisplayableObject> _selectDisplayableObject = new Subject<IDisplayableObject>();
        private readonly Dictionary<DisplayableObjectType, bool> _childCreationAvailability = new Dictionary<DisplayableObjectType, bool>();

        private T _businessObject;
        private IBaseObjectDescriptor _descriptor;
        private DisplayId _displayId;
        private string _displayName;
        private ConfigurableObjectState _currentState;
        private bool _isSelected;
        private bool _isExpanded;
        private bool _isVisible = true;
        private bool _childrenLoadPending;
        private bool _shouldLoadChildren;
        private DragDropEffects _copyPasteState;
        private EditingStatus _editingStatus = EditingStatus.Unchanged;

        public BaseConfigurableObject(T businessObject, DisplayableObjectType displayableObjectType)
            : this(businessObject, string.Empty, string.Empty, displayableObjectType)
        {
        }

        public BaseConfigurableObject(T businessObject, DisplayId displayId, string displayName, DisplayableObjectType displayableObjectType,
            ConfigurableObjectState state = ConfigurableObjectState.Normal)
        {
            _businessObject = businessObject;
            _displayId = displayId;
            _displayName = displayName;
            Type = displayableObjectType;
            _currentState = state;
            Guid = Guid.NewGuid();

            Cleanup.Add(_children);
            Cleanup.Add(_businessObjectUpdated);
            Cleanup.Add(_descriptorUpdated);
            Cleanup.Add(_updated);
            Cleanup.Add(_statusChanged);
            Cleanup.Add(_objectPropertyChanged);
            Cleanup.Add(_selectDisplayableObject);
            Cleanup.Add(_descriptorSubscription);
        }

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler SettingsUpdated;
        public event EventHandler EditingStatusChanged;
        public event EventHandler CopyPasteStateChanged;

        #endregion

        #region Business object and descriptor

        public T BusinessObject
        {
            get => _businessObject;
            protected set => _businessObject = value;
        }

        object IConfigurableObject.BusinessObject => _businessObject;

        /// <summary>
        /// Tells the new business object when Update replaces it.
        /// </summary>
        public IObservable<T> BusinessObjectUpdated => _businessObjectUpdated;

        public IBaseObjectDescriptor Descriptor
        {
            get
            {
                if (_descriptor == null)
                {
                    setDescriptor(CreateDescriptor());
                }
                return _descriptor;
            }
            protected set => setDescriptor(value);
        }

        public bool HasDescriptor => Descriptor != null;

        public IObservable<IBaseObjectDescriptor> DescriptorUpdated => _descriptorUpdated;

        public IObservable<Unit> Updated => _updated;

        public IObservable<IConfigurableObject> StatusChanged => _statusChanged;

        public IObservable<ObjectPropertyChangedEventArgs> ObjectPropertyChanged => _objectPropertyChanged;

        public IObservable<IDisplayableObject> SelectDisplayableObject => _selectDisplayableObject;

        /// <summary>
        /// The older nodes' request to show the tree again around a node that replaced another: the tree follows the
        /// children by itself, so the node, when there is one, is selected.
        /// </summary>
        protected void OnReinitializeObjectTreeRequested(IConfigurableObject configurableObject)
        {
            if (configurableObject != null)
                _selectDisplayableObject.OnNext(configurableObject);
        }

        /// <summary>
        /// The property grid's descriptor of the node; a node without one shows no properties.
        /// </summary>
        protected virtual IBaseObjectDescriptor CreateDescriptor()
        {
            return CreateDescriptorBy(DEFAULT_DESCRIPTOR_NAME);
        }

        private void setDescriptor(IBaseObjectDescriptor descriptor)
        {
            if (ReferenceEquals(_descriptor, descriptor))
            {
                return;
            }
            if (_descriptor != null)
            {
                _descriptor.ObjectPropertyChanged -= descriptor_ObjectPropertyChanged;
                _descriptor.EditingStatusChanged -= descriptor_EditingStatusChanged;
                OnDescriptorUpdating(_descriptor);
                _descriptorSubscription.Disposable = null;
            }
            _descriptor = descriptor;
            if (_descriptor != null)
            {
                _descriptor.ObjectPropertyChanged += descriptor_ObjectPropertyChanged;
                _descriptor.EditingStatusChanged += descriptor_EditingStatusChanged;
                _descriptorSubscription.Disposable = OnSubscribeDescriptor(_descriptor);
            }
            OnDescriptorUpdated();
        }

        private readonly SerialDisposable _descriptorSubscription = new SerialDisposable();

        /// <summary>
        /// Runs before the node lets go of its descriptor, for nodes that listen to more of it than its changes.
        /// </summary>
        protected virtual void OnDescriptorUpdating(IBaseObjectDescriptor previous)
        {
        }

        /// <summary>
        /// Runs when the node takes a descriptor; what it returns is disposed when the node lets go of that descriptor.
        /// </summary>
        protected virtual IDisposable OnSubscribeDescriptor(IBaseObjectDescriptor descriptor)
        {
            return Disposable.Empty;
        }

        /// <summary>
        /// Makes the descriptor at once rather than on first use.
        /// </summary>
        protected void CreateAndSetDescriptor()
        {
            setDescriptor(CreateDescriptor());
        }

        protected virtual void OnDescriptorUpdated()
        {
            _descriptorUpdated.OnNext(_descriptor);
        }

        private void descriptor_ObjectPropertyChanged(object sender, ObjectPropertyChangedEventArgs e)
        {
            OnObjectPropertyChanged(sender as IBaseObjectDescriptor ?? _descriptor, e);
        }

        private void descriptor_EditingStatusChanged(object sender, EventArgs e)
        {
            UpdateEditingStatus();
        }

        protected virtual void OnObjectPropertyChanged(IBaseObjectDescriptor descriptor, ObjectPropertyChangedEventArgs e)
        {
            _objectPropertyChanged.OnNext(e);
        }

        public void ResetDescriptorProperties(bool force = false)
        {
            if (force && _descriptor != null)
            {
                var old = _descriptor;
                _descriptor = null;
                setDescriptor(CreateDescriptor());
                if (!ReferenceEquals(old, _descriptor))
                {
                    old.Dispose();
                }
            }
            else
            {
                // The kept descriptor's applied edits are the object's data now (its callers reset after a save).
                _descriptor?.Properties.Where(property => property.EditingStatus == EditingStatus.Changed).ToList()
                    .ForEach(property => property.EditingStatus = EditingStatus.Unchanged);
            }
            UpdateEditingStatus();
        }

        /// <summary>
        /// Replaces the business object (the server sent a newer one) and updates the descriptor over it.
        /// </summary>
        void IConfigurableObject.Update(object businessObject)
        {
            if (businessObject is T newObject)
            {
                Update(newObject);
                return;
            }
            OnUpdated();
            OnStatusChanged();
        }

        public virtual void Update(T businessObject)
        {
            _businessObject = businessObject;
            _descriptor?.Update(businessObject);
            _businessObjectUpdated.OnNext(businessObject);
            OnUpdated();
            OnStatusChanged();
        }

        protected virtual void OnUpdated()
        {
            _updated.OnNext(Unit.Default);
        }

        public void UpdateSettings()
        {
            SettingsUpdated?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Display

        public Guid Guid { get; }

        public DisplayableObjectType Type { get; protected set; }

        public virtual DisplayId DisplayId
        {
            get => _displayId;
            set
            {
                _displayId = value;
                OnPropertyChanged(nameof(DisplayId));
                OnPropertyChanged(nameof(FullDisplayName));
            }
        }

        public virtual string DisplayName
        {
            get => _displayName;
            set
            {
                _displayName = value;
                OnPropertyChanged(nameof(DisplayName));
                OnPropertyChanged(nameof(FullDisplayName));
            }
        }

        public virtual string FullDisplayName =>
            _displayId == null || string.IsNullOrEmpty(_displayId.ToString()) ? _displayName : $"{_displayId}.{_displayName}";

        public virtual string ImageListSubKey { get; protected set; } = string.Empty;

        public virtual string ImageKeyPrefix => Type.ToString() + ImageListSubKey;

        public virtual string ImageKey => ImageKeyPrefix + IsStarted;

        public virtual string DefaultImageKey => Type.ToString() + IsStarted;

        public virtual string StateImageKey => CurrentState == ConfigurableObjectState.Normal ? string.Empty : CurrentState.ToString();

        public virtual bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value) return;
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
                if (value)
                {
                    _selectDisplayableObject.OnNext(this);
                }
            }
        }

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                if (_isExpanded == value) return;
                _isExpanded = value;
                OnPropertyChanged(nameof(IsExpanded));
            }
        }

        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                if (_isVisible == value) return;
                _isVisible = value;
                OnPropertyChanged(nameof(IsVisible));
            }
        }

        public virtual bool IsStarted => true;

        public virtual bool IsLoading => false;

        public bool ChildrenLoadPending
        {
            get => _childrenLoadPending;
            set
            {
                if (_childrenLoadPending == value) return;
                _childrenLoadPending = value;
                OnPropertyChanged(nameof(ChildrenLoadPending));
            }
        }

        public virtual bool ShouldLoadChildren
        {
            get => _shouldLoadChildren;
            set
            {
                if (_shouldLoadChildren == value) return;
                _shouldLoadChildren = value;
                OnPropertyChanged(nameof(ShouldLoadChildren));
            }
        }

        public DragDropEffects CopyPasteState
        {
            get => _copyPasteState;
            set
            {
                if (_copyPasteState == value) return;
                _copyPasteState = value;
                CopyPasteStateChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public virtual void OnStatusChanged()
        {
            _statusChanged.OnNext(this);
            OnPropertyChanged(nameof(ImageKey));
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged, only when it differs (the nodes' IsEditAllowed).
        /// </summary>
        protected void SetAndRaise<TValue>(ref TValue field, TValue value, [global::System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<TValue>.Default.Equals(field, value)) return;
            field = value;
            OnPropertyChanged(propertyName);
        }

        #endregion

        #region State and editing status

        public ConfigurableObjectState CurrentState
        {
            get => _currentState;
            set
            {
                if (_currentState == value) return;
                _currentState = value;
                OnCurrentStateChanged();
            }
        }

        protected virtual void OnCurrentStateChanged()
        {
            if (_descriptor != null)
            {
                _descriptor.IsRemoving = CurrentState == ConfigurableObjectState.Removing;
            }
            OnPropertyChanged(nameof(CurrentState));
            UpdateEditingStatus();
            OnStatusChanged();
        }

        /// <summary>
        /// Settings pages edited outside a descriptor set it themselves, as do the controllers whose edits are deferred commands (HostController, CameraController).
        /// </summary>
        public EditingStatus EditingStatus
        {
            get => _editingStatus;
            set
            {
                if (value == _editingStatus) return;
                _editingStatus = value;
                EditingStatusChanged?.Invoke(this, EventArgs.Empty);
                OnPropertyChanged(nameof(EditingStatus));
                OnStatusChanged();
            }
        }

        /// <summary>
        /// The node's own status: pending addition or removal, or its descriptor's changes.
        /// </summary>
        protected virtual EditingStatus HasChanges()
        {
            if (CurrentState != ConfigurableObjectState.Normal)
            {
                return EditingStatus.Changed;
            }
            return _descriptor?.EditingStatus ?? EditingStatus.Unchanged;
        }

        public void UpdateEditingStatus()
        {
            EditingStatus = HasChanges();
        }

        /// <summary>
        /// The subscription (or other resource) is disposed with this node.
        /// </summary>
        public void AddDisposable(IDisposable disposable)
        {
            Cleanup.Add(disposable);
        }

        public virtual bool IsRemoving => CurrentState == ConfigurableObjectState.Removing;

        /// <summary>
        /// True while the node has changes not yet applied.
        /// </summary>
        public bool IsModified()
        {
            return EditingStatus != EditingStatus.Unchanged;
        }

        public bool IsAnyRemoving()
        {
            return IsRemoving || Children.Any(child => child.IsAnyRemoving());
        }

        public void CountModifiedObjects(ref int totalChildren)
        {
            if (EditingStatus != EditingStatus.Unchanged)
            {
                totalChildren++;
            }
            foreach (var child in Children)
            {
                child.CountModifiedObjects(ref totalChildren);
            }
        }

        #endregion

        #region Apply and cancel

        /// <summary>
        /// Applies the children's changes first, then the node's own (ProcessApplyChanges); a node
        /// marked for removal leaves its parent.
        /// </summary>
        public virtual async Task ApplyChanges(IApplyChangesProgressTracker progressTracker)
        {
            await ApplyChangesForChildren(progressTracker).ConfigureAwait(false);

            if (EditingStatus == EditingStatus.Unchanged)
            {
                return;
            }

            await ProcessApplyChanges(progressTracker).ConfigureAwait(false);
            progressTracker?.OnTick();

            if (CurrentState == ConfigurableObjectState.Removing)
            {
                RemoveFromParent();
            }
            else
            {
                CurrentState = ConfigurableObjectState.Normal;
            }
            UpdateEditingStatus();
        }

        protected virtual Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
        {
            return Task.CompletedTask;
        }

        protected virtual async Task ApplyChangesForChildren(IApplyChangesProgressTracker progressTracker)
        {
            foreach (var child in Children.ToArray())
            {
                await child.ApplyChanges(progressTracker).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Drops the pending edits of the node and its children; a node added and never applied leaves its parent.
        /// </summary>
        public virtual void CancelChanges()
        {
            foreach (var child in Children.ToArray())
            {
                child.CancelChanges();
            }

            if (CurrentState == ConfigurableObjectState.Adding)
            {
                RemoveFromParent();
                return;
            }

            CurrentState = ConfigurableObjectState.Normal;
            ResetDescriptorProperties(true);
        }

        public virtual IEnumerable<ResetConfigurationOperation> GetResetOperations()
        {
            return (_businessObject as DRAREREX.BusinessLayer.Contracts.Configuration.IUnitTypeDescriptor)?.ResetOperations
                   ?? Enumerable.Empty<ResetConfigurationOperation>();
        }

        #endregion

        #region Children

        public IEnumerable<IConfigurableObject> Children => _children.Items;

        public int ChildrenCount => _children.Count;

        public IObservable<IChangeSet<IConfigurableObject, Guid>> ChildrenChanged => _children.Connect();

        public IEnumerable<IDisplayableObject> SortedDisplayableChildCollection =>
            Children.OrderBy(child => child.FullDisplayName, StringComparer.CurrentCulture);

        private IConfigurableObject _parent;

        public IConfigurableObject Parent
        {
            get => _parent;
            set
            {
                if (_parent == value)
                    return;
                _parent = value;
                OnParentChanged();
            }
        }

        /// <summary>
        /// Called after the node is put under another parent or taken out of one.
        /// </summary>
        protected virtual void OnParentChanged()
        {
        }

        public IEnumerable<ITraversable> GetChildren()
        {
            return Children;
        }

        public IEnumerable<IDisplayableObject> GetAllChildDisplayableObjectCollection()
        {
            return Children.SelectMany(child => new IDisplayableObject[] { child }.Concat(child.GetAllChildDisplayableObjectCollection()));
        }

        public virtual void AddChild(IConfigurableObject configurableObject)
        {
            _children.Edit(updater => AddChild(updater, configurableObject));
        }

        public void AddChild(ISourceUpdater<IConfigurableObject, Guid> updater, IConfigurableObject configurableObject)
        {
            configurableObject.Parent = this;
            updater.AddOrUpdate(configurableObject);
            GetRoot()?.AddToCache(configurableObject);
        }

        public void AddChildren(IEnumerable<IConfigurableObject> configurableObjects)
        {
            _children.Edit(updater => configurableObjects.ForEach(child => AddChild(updater, child)));
        }

        public virtual void RemoveChild(IConfigurableObject configurableObject, bool resetParent = true)
        {
            _children.Edit(updater => RemoveChild(updater, configurableObject, resetParent));
        }

        public void RemoveChild(ISourceUpdater<IConfigurableObject, Guid> updater, IConfigurableObject configurableObject, bool resetParent = true)
        {
            removeFromRootCache(configurableObject);
            updater.RemoveKey(configurableObject.Guid);
            if (resetParent)
            {
                configurableObject.Parent = null;
            }
        }

        public void RemoveChildren(IEnumerable<IConfigurableObject> children, bool resetParent = true)
        {
            _children.Edit(updater => RemoveChildren(updater, children, resetParent));
        }

        public void RemoveChildren(ISourceUpdater<IConfigurableObject, Guid> updater, IEnumerable<IConfigurableObject> children, bool resetParent = true)
        {
            children.ToArray().ForEach(child => RemoveChild(updater, child, resetParent));
        }

        public void RemoveAllChildren()
        {
            RemoveChildren(Children);
        }

        public void RemoveChildrenBy(DisplayableObjectType[] types)
        {
            RemoveChildren(Children.Where(child => types.Contains(child.Type)));
        }

        public void RemoveFromParent()
        {
            Parent?.RemoveChild(this);
        }

        public void UpdateChildren(Action<ISourceUpdater<IConfigurableObject, Guid>> updateAction)
        {
            _children.Edit(updateAction);
        }

        private void removeFromRootCache(IConfigurableObject configurableObject)
        {
            var root = GetRoot();
            if (root == null)
            {
                return;
            }
            configurableObject.GetAllChildDisplayableObjectCollection().OfType<IConfigurableObject>().ForEach(root.RemoveFromCache);
            root.RemoveFromCache(configurableObject);
        }

        public void SetChildCreationAvailability(DisplayableObjectType type, bool isAllowed)
        {
            var changed = !_childCreationAvailability.TryGetValue(type, out var wasAllowed) || wasAllowed != isAllowed;
            _childCreationAvailability[type] = isAllowed;
            if (changed)
                ChildCreationAvailabilityChanged?.Invoke(this, EventArgs.Empty);
        }

        public virtual void UpdateChildCreationAvailability()
        {
        }

        public bool ChildCreationAvailable => _childCreationAvailability.Values.Any(isAllowed => isAllowed);

        /// <summary>
        /// The menu of the children this node can create; a node that creates none has no menu.
        /// </summary>
        public virtual Task<ContextMenuStrip> BuildCreationMenuAsync(CancellationToken token)
        {
            return Task.FromResult<ContextMenuStrip>(null);
        }

        #endregion

        #region Tree queries

        /// <summary>
        /// The tree's root, as the nodes name it (GetRoot).
        /// </summary>
        public IRootConfigurableObject RootConfigurableObject => GetRoot();

        public IRootConfigurableObject GetRoot()
        {
            IConfigurableObject node = this;
            while (node.Parent != null)
            {
                node = node.Parent;
            }
            return node as IRootConfigurableObject;
        }

        public IEnumerable<IConfigurableObject> GetAncestors()
        {
            for (var node = Parent; node != null; node = node.Parent)
            {
                yield return node;
            }
        }

        public bool IsAncestor(IConfigurableObject parent)
        {
            return GetAncestors().Any(ancestor => ReferenceEquals(ancestor, parent));
        }

        public IConfigurableObject GetParentOfType(DisplayableObjectType type, bool root = false)
        {
            return GetParentOfTypes(new[] { type }, root);
        }

        /// <summary>
        /// The nearest ancestor of one of the types, or with root the farthest.
        /// </summary>
        public IConfigurableObject GetParentOfTypes(DisplayableObjectType[] types, bool root = false)
        {
            var matches = GetAncestors().Where(ancestor => types.Contains(ancestor.Type));
            return root ? matches.LastOrDefault() : matches.FirstOrDefault();
        }

        public IConfigurableObject ThisOrParent(DisplayableObjectType type)
        {
            return Type == type ? this : GetParentOfType(type);
        }

        public IConfigurableObject GetItemOrParentOfType(Guid guid, DisplayableObjectType type)
        {
            return GetItemByGuid(guid)?.ThisOrParent(type);
        }

        public virtual bool MatchByUid(string uid)
        {
            var own = GetUnitUid();
            return !string.IsNullOrEmpty(own) && string.Equals(own, uid, StringComparison.OrdinalIgnoreCase);
        }

        public virtual string GetUnitUid()
        {
            return (_businessObject as DRAREREX.BusinessLayer.Contracts.Configuration.IUnitTypeDescriptor)?.Uid ?? string.Empty;
        }

        public virtual IConfigurableObject GetItemByGuid(Guid guid)
        {
            return GetRoot()?.GetItemByGuid(guid);
        }

        public virtual IConfigurableObject GetItemByUid(string unitUid)
        {
            return GetRoot()?.GetItemByUid(this, unitUid);
        }

        public virtual IEnumerable<IConfigurableObject> GetAllItemCollection()
        {
            return GetAllChildDisplayableObjectCollection().OfType<IConfigurableObject>();
        }

        public virtual IEnumerable<IConfigurableObject> GetItemCollectionBy(DisplayableObjectType displayableType)
        {
            return GetAllItemCollection().Where(item => item.Type == displayableType);
        }

        public virtual IEnumerable<IConfigurableObject> GetItemCollectionByUid(string unitUid)
        {
            return GetRoot()?.GetItemCollectionByUid(this, unitUid) ?? Enumerable.Empty<IConfigurableObject>();
        }

        public virtual bool Equals(IConfigurableObject other)
        {
            return other != null && other.Guid == Guid;
        }

        #endregion

        #region Dispose

        public bool IsDisposed { get; private set; }

        public virtual void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }
            IsDisposed = true;
            setDescriptor(null);
            Children.ToArray().ForEach(child => child.Dispose());
            Cleanup.Dispose();
        }

        #endregion
    }
}
