// ReSharper disable MemberCanBePrivate.Global
// ReSharper disable CheckNamespace
namespace DRAREREX.System.Configuration.Controllers
{
    using Contracts;
    using Framework.BaseUtils;
    using Framework.Contracts;
    using Framework.UI.Contracts.GraphicControls.SystemToolbar;
    using Framework.UI.Contracts.WinFormsControls;
    using Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
    using Framework.UI.Utility;
    using Framework.UI.Utility.PropertyGridCustomization;
    using Framework.UI.WinFormControls.ConfigurationPanel;
    using Framework.Utility;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Linq;
    using global::System.Reactive;
    using global::System.Reactive.Disposables;
    using global::System.Reactive.Linq;
    using global::System.Reactive.Subjects;
    using global::System.Threading.Tasks;
    using global::System.Windows.Forms;
    using BusinessLayer.Contracts;
    using BusinessLayer.Contracts.Configuration;
    using BusinessLayer.Contracts.Services;
    using DynamicData;

    public abstract partial class BaseConfigurationController<T>: BaseController<T>, IConfigurationController
        where T: class, IConfigurationDialogWithDisplayableObjects, IDialogWithSearch
    {
        /// <summary>
        /// Holds the long-lived subscriptions: the selection SerialDisposable and, once
        /// ConnectRootConfigurableObject runs, the published change stream and its per-child
        /// subscriptions. It is disposed only in Dispose, not in Stop, so these survive a
        /// Stop/Start cycle.
        /// </summary>
        protected readonly CompositeDisposable Cleanup = new CompositeDisposable();
        private readonly SearchPanelController _searchPanelController;

        /// <summary>
        /// Signals that the editing status should be recomputed. Start throttles it by 100 ms, so a
        /// burst of child status changes leads to a single HasChanges pass.
        /// </summary>
        private readonly Subject<Unit> _editingStatusChanged;
        /// <summary>
        /// Created in Start and disposed in Stop; while it is absent, signals on
        /// _editingStatusChanged are not acted on.
        /// </summary>
        private CompositeDisposable _editingStatusSubscription;

        private EditingStatus _editingStatus;

        /// <summary>
        /// When false, the view's Apply and Cancel buttons are never wired up, but the public Apply
        /// and Cancel methods still work.
        /// </summary>
        private readonly bool _isViewApplyCancelEventsAllowed = true;

        /// <summary>
        /// Assigning a new Disposable disposes the previous one, so only the latest pending
        /// SelectObjectByUid wait stays active.
        /// </summary>
        private SerialDisposable _displayableObjectSelectedSubscription = new SerialDisposable();

        protected bool IsSuspended { get; set; }

        protected IBusinessLayerProvider BusinessLayerProvider { get; }

        public bool IsBusy { get; private set; }

        public ConfigurationTabs TabId => View.TabId;
        IConfigurationDialog IConfigurationController.View => View;
        
        /// <summary>
        /// Decides whether SelectObjectByUid searches the existing tree or waits for items to be
        /// added; Stop resets it to false.
        /// </summary>
        public virtual bool IsLoadInitialized { get; set; }

        /// <summary>
        /// Runs the transaction and apply on the caller's context with fresh arguments. It skips
        /// the IsBusy guard, the view's progress flag and the error dialog that the Apply button
        /// path adds.
        /// </summary>
        public async Task Apply()
        {
            await ExecuteApplyChanges(new CancelEventArgs());
        }

        public void Cancel()
        {
            CancelChanges();
        }
		
        /// <summary>
        /// Cleanup is disposed before Stop; Stop returns at once if the controller was never
        /// started.
        /// </summary>
        public virtual void Dispose()
        {
            Cleanup.Dispose();

            Stop();
        }

        /// <summary>
        /// Builds a SearchPanelController from the view's own tree and search panel.
        /// </summary>
        protected BaseConfigurationController(IBusinessLayerProvider businessLayerProvider, T view, bool isViewApplyCancelEventsAllowed = true)
            : this(businessLayerProvider, view, isViewApplyCancelEventsAllowed, 
                new SearchPanelController(view.TreeViewWithSearch, view.SearchPanel))
        {
        }

        /// <summary>
        /// Apply and Cancel events from the view are always allowed on this path.
        /// </summary>
        protected BaseConfigurationController(IBusinessLayerProvider businessLayerProvider, T view, SearchPanelController searchPanelController)
            : this(businessLayerProvider, view, true, searchPanelController)
        {
        }

        protected BaseConfigurationController(IBusinessLayerProvider businessLayerProvider, T view,
            bool isViewApplyCancelEventsAllowed, SearchPanelController searchPanelController)
          : base(view)
        {
            BusinessLayerProvider = Guard.ArgumentNotNull(businessLayerProvider, nameof(businessLayerProvider));
            _editingStatusChanged = new Subject<Unit>();

            // The root is a placeholder with empty texts and the Undefined type. Real children are
            // added under it later and removed again in Stop.
            RootConfigurableObject = new RootConfigurableObject(new object(), string.Empty, string.Empty, DisplayableObjectType.Undefined);

            // Registered here so that Dispose also ends any selection wait still pending.
            Cleanup.Add(_displayableObjectSelectedSubscription);

            // The initial Unchanged state is pushed to the view directly, because the
            // EditingStatus setter would skip a value equal to the field.
            _editingStatus = EditingStatus.Unchanged;
            View.InitializeObjectState();
            View.UpdateEditingStatus(_editingStatus);

            // Progress notifications from the view are forwarded to DoProgress.
            View.InProgress.Subscribe(DoProgress);

            _searchPanelController = searchPanelController;
            _isViewApplyCancelEventsAllowed = isViewApplyCancelEventsAllowed;
        }
        
        /// <summary>
        /// Descriptor properties are reset only when the apply neither failed nor was cancelled.
        /// The status is recomputed in every case, so after an error the changed items still count
        /// as changed.
        /// </summary>
        public virtual void AfterApply(AsyncCompletedEventArgs args)
        {
            if (args.Error == null && !args.Cancelled)
            {
                RootConfigurableObject.ResetDescriptorProperties(false);
            }

            UpdateEditingStatus();  
        }

        /// <summary>
        /// ORs the flag values of every item together. For example, one unchanged item and one
        /// changed item give the union of both flags. Aggregate has no seed, so the collection must
        /// not be empty, or it throws InvalidOperationException.
        /// </summary>
        protected virtual EditingStatus HasChanges()
        {
            return RootConfigurableObject.GetAllItemCollection().Select(c => c.EditingStatus)
                .Aggregate((a, b) => a | b);
        }

        /// <summary>
        /// Only queues a recompute. The work happens after 100 quiet milliseconds in the
        /// subscription made by Start, and nothing is recomputed before Start or after Stop.
        /// </summary>
        private void updateEditingStatusDeferred()
        {
            _editingStatusChanged.OnNext(Unit.Default);
        }

        /// <summary>
        /// Recomputes the status at once, without the throttle.
        /// </summary>
        protected void UpdateEditingStatus()
        {
            EditingStatus = HasChanges();
        }

        public EditingStatus EditingStatus
        {
            get => _editingStatus;
            // Acts only on a real change. The view update and the EditingStatusChanged event are
            // marshalled to the UI thread, because the setter can run on the throttle's timer
            // thread or after an awaited apply that used ConfigureAwait(false).
            set
            {
                if (_editingStatus != value)
                {
                    Log.Debug($"Changing editing status from {_editingStatus} to {value}. ");
                    _editingStatus = value;

                    CallHelper.AsyncMarshalToUiIfRequired(() =>
                    {
                        View.UpdateEditingStatus(value);
                        CallHelper.Call(EditingStatusChanged, this);
                    });
                }
            }
        }

        public IRootConfigurableObject RootConfigurableObject { get; }

        /// <summary>
        /// Repeated calls while started do nothing. View events are hooked up before the throttled
        /// status subscription exists; a recompute signalled in between is simply lost.
        /// </summary>
        public override void Start()
        {
            if (IsStarted)
            {
                return;
            }

            subscribeToViewEvents();

            _editingStatusSubscription = new CompositeDisposable{
                _editingStatusChanged.Throttle(TimeSpan.FromMilliseconds(100)).Subscribe(_ =>
                {
                    UpdateEditingStatus();
                })
            };

            setToolTipAvailability();

            _searchPanelController?.Start();

            base.Start();
        }

        /// <summary>
        /// Only a suspended controller resumes. The throttled status subscription stays alive
        /// through the suspension, so only the search panel and the view events need restoring.
        /// </summary>
        public override void Resume()
        {
            if (!IsSuspended)
            {
                return;
            }

            base.Resume();
            IsSuspended = false;
            _searchPanelController?.Start();
            subscribeToViewEvents();
        }

        /// <summary>
        /// Unhooks the search panel and the view events but keeps the tree and the status
        /// subscription, so Resume can continue where it stopped.
        /// </summary>
        public override void Suspend()
        {
            if (!IsStarted)
            {
                return;
            }

            base.Suspend();
            IsSuspended = true;
            _searchPanelController?.Stop();
            unsubscribeFromViewEvents();
        }

        /// <summary>
        /// Clears the tree's children and IsLoadInitialized, so the next SelectObjectByUid waits
        /// for newly added items instead of searching a tree that is now empty.
        /// </summary>
        public override void Stop()
        {
            if (!IsStarted)
            {
                return;
            }

            _searchPanelController?.Stop();

            unsubscribeFromViewEvents();
            IsSuspended = false;
            IsLoadInitialized = false;

            _editingStatusSubscription.Dispose();

            RootConfigurableObject.RemoveAllChildren();
            base.Stop();
        }
		
        /// <summary>
        /// If loading is done, the item is looked up and selected at once. Otherwise the method
        /// watches the root's changes on the main thread, tests only added items against the uid,
        /// and disposes the watch after the first successful selection. Without a match, the watch
        /// lasts until the next call or Dispose.
        /// </summary>
        public void SelectObjectByUid(string uid, DisplayableObjectType? parentType = null)
        {
            if (IsLoadInitialized)
            {
                selectConfigurableObject(getConfigurableObjectByParentType(RootConfigurableObject.GetItemCollectionByUid(uid), parentType));
                return;
            }

            _displayableObjectSelectedSubscription.Disposable = RootConfigurableObject.Connect().ObserveOnMain().Subscribe(changes =>{

                if (selectConfigurableObject(getConfigurableObjectByParentType(changes.Where(c => c.Reason == ChangeReason.Add)
                    .Select(o => o.Current as IConfigurableObject).Where(c => c.MatchByUid(uid)), parentType)))
                {
                    _displayableObjectSelectedSubscription.Disposable.Dispose();
                }
            });
        }

        /// <summary>
        /// With a parentType, returns the first match whose parent has that type. For example, a
        /// uid that appears under two parents of different types resolves to the one under the
        /// requested type. Without a parentType, returns the first match; with no match at all,
        /// returns null.
        /// </summary>
        private IConfigurableObject getConfigurableObjectByParentType(IEnumerable<IConfigurableObject> objects, DisplayableObjectType? parentType)
        {
            return parentType != null ? objects.Where(c =>
                c.Parent.Type == parentType.Value).FirstOrDefault() : objects.FirstOrDefault();         
        }

        /// <summary>
        /// A null object returns false, so a pending wait in SelectObjectByUid keeps listening.
        /// Otherwise every selected object is cleared first, leaving exactly one selection.
        /// </summary>
        private bool selectConfigurableObject(IConfigurableObject configurableObject)
        {
            if (configurableObject == null)
            {
                return false;
            }

            RootConfigurableObject.GetAllItemCollection().OfType<IConfigurableObject>().Where(c => c.IsSelected).
                ForEach(c => c.IsSelected = false);

            configurableObject.IsSelected = true;

            return true;
        }

        public event EventHandler EditingStatusChanged;

        /// <summary>
        /// Rolls back the tree's pending edits, then recomputes the status at once so the view
        /// leaves the changed state without delay.
        /// </summary>
        protected virtual void CancelChanges()
        {
            RootConfigurableObject.CancelChanges();
            UpdateEditingStatus();
        }

        /// <summary>
        /// Counts the modified objects first to size the progress tracker; with 3 modified objects,
        /// the tracker starts with a total of 3. ConfigureAwait(false) lets the continuation run
        /// off the UI thread.
        /// </summary>
        protected virtual async Task ApplyChanges(CancelEventArgs args)
        {
            Log.Debug("ApplyChanges enter");
            var count  = 0;
            RootConfigurableObject.CountModifiedObjects(ref count);

            await ApplyChangesForRootObject(new ApplyChangesProgressTracker(count, View)).ConfigureAwait(false);

            Log.Debug("ApplyChanges exit.");
        }

        protected virtual async Task ApplyChangesForRootObject(IApplyChangesProgressTracker progressTracker)
        {
            await RootConfigurableObject.ApplyChanges(progressTracker)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Runs in onApplyClicked's finally block, which resumes on the UI context, so the error
        /// box can use the view's form as its owner. AfterApply runs whether or not an error
        /// occurred.
        /// </summary>
        private void applyChangesCompleted(AsyncCompletedEventArgs args)
        {
            Log.Debug($"ApplyChangesCompleted enter: Cancelled={args.Cancelled}");

            if (args.Error != null)
            {
                Log.Error(args.Error, "An error is occurred while applying changes.");

                ExtendedMessageBox.ShowError(View.Control.FindForm(), ApplyChangesErrorTextProvider.GetErrorText(args.Error));
            }

            AfterApply(args);

            Log.Debug("ApplyChangesCompleted exit.");
        }

        /// <summary>
        /// Publish gives one shared upstream subscription for the recursive change stream. The
        /// subscriber is attached before Connect, so no early change is missed, and the connection
        /// is added to Cleanup.
        /// </summary>
        protected void ConnectRootConfigurableObject()
        {
            var changes = Observable.Create<IDisplayableObjectChangeSet>(observer => subscribeChildrenChanged(observer, Guid.Empty, RootConfigurableObject.ChildrenChanged)).Publish();
            subscribeConfigurableObjectsChanges(changes);
            Cleanup.Add(changes.Connect());

            View?.Bind(RootConfigurableObject.Connect());
        }
        
        /// <summary>
        /// SubscribeMany keeps three subscriptions per child and disposes them when that child is
        /// removed. Status changes are throttled per child by 500 ms before they queue a recompute
        /// and refresh the node. Every change set also queues a recompute, which covers additions
        /// and removals.
        /// </summary>
        private void subscribeConfigurableObjectsChanges(IObservable<IDisplayableObjectChangeSet> changes)
        {
            Cleanup.Add(changes.SubscribeMany(child =>
            {
                var statusSubscription = child.StatusChanged.Throttle(TimeSpan.FromMilliseconds(500)).ObserveOnMain().Subscribe(_ =>
                {
                    updateEditingStatusDeferred();
                    View.UpdateNodeStatus(child);
                });

                var propertyChangedSubscription = child.ObjectPropertyChanged.ObserveOnMain().Subscribe(e => OnConfigurableObjectPropertyChanged(child, e));
                var displayableObjectSelectedSubscription = child.SelectDisplayableObject.ObserveOnMain().Subscribe(onSelectDisplayableObject);

                return (new CompositeDisposable(statusSubscription, propertyChangedSubscription, displayableObjectSelectedSubscription));
            }).Subscribe(_ => updateEditingStatusDeferred()));
        }

        /// <summary>
        /// Emits this level's changes tagged with parentId, and recursively subscribes to each
        /// child's own ChildrenChanged. For root, then A, then B, B's changes carry A's Guid and
        /// the root level carries Guid.Empty. Removing a child disposes its nested subscription.
        /// </summary>
        private IDisposable subscribeChildrenChanged(IObserver<IDisplayableObjectChangeSet> observer, Guid parentId, IObservable<IChangeSet<IConfigurableObject, Guid>> childrenChanged)
        {
            var nodeSubscription = childrenChanged.Transform<IDisplayableObject, IConfigurableObject, Guid>(obj => obj)
                .Select(changes => new DisplayableObjectChangeSet(changes, parentId))
                .SubscribeSafe(observer);

            var nestedSubscriptions = childrenChanged.SubscribeMany(uid =>
                subscribeChildrenChanged(observer, uid.Guid, uid.ChildrenChanged)).Subscribe();

            return new CompositeDisposable(nodeSubscription, nestedSubscriptions);
        }

        /// <summary>
        /// Detaches the copy-paste handler from the element being left, but only while that element
        /// is still in the tree.
        /// </summary>
        protected virtual void OnDisplayableObjectSelecting(IDisplayableObject replacedElement)
        {
            if (replacedElement == null)
            {
                return;
            }

            if (RootConfigurableObject.GetItemByGuid(replacedElement.Guid) == null)
            {
                return;
            }

            replacedElement.CopyPasteStateChanged -= selectedElement_CopyPasteStateChanged;
        }

        /// <summary>
        /// Elements not found in the tree by Guid are ignored. The dynamic-parameter uid is set
        /// before AcquireProperties runs. The host is the nearest Unit, which may be the element
        /// itself, whose business object is an IUnitTypeDescriptor; otherwise HostObjectSelected
        /// receives null.
        /// </summary>
        protected virtual void OnDisplayableObjectSelected(IDisplayableObject selectedElement)
        {
            if (selectedElement == null)
            {
                return;
            }
            
            var configurableObject = RootConfigurableObject.GetItemByGuid(selectedElement.Guid);

            if (configurableObject == null)
            {
                return;
            }

            LimitLoadingDynamicParametersBy(selectedElement);

            selectedElement.Descriptor?.AcquireProperties();

            selectedElement.CopyPasteStateChanged += selectedElement_CopyPasteStateChanged;

            var hostObject = configurableObject.ThisOrParent(DisplayableObjectType.Unit)?.BusinessObject as IUnitTypeDescriptor;
            CallHelper.Call(this, HostObjectSelected, hostObject);
        }

        /// <summary>
        /// Only unit-type descriptors whose domain root offers an IDynamicParametersServiceProxy
        /// change anything; all other elements leave the service as it is.
        /// </summary>
        protected void LimitLoadingDynamicParametersBy(IDisplayableObject selectedElement)
        {
            //If the selected element descriptor is a unit-type descriptor, then pass its uid as a root uid to get its dynamic parameters.
            if (selectedElement?.Descriptor is IUnitTypeDescriptor descriptor &&
                BusinessLayerProvider.RootCollection.GetRoot(descriptor.Domain)?.DynamicParametersService is
                    IDynamicParametersServiceProxy dynamicParametersService)
            {
                dynamicParametersService.SelectedElementUid = descriptor.Uid;
            }
        }

        /// <summary>
        /// The node text is refreshed only for the properties that CheckNodeTextUpdateRequired
        /// accepts.
        /// </summary>
        protected virtual void OnConfigurableObjectPropertyChanged(IDisplayableObject configurableObject, ObjectPropertyChangedEventArgs e)
        {
            if (CheckNodeTextUpdateRequired((PropertyName)e.PropertyName))
            {
                View.UpdateNodeText(configurableObject);
            }
        }

        private void onSelectDisplayableObject(IDisplayableObject displayableObject)
        {
            View.SelectDisplayableObject(displayableObject);
        }

        /// <summary>
        /// By default, only DisplayId and DisplayName affect node text; overrides can add more
        /// properties.
        /// </summary>
        protected virtual bool CheckNodeTextUpdateRequired(PropertyName changedObjectProperty)
        {
            return  changedObjectProperty == PropertyName.DisplayId || changedObjectProperty == PropertyName.DisplayName;
        }

        /// <summary>
        /// An async void handler, so every exception is caught here. IsBusy blocks a second apply
        /// while one is running. The apply itself runs on the thread pool, and finally always
        /// clears the busy flags and reports the result with its error and cancel state.
        /// </summary>
        private async void onApplyClicked()
        {
            if (!IsStarted)
            {
                Log.Error("Attempt to call ApplyChanges while the controller is not started.");
                return;
            }

            if (IsBusy)
            {
                Log.Error("Apply is clicked when controller is still busy.");
                return;
            }

            View.IsApplyingChangesInProgress = true;
            IsBusy = true;
            Exception error = null;
            bool cancelled = false;

            try
            {
                cancelled = await doApplyChanges();
            }
            catch (Exception ex)
            {
                error = ex;
                Log.Error(ex,"DoApplyChanges");
            }
            finally
            {
                Log.Debug("Apply changes completed.");
                IsBusy = false;
                View.IsApplyingChangesInProgress = false;

                applyChangesCompleted(new AsyncCompletedEventArgs(error, cancelled, null));
            }
        }

        /// <summary>
        /// Ignored unless the controller is started.
        /// </summary>
        protected virtual void OnCancelClicked()
        {
            if (!IsStarted)
            {
                return;
            }

            CancelChanges();
        }

        /// <summary>
        /// Hooks up exactly the set of handlers that unsubscribeFromViewEvents removes, controlled
        /// by the same flag, so Suspend and Resume stay symmetric.
        /// </summary>
        private void subscribeToViewEvents()
        {
            if (_isViewApplyCancelEventsAllowed)
            {
                View.ApplyClicked += view_ApplyClicked;
                View.CancelClicked += view_CancelClicked;
            }

            View.DisplayableObjectSelected += view_DisplayableObjectSelected;
            View.DisplayableObjectSelecting += view_DisplayableObjectSelecting;
			View.TreeUpdated += view_TreeUpdated;
            View.ResetConfiguration += view_ResetConfiguration;
        }
        
        private void unsubscribeFromViewEvents()
        {
            if (_isViewApplyCancelEventsAllowed)
            {
                View.ApplyClicked -= view_ApplyClicked;
                View.CancelClicked -= view_CancelClicked;
            }

            View.DisplayableObjectSelected -= view_DisplayableObjectSelected;
            View.DisplayableObjectSelecting -= view_DisplayableObjectSelecting;
			View.TreeUpdated -= view_TreeUpdated;
            View.ResetConfiguration -= view_ResetConfiguration;
        }

        /// <summary>
        /// Only items that are configurable objects wrapping an IUnitTypeDescriptor are reset with
        /// the given operation ids; other items are skipped.
        /// </summary>
        private void view_ResetConfiguration(object sender, ResetConfigurationEventArgs e)
        {
            e.Items.ForEach(item =>
            {
                var configurableObject = item as IConfigurableObject;
                var unitTypeDescriptor = configurableObject?.BusinessObject as IUnitTypeDescriptor;
                unitTypeDescriptor?.ResetUnit(e.OperationIds);
            });
        }

        private void view_CancelClicked(object sender, EventArgs e)
        {
            OnCancelClicked();
        }

        private void view_ApplyClicked(object sender, EventArgs e)
        {
            onApplyClicked();
        }
	
    	public event DataEventHandler<IUnitTypeDescriptor> HostObjectSelected;

        /// <summary>
        /// Refreshes the search results after the tree changes, but only while the controller is
        /// started.
        /// </summary>
        private void view_TreeUpdated(object sender, EventArgs e)
        {
            if (!IsStarted)
            {
                Log.Error("Attempt to update search results while the controller is not started.");
                return;
            }

            _searchPanelController?.UpdateResultCollection();
        }

        /// <summary>
        /// Task.Run moves the apply off the UI thread. The returned flag is the Cancel value that
        /// ApplyChanges or an override may have set.
        /// </summary>
        private Task<bool> doApplyChanges()
        {
            return Task.Run(async () =>
            {
                var eventArgs = new CancelEventArgs();

                await ExecuteApplyChanges(eventArgs);

                return eventArgs.Cancel;
            });
        }

        /// <summary>
        /// The transaction opens before any change is applied and commits only if the apply was not
        /// cancelled. The using declaration disposes it on every path, including cancel and
        /// exceptions. AddFirst is passed through to the transaction.
        /// </summary>
        protected virtual async Task ExecuteApplyChanges(CancelEventArgs eventArgs)
        {
            using var configurationTransaction = new MultiDomainConfigurationTransaction(BusinessLayerProvider, AddFirst);

            await ApplyChanges(eventArgs);

            if (eventArgs.Cancel)
            {
                return;
            }

            await configurationTransaction.Commit();
        }

        protected virtual bool AddFirst => false;

        /// <summary>
        /// The view shows tooltips only when the ShowHints UI option is set.
        /// </summary>
        private void setToolTipAvailability()
        {
            View.SetToolTipAvailability(BusinessLayerProvider.MainConfigurationManager.UIOptions.ShowHints);
        }

        /// <summary>
        /// Returns null for an object without a parent, and the parent by default. If the object is
        /// the current selection, returns its next sibling in sorted order instead. For siblings A,
        /// B and C, with B selected the result is C; with C selected, it falls back to the parent.
        /// </summary>
        protected IDisplayableObject GetNextSortedObject(IConfigurableObject configObject)
        {
            if (configObject.Parent == null)
            {
                return null;
            }

            IDisplayableObject returnElement = configObject.Parent;

            if (configObject.Guid == View.SelectedObject.Guid)
            {
                var next = configObject.Parent.SortedDisplayableChildCollection.SkipWhile(obj => obj != configObject).Skip(1).FirstOrDefault();

                if (next != null)
                {
                    returnElement = next;
                }
            }

            return returnElement;
        }

        private void view_DisplayableObjectSelecting(object sender, DataEventArgs<IDisplayableObject> e)
        {
            OnDisplayableObjectSelecting(e.Data);
        }

        private void view_DisplayableObjectSelected(object sender, DataEventArgs<IDisplayableObject> e)
        {
            OnDisplayableObjectSelected(e.Data);
        }

        /// <summary>
        /// Any change in copy-paste state of the selected element redraws the whole tree.
        /// </summary>
        private void selectedElement_CopyPasteStateChanged(object sender, EventArgs e)
        {
            View.UpdateTree();
        }
    }
}
