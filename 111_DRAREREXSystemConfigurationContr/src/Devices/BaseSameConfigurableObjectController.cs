/*
 * Lets the user copy the edited settings of the selected configurable unit to similar units found
 * on each host node of its domain. SetSelectedObject first clears the previous selection's
 * subscriptions, view binding and caches. Only when the selected unit has changes to copy does it
 * query every node for similar units into Cache, keyed by Uid. CreateTreeNodesDataSource turns
 * that cache into a sorted tree of apply-to-all, node groups and units, which is bound to the
 * view. Derived classes decide what counts as a change and apply it to the units the user selects.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Config;
using DynamicData;
using DynamicData.Binding;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Views;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using EventPattern = System.Reactive.EventPattern<object>;
using Observable = System.Reactive.Linq.Observable;
using StringResources = DRAREREX.Framework.UI.LocalizableResources.StringResources;
using TreeNode = System.Windows.Forms.TreeNode;
using Observer = System.IObserver<DRAREREX.Framework.UI.Contracts.WinFormsControls.TreeNodeChangeSet>;
using Unit = System.Reactive.Unit;
using DevicePropertyAttribute = DRAREREX.Framework.UI.Utility.PropertyGridCustomization.DevicePropertyAttribute;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Devices
{
	public abstract partial class BaseSameConfigurableObjectController
	{
		/// <summary>
		/// Cancels the pending similar-unit queries of the current selection; it is held in
		/// Cleanup, so clearing Cleanup cancels the token.
		/// </summary>
		private CancellationDisposable _cancellation;

		private readonly ISameObjectCollectionControl _view;

		private readonly IBusinessLayerProvider _businessLayerProvider;

		private IConfigurableObject _selectedObject;

		/// <summary>
		/// Holds the subscriptions of the current selection only; clear() empties it on every
		/// reselection and Dispose releases it.
		/// </summary>
		protected readonly CompositeDisposable Cleanup = new CompositeDisposable();

		private readonly Subject<string> _filterChanged = new Subject<string>();

		protected readonly SourceCache<SimilarUnit, string> Cache;

		/// <summary>
		/// Flat index of every tree item by key: a unit's Uid, a node name, or the random key of
		/// the apply-to-all item, all in one key space.
		/// </summary>
		private readonly ConcurrentDictionary<string, TreeNodeItem> _allItems = new ConcurrentDictionary<string, TreeNodeItem>();

		/// <summary>
		/// Recreated on each subscription to the tree data source; node groups without a parent
		/// node are attached under it.
		/// </summary>
		private TreeNodeItem _applyToAllItem;

		protected IRootContainer Root;

		protected bool HasChangesForCopy;

		private bool _hasAnyDevicePropertyChanged;

		protected ILogger Log => Framework.BaseUtils.Logging.Log.WithContext(this);

		private IUnitTypeDescriptor _selectedUnit;

		protected virtual IUnitTypeDescriptor SelectedUnit
		{
			get
			{
				return _selectedUnit;
			}
			// HasChangesForCopy and _hasAnyDevicePropertyChanged are recomputed only when the
			// reference changes, so re-assigning the same unit keeps the cached flags.
			set
			{
				if (_selectedUnit != value)
				{
					_selectedUnit = value;
					HasChangesForCopy = SelectedUnitHasChangesForCopy(out _hasAnyDevicePropertyChanged);
				}
			}
		}

		public abstract Task ApplyChangesAsync();

		protected abstract bool SelectedUnitHasChangesForCopy(out bool anyDevicePropertyChanged);

		protected abstract string[] GetExcludedForChangesProperties();

		private readonly IConfigurationDialogWithDisplayableObjects _dialog;

		/// <summary>
		/// The four handlers hooked here are unhooked in Dispose.
		/// </summary>
		protected BaseSameConfigurableObjectController(IBusinessLayerProvider businessLayerProvider, IConfigurationDialogWithDisplayableObjects dialog)
		{
			_businessLayerProvider = Guard.ArgumentNotNull(businessLayerProvider, "businessLayerProvider");
			Cache = new SourceCache<SimilarUnit, string>((SimilarUnit unit) => unit.Uid);
			_dialog = dialog;
			_view = dialog.SameObjectCollectionControl;
			_view.SelectedNodesChanged += view_SelectedNodesChanged;
			_view.SearchBox.TextChanged += view_SearchBoxTextChanged;
			_view.Deactivate += view_Deactivate;
			_dialog.SameControlVisibilityChangeRequest += dialog_SameControlVisibilityChangeRequest;
		}

		public bool IsApplyingChanges { get; set; }

		public virtual void Dispose()
		{
			_dialog.SameControlVisibilityChangeRequest -= dialog_SameControlVisibilityChangeRequest;
			_view.SelectedNodesChanged -= view_SelectedNodesChanged;
			_view.SearchBox.TextChanged -= view_SearchBoxTextChanged;
			_view.Deactivate -= view_Deactivate;
			Cleanup.Dispose();
		}

		/// <summary>
		/// Returns early for null, for a non-configurable object, or for the already selected
		/// object unless forceUpdate is set, as in Update.
		/// </summary>
		public void SetSelectedObject(IDisplayableObject selectedDisplayableObject, bool forceUpdate = false)
		{
			if (selectedDisplayableObject == null || !(selectedDisplayableObject is IConfigurableObject obj) || (Equals(_selectedObject, obj) && !forceUpdate))
			{
				return;
			}
			clear();
			_selectedObject = obj;
			// clear() left SelectedUnit null, so a non-null unit always passes through the setter
			// here and refreshes HasChangesForCopy before the check below.
			SelectedUnit = _selectedObject.BusinessObject as IUnitTypeDescriptor;
			_cancellation = new CancellationDisposable();
			Cleanup.Add(_cancellation);
			// After an Updated event the setter recomputes the change flags only if the business
			// object is a different instance.
			Cleanup.Add(_selectedObject.Updated.ObserveOnMain().Subscribe(delegate
			{
				SelectedUnit = _selectedObject.BusinessObject as IUnitTypeDescriptor;
			}));
			// Property edits and editing-status changes both go through
			// setCopyChangesAvailability, which rebuilds only when a change flag differs.
			Cleanup.Add(_selectedObject.ObjectPropertyChanged.ObserveOnMain().Subscribe(delegate
			{
				setCopyChangesAvailability();
			}));
			Cleanup.Add(((IObservable<EventPattern>)Observable.FromEventPattern(delegate(EventHandler add)
			{
				((ISupportEditingStatus)(object)_selectedObject).EditingStatusChanged += add;
			}, delegate(EventHandler rem)
			{
				((ISupportEditingStatus)(object)_selectedObject).EditingStatusChanged -= rem;
			})).ObserveOnMain().Subscribe(delegate
			{
				setCopyChangesAvailability();
			}));
			if (HasChangesForCopy)
			{
				// HasChangesForCopy can only be true here if the setter ran with a non-null unit,
				// so SelectedUnit is not null.
				string domain = SelectedUnit.Domain;
				Root = _businessLayerProvider.RootCollection.GetRoot(domain);
				PopulateSimilarUnitsCache(_cancellation.Token);
				IObservable<TreeNodeChangeSet> changeSet = CreateTreeNodesDataSource();
				_view.Bind(changeSet);
				// DistinctUntilChanged makes the same-button visibility change only when the cache
				// moves between empty and non-empty.
				IDisposable item = Cache.CountChanged.Select((int count) => count > 0)
					.DistinctUntilChanged()
					.ObserveOnMain()
					.Subscribe(setSameButtonVisibility);
				Cleanup.Add(item);
			}
		}

		private void setCopyChangesAvailability()
		{
			// Suppresses rebuilds while IsApplyingChanges is set.
			if (!IsApplyingChanges)
			{
				SetCopyChangesAvailability();
			}
		}

		protected virtual void SetCopyChangesAvailability()
		{
			// Rebuilds when either flag differs from its cached value. For example, the first
			// edited property turns HasChangesForCopy from false to true, and the rebuild then
			// queries similar units.
			if (HasChangesForCopy != SelectedUnitHasChangesForCopy(out var anyDevicePropertyChanged) || _hasAnyDevicePropertyChanged != anyDevicePropertyChanged)
			{
				Update();
			}
		}

		protected abstract void SetSameControlsInvisible();

		/// <summary>
		/// Cleanup is cleared first so the old subscriptions and token are disposed before the
		/// cache and view are emptied. The flags are then set to false explicitly, whatever the
		/// setter computed for a null unit.
		/// </summary>
		private void clear()
		{
			Cleanup.Clear();
			SetSameControlsInvisible();
			_view.Unbind();
			Cache.Clear();
			_allItems.Clear();
			SelectedUnit = null;
			HasChangesForCopy = false;
			_hasAnyDevicePropertyChanged = false;
		}

		protected virtual void PopulateSimilarUnitsCache(CancellationToken token)
		{
			// For each host node, one request runs 2 seconds later on the default scheduler.
			// Materialize plus the OnNext filter keeps only returned lists, so a failed request
			// adds no units. UpdateSource writes the lists into Cache. TakeUntil ends a node's
			// pipeline once that node reports Updated.
			IDisposable item = Root.DomainComponentCollections.Nodes.Connect().SubscribeMany((IHost node) => (from getUnits in (from _ in Observable.Timer(TimeSpan.FromMilliseconds(2000.0), Scheduler.Default)
						select Root.ConfigurationService.GetSimilarUnitsAsync(SelectedUnit.Uid, node.Name, ListSimilarUnitsRequest.Types.ESearchMode.Standard, token).ToObservable().Materialize()).SelectMany((IObservable<Notification<IReadOnlyList<SimilarUnit>>> x) => x)
					where getUnits.Kind == NotificationKind.OnNext
					select getUnits.Value).UpdateSource(Cache).Catch(delegate(Exception e)
				{
					Log.Error(e, "GetSimilarUnitsAsync");
					return Observable.Empty<int>();
				})
				.ToUnit()
				.DefaultIfEmpty()
				.TakeUntil(node.Updated)
				.Subscribe()).OnItemRemoved(delegate(IHost node)
			{
				// When a node leaves the collection, all cached units carrying its name are
				// removed in one edit.
				Cache.Edit(delegate(ISourceUpdater<SimilarUnit, string> updater)
				{
					updater.Remove((from unit in updater.Items
						where unit.NodeName == node.Name
						select unit).ToList());
				});
			}).Subscribe();
			Cleanup.Add(item);
		}

		protected IObservable<string> OnFilterChanged()
		{
			// Throttle waits 250 ms after the last keystroke. StartWith("") shows the unfiltered
			// tree at once, and DistinctUntilChanged drops repeated texts.
			return _filterChanged.Throttle(TimeSpan.FromMilliseconds(250.0)).StartWith("")
				.DistinctUntilChanged()
				.ObserveOnMain();
		}

		protected virtual IObservable<TreeNodeChangeSet> CreateTreeNodesDataSource()
		{
			// An empty filter passes every unit; otherwise a unit passes when its
			// DisplayIdWithName contains the text, ignoring case.
			IObservable<Func<SimilarUnit, bool>> filter = OnFilterChanged().Select((Func<string, Func<SimilarUnit, bool>>)((string filterText) => (SimilarUnit unit) => filterText.IsNullOrEmpty() || unit.Identity.DisplayIdWithName.ContainsIgnoreCase(filterText)));
			return CreateTreeNodesDataSource(Cache, filter);
		}

		protected IObservable<TreeNodeChangeSet> CreateTreeNodesDataSource(IConnectableCache<SimilarUnit, string> cache, IObservable<Func<SimilarUnit, bool>> filter = null)
		{
			// Each subscriber gets a fresh invisible root whose only fixed child is apply-to-all.
			// Unit changes reshape the item tree, and the recursive children observable reports
			// every level to the observer. Disposing the returned composite stops both.
			return Observable.Create(delegate(Observer observer)
			{
				TreeNodeItem treeNodeItem = new TreeNodeItem(null, "", "");
				_applyToAllItem = new TreeNodeItem(null, Guid.NewGuid().ToString(), StringResources.SameCameraController_ApplayToAll, parent: treeNodeItem);
				treeNodeItem.Update(delegate(ISourceUpdater<TreeNodeItem, string> updater)
				{
					updater.AddOrUpdate(_applyToAllItem);
				});
				_allItems[_applyToAllItem.Key] = _applyToAllItem;
				ComponentIdentityComparer baseComparer = new ComponentIdentityComparer();
				// Two units are ordered by their identities; any other pair, such as node groups,
				// is ordered by ordinal text.
				ExpressionComparer<TreeNode> objectsComparer = new ExpressionComparer<TreeNode>(delegate(TreeNode x, TreeNode y)
				{
					if (x.Tag is SimilarUnit similarUnit && y.Tag is SimilarUnit otherSimilarUnit)
					{
						return baseComparer.Compare(similarUnit.Identity, otherSimilarUnit.Identity);
					}
					return string.Compare(x.Text, y.Text, StringComparison.Ordinal);
				});
				IObservable<IChangeSet<SimilarUnit, string>> unitChanges = cache.Connect();
				if (filter != null)
				{
					unitChanges = unitChanges.Filter(filter);
				}
				IDisposable unitsSubscription = unitChanges.Subscribe(delegate(IChangeSet<SimilarUnit, string> changes)
				{
					foreach (Change<SimilarUnit, string> change in changes)
					{
						switch (change.Reason)
						{
						case ChangeReason.Add:
						// An update is handled like an add: AddOrUpdate with the same Uid key
						// replaces the existing item.
						case ChangeReason.Update:
							addOrUpdateUnitItem(change.Current);
							break;
						case ChangeReason.Remove:
							removeUnitItem(change.Key);
							break;
						}
					}
				});
				IDisposable childrenSubscription = createChildrenChangesObservable(treeNodeItem, objectsComparer).Subscribe(observer);
				return new CompositeDisposable(unitsSubscription, childrenSubscription);
			});
		}

		private void addOrUpdateUnitItem(SimilarUnit unit)
		{
			TreeNodeItem parentItem = null;
			// A parent node name that is not yet indexed gets a new group under apply-to-all, and
			// the unit's own node group is nested inside it.
			if (unit.Parent != null && !unit.Parent.NodeName.IsNullOrEmpty() && !_allItems.TryGetValue(unit.Parent.NodeName, out parentItem))
			{
				parentItem = createNodeItem(unit.Parent.NodeName);
			}
			if (!_allItems.TryGetValue(unit.NodeName, out var value))
			{
				value = createNodeItem(unit.NodeName, parentItem);
			}
			// With no parent group, the label joins the display names of unit.GetTopParent() and
			// the unit with ':', for example "X" and "Y" give "X:Y"; otherwise it is the unit's
			// own display name.
			string text = ((parentItem == null) ? unit.GetTopParent().Yield().Concat(unit.Yield())
				.Select((SimilarUnit u) => u.Identity.DisplayIdWithName)
				.JoinToString(":") : unit.Identity.DisplayIdWithName);
			createUnitItem(unit, text, value);
		}

		private TreeNodeItem createNodeItem(string nodeName, TreeNodeItem node = null)
		{
			// With no parent given, the group is attached under apply-to-all.
			if (node == null)
			{
				node = _applyToAllItem;
			}
			TreeNodeItem nodeItem = new TreeNodeItem(null, nodeName, nodeName, parent: node);
			node.Update(delegate(ISourceUpdater<TreeNodeItem, string> updater)
			{
				updater.AddOrUpdate(nodeItem);
			});
			_allItems[nodeItem.Key] = nodeItem;
			return nodeItem;
		}

		private void createUnitItem(SimilarUnit unit, string text, TreeNodeItem parentItem)
		{
			TreeNodeItem unitItem = new TreeNodeItem(unit, unit.Uid, text, parent: parentItem);
			parentItem.Update(delegate(ISourceUpdater<TreeNodeItem, string> updater)
			{
				updater.AddOrUpdate(unitItem);
			});
			_allItems[unitItem.Key] = unitItem;
		}

		private void removeUnitItem(string unitUid)
		{
			// Keys not in the index are ignored, so repeated removals are harmless.
			if (!_allItems.TryRemove(unitUid, out var item))
			{
				return;
			}
			item.Parent.IfHasValue(delegate(TreeNodeItem parentItem)
			{
				parentItem.Update(delegate(ISourceUpdater<TreeNodeItem, string> updater)
				{
					updater.Remove(item);
				});
				// Empty groups are removed recursively up the chain, stopping at apply-to-all. For
				// example, removing the last unit of node N removes N's group, and then N's parent
				// group too if that became empty.
				if (!parentItem.HasChildren && parentItem != _applyToAllItem)
				{
					removeUnitItem(parentItem.Key);
				}
			});
		}

		private IObservable<TreeNodeChangeSet> createChildrenChangesObservable(TreeNodeItem parent, IComparer<TreeNode> comparer = null)
		{
			// Each item's children become TreeNodes with Name set to the key and Tag to the data,
			// sorted and tagged with the parent key. MergeMany repeats this for every child, so
			// changes at any depth reach the view.
			return Observable.Merge(parent.ItemsChanged.Transform((TreeNodeItem item) => new TreeNode(item.Text)
			{
				Name = item.Key,
				Tag = item.Data
			}).Sort(comparer, SortOptimisations.ComparesImmutableValuesOnly, 100000).Select((ISortedChangeSet<TreeNode, string> updates) => new TreeNodeChangeSet(parent.Key, updates, updates.SortedItems)), parent.ItemsChanged.MergeMany((TreeNodeItem item) => createChildrenChangesObservable(item, comparer)));
		}

		protected virtual Task ChangeSimilarUnitsAsync(IList<SimilarUnit> targetUnits)
		{
			// The properties excluded from change detection are also excluded from the copy.
			return Root.ConfigurationService.ChangeSimilarUnitsAsync(SelectedUnit, targetUnits, GetExcludedForChangesProperties());
		}

		protected IList<SimilarUnit> GetSelectedSimilarUnits()
		{
			// Selected keys that are not units in Cache, such as apply-to-all or node groups, map
			// to null and are dropped.
			return (from unit in _view.SelectedItems.Select(getSimilarUnit)
				where unit != null
				select unit).ToList();
		}

		public void Update()
		{
			// Rebuilds everything for the current object by forcing SetSelectedObject past its
			// same-object check.
			if (_selectedObject != null)
			{
				IConfigurableObject selectedDisplayableObject = _selectedObject;
				SetSelectedObject(selectedDisplayableObject, forceUpdate: true);
			}
		}

		private void setSameButtonVisibility(bool anySameObject)
		{
			bool anyDevicePropertyChanged;
			// The button shows only if the unit still has changes and at least one similar unit is
			// cached.
			_dialog.SetSameButtonVisibility(SelectedUnitHasChangesForCopy(out anyDevicePropertyChanged) && anySameObject);
		}

		private bool isPropertyChanged(PropertyDescriptorWrapper property)
		{
			// Only editable, browsable, non-excluded properties whose status is Changed count.
			return !property.IsReadOnly && property.IsBrowsable && !property.Name.In(GetExcludedForChangesProperties()) && property.EditingStatus == EditingStatus.Changed;
		}

		protected bool AnyPropertyChanged(IEnumerable<PropertyDescriptorWrapper> properties, out bool anyDevicePropertyChanged)
		{
			List<PropertyDescriptorWrapper> source = new List<PropertyDescriptorWrapper>();
			foreach (PropertyDescriptorWrapper property in properties)
			{
				if (isPropertyChanged(property))
				{
					source.Add(property);
				}
				// A property also counts when its expandable nested descriptor is modified and has
				// a changed sub-property; it may be added twice, which does not affect the
				// results.
				if (property.WrappedProperty is IUnitPropertyDescriptor unitPropertyDescriptor && unitPropertyDescriptor.ExpandableTypeDescriptor != null && unitPropertyDescriptor.ExpandableTypeDescriptor.IsModified() && unitPropertyDescriptor.ExpandableTypeDescriptor.Properties.Any(isPropertyChanged))
				{
					source.Add(property);
				}
			}
			// True when any collected property carries DevicePropertyAttribute.
			anyDevicePropertyChanged = source.Any((PropertyDescriptorWrapper p) => p.Attributes.OfType<DevicePropertyAttribute>().Any());
			return source.Any();
		}

		private void dialog_SameControlVisibilityChangeRequest(object sender, EventArgs e)
		{
			// Toggles the list; it opens only while the unit has changes to copy.
			if (_view.Visible)
			{
				_view.Hide();
			}
			else if (SelectedUnitHasChangesForCopy(out var _))
			{
				_view.Show();
			}
		}

		/// <summary>
		/// The list of similar objects is a drop-down: it closes when it loses focus.
		/// </summary>
		private void view_Deactivate(object sender, EventArgs e)
		{
			_view.Hide();
		}

		private void view_SearchBoxTextChanged(object sender, EventArgs e)
		{
			// Feeds the throttled filter in OnFilterChanged.
			_filterChanged.OnNext(_view.SearchBox.Text);
		}

		private void view_SelectedNodesChanged(object sender, EventArgs e)
		{
			// Only selected keys present in Cache are counted, so group nodes are not; with three
			// units selected the text becomes Global_Apply followed by " (+3)".
			int count = _view.SelectedItems.Count((string item) => Cache.Lookup(item).HasValue);
			string applyButtonText = StringResources.Global_Apply + ((count > 0) ? $" (+{count})" : "");
			OnSelectedNodesChanged(count, applyButtonText);
		}

		protected abstract void OnSelectedNodesChanged(int count, string applyButtonText);

		private SimilarUnit getSimilarUnit(string item)
		{
			// Returns null when the key is not a cached unit.
			return Cache.Lookup(item).ValueOrDefault();
		}
	}
}
