/*
 * Offers to copy one permission edit to other entities of the same device type. Each entity access
 * change raised by the role's entity permission descriptor or its archive descriptor is recorded
 * per device type. The first change while no cache exists builds a cache of all entity access
 * properties from both descriptors. The cache is filtered to unchanged, enum-valued properties
 * whose recorded device type holds a different value, then by search text, and shown as a tree
 * under one "apply to all" node, grouped by unit node name. The match count drives the dialog's
 * same-button visibility and the apply button text. ApplyChanges writes the recorded values to the
 * selected matches.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.BusinessLayer.Security;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.PermissionsConfigurationDialog;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Views;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Controllers.Permissions.ConfigurableObjects;

namespace DRAREREX.System.Configuration.Controllers.Permissions
{
	public partial class SamePermissionController
	{
		private readonly RoleConfigurableObject _role;
		private readonly IPermissionsConfigurationDialog _dialog;
		private readonly Subject<string> _filterChanged = new Subject<string>();
		private readonly CompositeDisposable _cleanup = new CompositeDisposable();
		/// <summary>
		/// Latest edited descriptor per device type. A second edit of the same type replaces the
		/// first, and the newest one is the value ApplyChanges copies.
		/// </summary>
		private readonly ConcurrentDictionary<DRAREREX.BusinessLayer.Contracts.Security.DeviceType, EntityAccessPropertyDescriptor> _changedProperties;
		/// <summary>
		/// Tree nodes keyed by property name, by unit node name for group nodes, or by a GUID for
		/// the apply-to-all node, so removeItem can find any node by its key.
		/// </summary>
		private readonly ConcurrentDictionary<string, TreeNodeItem> _allItems = new ConcurrentDictionary<string, TreeNodeItem>();
		/// <summary>
		/// Each emission re-runs acceptProperty over the whole cache. This is needed because the
		/// predicate reads _changedProperties, which changes without the cache seeing it.
		/// </summary>
		private readonly Subject<Unit> _reapplyFilter = new Subject<Unit>();

		/// <summary>
		/// Null while no cache exists; onObjectPropertyChanged uses that to decide whether to build
		/// one.
		/// </summary>
		private SourceCache<PropertyDescriptorWrapper, string> _properties;
		private readonly ISameObjectCollectionControl _view;
		private TreeNodeItem _applyToAllItem;
		/// <summary>
		/// Holds only the accepted similar properties; null whenever no cache exists, which
		/// setApplyButtonText checks.
		/// </summary>
		private IObservableCache<PropertyDescriptorWrapper, string> _similarEntities;
		private CompositeDisposable _propertyCacheCleanup;

		public SamePermissionController(RoleConfigurableObject role, IPermissionsConfigurationDialog dialog)
		{
			_role = Guard.ArgumentNotNull(role, nameof(role));
			_dialog = Guard.ArgumentNotNull(dialog, nameof(dialog));

			_changedProperties = new ConcurrentDictionary<DRAREREX.BusinessLayer.Contracts.Security.DeviceType, EntityAccessPropertyDescriptor>();

			// These handlers are detached again in Dispose.
			_dialog.SameControlVisibilityChangeRequest += dialog_SameControlVisibilityChangeRequest;
			_view = _dialog.SameObjectCollectionControl;
			_view.SelectedNodesChanged += view_SelectedNodesChanged;
			_view.SearchBox.TextChanged += view_SearchBoxTextChanged;
			_view.Deactivate += view_Deactivate;

			// Both descriptors are watched because collectProperties reads properties from both.
			_cleanup.Add(onObjectPropertyChangedOf(_role.BusinessObject.EntityPermissionDescriptor));
			_cleanup.Add(onObjectPropertyChangedOf(_role.BusinessObject.EntityPermissionDescriptor.ArchiveEntitiesTypeDescriptor));
		}

		public void Dispose()
		{
			// clear may be posted to the UI thread and so may run after the handlers below are
			// detached.
			clear();

			_view.Deactivate -= view_Deactivate;
			_view.SelectedNodesChanged -= view_SelectedNodesChanged;
			_view.SearchBox.TextChanged -= view_SearchBoxTextChanged;
			_dialog.SameControlVisibilityChangeRequest -= dialog_SameControlVisibilityChangeRequest;

			_cleanup.Dispose();
		}

		public void ApplyChanges()
		{
			var items = getSelectedSimilarEntities();
			// With nothing selected the cache and the recorded edits are kept, so the view keeps
			// its state.
			if (!items.Any())
				return;

			changeSimilarEntities(items);

			clear();
		}

		public void CancelChanges()
		{
			clear();
		}

		private void clear()
		{
			// Disposing the cache unbinds the view, so the teardown runs on the UI thread.
			CallHelper.AsyncMarshalToUiIfRequired(() =>
			{
				// Null-conditional because no permission may have changed yet; disposal nulls
				// _properties so the next change rebuilds the cache.
				_propertyCacheCleanup?.Dispose();
				_changedProperties.Clear();
				_allItems.Clear();
			});
		}

		private IList<PropertyDescriptorWrapper> getSelectedSimilarEntities()
		{
			// Selected keys that are not in the filtered cache, such as group nodes or the
			// apply-to-all node, look up to null and are dropped.
			return _view.SelectedItems.Select(item => _similarEntities.Lookup(item).ValueOrDefault()).Where(unit => unit != null).ToList();
		}

		private void changeSimilarEntities(IList<PropertyDescriptorWrapper> targetEntities)
		{
			foreach (var targetProperty in targetEntities)
			{
				var targetEntityAccessProperty = targetProperty.WrappedProperty.As<EntityAccessPropertyDescriptor>();
				EntityAccessPropertyDescriptor changedEntityProperty;
				// Targets whose device type has no recorded edit are left unchanged.
				if (_changedProperties.TryGetValue(targetEntityAccessProperty.DeviceType, out changedEntityProperty))
				{
					targetProperty.SetValue(null, changedEntityProperty.EntityPermission.Access.AccessValue);
				}
			}
		}

		private void createPropertyCache()
		{
			// Keyed by Name, so a property name met twice while collecting keeps only one entry.
			_properties = new SourceCache<PropertyDescriptorWrapper, string>(p => p.Name);
			// StartWith makes the first fill run synchronously, so the cache is populated before
			// the filtered view connects.
			var populateSubscription = populatePropertyCache();

			// Hidden root with an empty key; the apply-to-all node is its only direct child.
			var rootTreeItem = new TreeNodeItem(null, "", "", false);
			_applyToAllItem = new TreeNodeItem(null, Guid.NewGuid().ToString(), StringResources.SameCameraController_ApplayToAll, false, rootTreeItem);
			rootTreeItem.Update(updater => { updater.AddOrUpdate(_applyToAllItem); });
			_allItems[_applyToAllItem.Key] = _applyToAllItem;

			// StartWith supplies the first predicate so filtering starts at once; each later
			// emission hands the same predicate back to force re-evaluation.
			var filter = _reapplyFilter
				.StartWith(Unit.Default)
				.Select(_ => (Func<PropertyDescriptorWrapper, bool>) acceptProperty);

			_similarEntities = _properties
				.Connect()
				.Filter(filter)
				.AsObservableCache();

			// Only switches between empty and non-empty reach the dialog, and on the main thread.
			var similarEntitiesCountSubscription = _similarEntities.CountChanged
				.Select(count => count > 0)
				.DistinctUntilChanged()
				.ObserveOnMain()
				.Subscribe(onSimilarEntitiesCountChanged);

			var textFilter = onFilterChanged()
				.Select(searchText => (Func<PropertyDescriptorWrapper, bool>) (item => matchProperty(item, searchText)));

			// Mirrors the text-filtered changes into the tree; other change reasons such as
			// Refresh are ignored.
			var cacheSubscription =
				_similarEntities.Connect()
					.Filter(textFilter)
					.Subscribe(changes =>
					{
						foreach (var change in changes)
						{
							switch (change.Reason)
							{
								case ChangeReason.Add:
								case ChangeReason.Update:
									addOrUpdateItem(change.Current);
									break;
								case ChangeReason.Remove:
									removeItem(change.Key);
									break;
							}
						}
					});

			var dataSource = createTreeNodesDataSource(rootTreeItem);
			_view.Bind(dataSource);

			// Runs when _propertyCacheCleanup is disposed; nulling the fields marks the cache as
			// absent.
			var disposable = Disposable.Create(() =>
			{
				_view.Unbind();
				_properties.Clear();
				_properties.Dispose();
				_properties = null;
				_similarEntities = null;
			});

			_propertyCacheCleanup = new CompositeDisposable(populateSubscription, cacheSubscription, disposable, similarEntitiesCountSubscription);
		}

		private IDisposable populatePropertyCache()
		{
			// Bursts of descriptor updates are collapsed to one reload 250 ms after the last one.
			var updated = _role.BusinessObject.EntityPermissionDescriptor.Updated
				.Throttle(TimeSpan.FromMilliseconds(250))
				.StartWith(Unit.Default);

			return updated.Subscribe(_ =>
			{
				var properties = collectProperties(_role.BusinessObject.EntityPermissionDescriptor)
					.Concat(collectProperties(_role.BusinessObject.EntityPermissionDescriptor.ArchiveEntitiesTypeDescriptor));

				var filterChanged = false;
				// The cache is cleared and refilled in one edit, so subscribers get a single
				// change set per reload.
				_properties.Edit(updater =>
				{
					updater.Clear();
					updater.AddOrUpdate(properties);

					// Reconciles the recorded edits with the reloaded properties. If the
					// same-named property is still Changed, its current descriptor instance
					// replaces the recorded one. Otherwise the device type is dropped, for example
					// when an edit was reverted, so nothing of that type is offered anymore.
					_changedProperties.Values.ForEach(changed =>
					{
						var existItem = updater.Lookup(changed.Name);
						if (existItem.HasValue && existItem.Value.EditingStatus == EditingStatus.Changed)
						{
							var oldChanged = existItem.Value.WrappedProperty.As<EntityAccessPropertyDescriptor>();
							if (!ReferenceEquals(oldChanged, changed))
							{
								_changedProperties[oldChanged.DeviceType] = oldChanged;
								filterChanged = true;
							}
						}
						else
						{
							_changedProperties.TryRemove(changed.DeviceType, out var _);
							filterChanged = true;
						}
					});
				});

				// The predicate reads the recorded edits, so the filter is re-run only when they
				// were altered.
				if (filterChanged)
				{
					_reapplyFilter.OnNext(Unit.Default);
				}
			});
		}

		private IDisposable onObjectPropertyChangedOf(IBaseObjectDescriptor descriptor)
		{
			return Observable.FromEventPattern<ObjectPropertyChangedEventArgs>(h => descriptor.ObjectPropertyChanged += h, h => descriptor.ObjectPropertyChanged -= h)
				.Subscribe(e => onObjectPropertyChanged(e.EventArgs));
		}

		private void onObjectPropertyChanged(ObjectPropertyChangedEventArgs args)
		{
			var propertyDescriptor = args.PropertyDescriptor.WrappedProperty.As<EntityAccessPropertyDescriptor>();
			// Changes to properties that are not entity access properties are ignored.
			if (propertyDescriptor == null)
				return;

			_changedProperties[propertyDescriptor.DeviceType] = propertyDescriptor;

			// The first edit builds the cache; later edits only re-filter the existing one.
			if (_properties == null)
			{
				createPropertyCache();
			}
			else
			{
				_reapplyFilter.OnNext(Unit.Default);
			}
		}

		/// <summary>
		/// Walks the descriptor depth first. Archive entity type properties are not returned
		/// themselves, but their nested type descriptors are still searched.
		/// </summary>
		private IEnumerable<PropertyDescriptorWrapper> collectProperties(IBaseObjectDescriptor descriptor)
		{
			foreach (var property in descriptor.Properties)
			{
				var propertyDescriptor = property.WrappedProperty;
				var entityAccessPropertyDescriptor = propertyDescriptor as EntityAccessPropertyDescriptor;
				if (entityAccessPropertyDescriptor != null)
				{
					if (entityAccessPropertyDescriptor.DeviceType != DRAREREX.BusinessLayer.Contracts.Security.DeviceType.ArchiveEntitiesTypes)
					{
						yield return property;
					}

					if (entityAccessPropertyDescriptor.EntityTypeDescriptor != null)
					{
						foreach (var propertyDescriptorWrapper in collectProperties(entityAccessPropertyDescriptor.EntityTypeDescriptor))
						{
							yield return propertyDescriptorWrapper;
						}
					}
				}
			}
		}

		private IObservable<string> onFilterChanged()
		{
			// Typing emits only after a 250 ms pause. The initial empty text shows everything, and
			// repeated identical text does not re-filter.
			return _filterChanged
				.Throttle(TimeSpan.FromMilliseconds(250))
				.StartWith("")
				.DistinctUntilChanged()
				.ObserveOnMain();
		}

		private IObservable<TreeNodeChangeSet> createTreeNodesDataSource(TreeNodeItem rootTreeItem)
		{
			var friendlyNamedObjectComparer = new FriendlyNamedObjectComparer();
			// Siblings are sorted by friendly name when both tags are ISecuredEntity, otherwise by
			// ordinal text.
			IComparer<TreeNode> comparer = new ExpressionComparer<TreeNode>((x, y) =>
			{
				var xNode = x.Tag as ISecuredEntity;
				if (xNode != null)
				{
					var yNode = y.Tag as ISecuredEntity;
					if (yNode != null)
						return friendlyNamedObjectComparer.Compare(xNode, yNode);
				}

				return string.Compare(x.Text, y.Text, StringComparison.Ordinal);
			});

			return createChildrenChangesObservable(rootTreeItem, comparer);
		}

		private bool matchProperty(PropertyDescriptorWrapper item, string searchText)
		{
			var securedEntity = item.WrappedProperty.As<EntityAccessPropertyDescriptor>().Entity;
			// An empty search matches everything; otherwise the search is a case-insensitive
			// substring of the entity's display id with name.
			return searchText.IsNullOrEmpty() || securedEntity.DisplayIdWithName.ContainsIgnoreCase(searchText);
		}

		private bool acceptProperty(PropertyDescriptorWrapper item)
		{
			var entityAccessProperty = item.WrappedProperty.As<EntityAccessPropertyDescriptor>();
			// Archive entity type properties and properties already edited are never offered.
			if (entityAccessProperty.DeviceType == DRAREREX.BusinessLayer.Contracts.Security.DeviceType.ArchiveEntitiesTypes || item.EditingStatus != EditingStatus.Unchanged)
				return false;

			IEntityPermission unchangedPermission = entityAccessProperty.EntityPermission;
			// Accepted when some recorded edit has the same device type and the same enum access
			// type but a different value. For example, if the recorded edit sets type X to B, an
			// unchanged type X property at A is offered, but one already at B is not.
			return _changedProperties.Values.Any(changed =>
			{
				IEntityPermission changedPermission = changed.EntityPermission;
				return entityAccessProperty.DeviceType == changed.DeviceType
				       && unchangedPermission.Access.AccessType == changedPermission.Access.AccessType
				       && unchangedPermission.Access.AccessType.IsEnum
				       && !unchangedPermission.Access.AccessValue.Equals(changedPermission.Access.AccessValue);
			});
		}

		/// <summary>
		///     Create tree nodes changes observable which will expand recursively if other child has children (analog  of
		///     ObservableCacheEx.TransformToTree)
		/// </summary>
		/// <param name="parent">Parent item which changes observe</param>
		/// <param name="comparer">How to compare child elements</param>
		/// <returns>Observable</returns>
		private IObservable<TreeNodeChangeSet> createChildrenChangesObservable(TreeNodeItem parent, IComparer<TreeNode> comparer)
		{
			var chidrenChanged = parent.ItemsChanged;
			// MergeMany subscribes to every child recursively, so changes at any depth reach the
			// same stream, each tagged with its parent's key.
			var childChanges = chidrenChanged.MergeMany(item => createChildrenChangesObservable(item, comparer));
			return chidrenChanged
				.Transform(item => new TreeNode(item.Text)
				{
					Name = item.Key,
					Tag = item.Data
				})
				.Sort(comparer, SortOptimisations.ComparesImmutableValuesOnly, 100000)
				.Select(updates => new TreeNodeChangeSet(parent.Key, updates, updates.SortedItems))
				.Merge(childChanges);
		}

		/// <summary>
		/// Unit entities are grouped under a node named by their unit node name, created on first
		/// use; other entities go straight under the apply-to-all node.
		/// </summary>
		private void addOrUpdateItem(PropertyDescriptorWrapper property)
		{
			var entityAccessProperty = property.WrappedProperty.As<EntityAccessPropertyDescriptor>();
			var unitNodeName = entityAccessProperty.Entity.As<UnitEntity>()?.NodeName ?? "";

			TreeNodeItem nodeItem = null;
			if (!unitNodeName.IsNullOrEmpty() && !_allItems.TryGetValue(unitNodeName, out nodeItem))
			{
				nodeItem = new TreeNodeItem(null, unitNodeName, unitNodeName, false, _applyToAllItem);
				_applyToAllItem.Update(updater => { updater.AddOrUpdate(nodeItem); });
				_allItems[unitNodeName] = nodeItem;
			}

			var parentItem = nodeItem ?? _applyToAllItem;

			// Parent holds the key of the parent property. The label is "parent:property" by
			// display name when that parent is cached, or the property's display name alone. For
			// example, parent "A" and property "B" give "A:B".
			var parentKey = entityAccessProperty.Parent;
			var propertyPath = new[] { _properties.Lookup(parentKey).ValueOrDefault(), property }
				.Where(u => u != null)
				.Select(u => u.DisplayName)
				.JoinToString(":");

			createUnitItem(property, propertyPath, parentItem);
		}

		private void removeItem(string propertyName)
		{
			TreeNodeItem item;
			// Unknown keys are ignored, which also ends the recursion below.
			if (!_allItems.TryRemove(propertyName, out item))
				return;

			item.Parent.IfHasValue(parentItem =>
			{
				parentItem.Update(updater =>
				{
					updater.Remove(item);
				});
				// Group nodes left empty are removed recursively, but the apply-to-all node stays
				// even when empty.
				if (!parentItem.HasChildren && !ReferenceEquals(parentItem, _applyToAllItem))
				{
					removeItem(parentItem.Key);
				}
			});
		}

		private void createUnitItem(PropertyDescriptorWrapper property, string text, TreeNodeItem parentItem)
		{
			// Keyed by property name so selected node keys map back to the similar-entities cache.
			var item = new TreeNodeItem(property, property.Name, text, false, parentItem);
			parentItem.Update(updater => { updater.AddOrUpdate(item); });
			_allItems[item.Key] = item;
		}

		private void setSameButtonVisibility(bool isVisible)
		{
			_dialog.SetSameButtonVisibility(isVisible);
		}

		private void dialog_SameControlVisibilityChangeRequest(object sender, EventArgs e)
		{
			// Toggles the view, but only shows it when at least one edit is recorded.
			if (_view.Visible)
			{
				_view.Hide();
			}
			else if (_changedProperties.Any())
			{
				_view.Show();
			}
		}

		private void view_Deactivate(object sender, EventArgs e)
		{
			_view.Hide();
		}

		private void view_SearchBoxTextChanged(object sender, EventArgs e)
		{
			// Raw text is pushed here; throttling and de-duplication happen in onFilterChanged.
			_filterChanged.OnNext(_view.SearchBox.Text);
		}

		private void view_SelectedNodesChanged(object sender, EventArgs e)
		{
			setApplyButtonText();
		}

		private void setApplyButtonText()
		{
			// Counts only selected keys found in the filtered cache. For example, a group node
			// plus two entity nodes selected yields the apply text followed by " (+2)".
			var selectedSimilarEntities = _similarEntities == null ? 0 : _view.SelectedItems.Count(item => _similarEntities.Lookup(item).HasValue);
			var applyText = StringResources.Global_Apply + (selectedSimilarEntities > 0 ? string.Format(" (+{0})", selectedSimilarEntities) : "");
			_dialog.SetApplyButtonText(applyText);
		}

		private void onSimilarEntitiesCountChanged(bool isSameButtonVisible)
		{
			// The count change arrives asynchronously on the main thread and may come after the
			// dialog's control is disposed.
			if (_dialog.Control.IsDisposed)
				return;

			setSameButtonVisibility(isSameButtonVisible);
			setApplyButtonText();
		}
	}
}
