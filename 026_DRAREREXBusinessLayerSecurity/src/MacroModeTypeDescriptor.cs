/*
 * Shows one role's permissions for a single macro mode as grid properties and keeps them in step
 * with an observable cache of permission descriptors. The constructor stores the cache and tracks
 * whether it has any items. CreateProperties subscribes to a name-sorted snapshot of that cache
 * and rebuilds the property cache on every change. The rebuild is either flat or, on Unix with
 * more than PAGE_SIZE items, split into page groups that each watch their own slice of the same
 * sorted stream. Editing status combines the individual permissions and the groups, and a reset
 * restores modified values from EntityPermissions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.BusinessLayer.Security;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Portability;

namespace DRAREREX.BusinessLayer.Security
{
    /// <inheritdoc cref="BaseMacroTypeDescriptor" />
    public sealed class MacroModeTypeDescriptor : BaseMacroTypeDescriptor, IEntityTypeDescriptor
    {
        #region Constants

        /// <summary>
        /// Size of one page group. For example, 120 permissions give three pages named "1-50",
        /// "51-100" and "101-120".
        /// </summary>
        private const int PAGE_SIZE = 50;

        #endregion // Constants

        #region Members

        private bool _hasChildren;
        /// <summary>
        /// Holds the live subscription to the sorted permission stream. Assigning a new disposable
        /// disposes the old one, so only one rebuild subscription is active at a time.
        /// </summary>
        private readonly SerialDisposable _permissionsSubscription = new SerialDisposable();

        #endregion // Members

        #region Ctor

        /// <summary>
        ///     Create an instance of <see cref="MacroModeTypeDescriptor" />.
        /// </summary>
        /// <param name="role">Role to work on.</param>
        /// <param name="properties">Observable collection of permissions.</param>
        /// <param name="isReadOnly">Whether the descriptor is read-only.</param>
        public MacroModeTypeDescriptor(
            IRole role,
            IObservableCache<MacroPropertyDescriptor, string> properties,
            bool isReadOnly)
            : base(
                false,
                role,
                isReadOnly)
        {
            Permissions = properties;
            // Registering the serial disposable with Cleanup disposes whichever subscription it
            // holds when the descriptor itself is cleaned up.
            Cleanup.Add(_permissionsSubscription);
            Cleanup.Add(
                Permissions.CountChanged.Subscribe(
                    count =>
                    {
                        // The setter notifies only when emptiness flips. A count going from 3 to 5
                        // raises nothing, while a count going from 1 to 0 raises a notification.
                        HasChildren = count > 0;
                    }));

            // Called last, so Permissions and the count subscription already exist before any
            // property setup runs.
            InitializeProperties();
        }

        #endregion // Ctor

        #region Properties

        /// <summary>
        ///     Read-only. Get observable collection of permissions.
        /// </summary>
        public IObservableCache<MacroPropertyDescriptor, string> Permissions { get; }

        /// <summary>
        ///     Get or set a role's value for this macro mode.
        /// </summary>
        public ResetAccess Value { get; set; }

        /// <summary>
        ///     Read-only. Whether group has children.
        /// </summary>
        public bool HasChildren
        {
            get
            {
                return _hasChildren;
            }
            private set
            {
                // Returning on an equal value keeps repeated counts from raising duplicate
                // PropertyChanged events.
                if (_hasChildren == value)
                {
                    return;
                }

                _hasChildren = value;
                OnPropertyChanged(nameof(HasChildren));
            }
        }

        #endregion // Properties

        #region PropertyDescriptor

        /// <inheritdoc />
        public override void ResetProperties()
        {
            // Nothing can be reset before the property collection exists or after the descriptor
            // is disposed.
            if (!IsPropertyCollectionInitialized || IsDisposed)
            {
                return;
            }

            using (CreateUpdateSection())
            {
                resetProperties();
            }

            // Editing status is recomputed only after the update section has closed, marshalled to
            // the UI thread when required.
            CallHelper.AsyncMarshalToUiIfRequired(UpdateEditingStatus);
        }

        /// <summary>
        /// Page groups are reset recursively through their own type descriptor. Individual
        /// permissions are touched only if their wrapper reports a modification; those get their
        /// value restored from the matching EntityPermissions entry.
        /// </summary>
        private void resetProperties()
        {
            foreach (PropertyDescriptorWrapper wrapper in Properties)
            {
                switch (wrapper.WrappedProperty)
                {
                    case MacroGroupPropertyDescriptor group:
                        group.GroupTypeDescriptor.ResetProperties();
                        break;
                    case MacroPropertyDescriptor macroPropertyDescriptor:
                        {
                            if (!wrapper.IsModified())
                            {
                                break;
                            }

                            EntityPermissions
                                .Lookup(macroPropertyDescriptor.Entity)
                                .IfHasValue(permission =>
                                {
                                    macroPropertyDescriptor.SetValue(null, permission.Access.AccessValue);
                                });
                            // The wrapper is marked Unchanged even when EntityPermissions had no
                            // entry for the entity and the value was left as it was.
                            wrapper.EditingStatus = EditingStatus.Unchanged;
                            break;
                        }
                }
            }
        }

        /// <inheritdoc />
        protected override void RemoveProperties()
        {
            // Dropping the subscription first stops further cache change sets from rebuilding
            // properties while the base removes them.
            _permissionsSubscription.Disposable = null;
            base.RemoveProperties();
        }

        /// <inheritdoc />
        protected override void CreateProperties(SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
        {
            RaisePropertiesInitialized();

            //NOTE: as this is take of cpu time, calculate this once per event
            var sortedObservable = Permissions
                .Connect(suppressEmptyChangeSets: true)
                .QueryWhenChanged()
                .Select(q => q.Items.OrderBy(p => p.DisplayName).ToList())
                .Replay(1)
                .RefCount();

            // Replay(1) with RefCount means the sort runs once per change and is shared by this
            // subscription and every page slice. Page observables created later receive the latest
            // sorted list at once. Each emission rebuilds the property cache from scratch.
            _permissionsSubscription.Disposable = sortedObservable.Subscribe(sorted =>
            {
                // Remove unused anyway.
                // Remember, that we cannot remove all items, as we can lose editing status and we cannot set it to Unchanged.
                var currentKeys = cache.Keys.ToList();

                int count = sorted.Count;
                using (CreateUpdateSection())
                {
                    cache.Edit(updater =>
                    {
                        // Every key present before this emission is removed inside the same Edit
                        // as the additions, so consumers see one combined change set.
                        foreach (PropertyName key in currentKeys)
                        {
                            updater.RemoveKey(key);
                        }

                        // Paging applies only under Unix. On other platforms every permission is
                        // added flat, however many there are.
                        bool useBookkeeper = PortabilityUtils.IsRunUnderUnix;
                        if (useBookkeeper && count > PAGE_SIZE)
                        {
                            // This is ceiling division. For example, 120 items give (120 + 49) /
                            // 50 = 3 pages.
                            int pageCount = (count + PAGE_SIZE - 1) / PAGE_SIZE;
                            for (int i = 0; i < pageCount; ++i)
                            {
                                // Bounds are one-based and only used for the page name. With 120
                                // items and i = 2, first is 101 and last is min(150, 120) = 120,
                                // giving the name "101-120".
                                int first = (i * PAGE_SIZE) + 1;
                                int last = Math.Min((i + 1) * PAGE_SIZE, count);
                                string pageName = $"{first}-{last}";
                                // The lambda below captures this per-iteration copy, because
                                // capturing the shared loop variable i would give every page the
                                // final index.
                                int pageIndex = i;

                                // Just copy needed elements from the original sorted collection
                                IObservable<List<MacroPropertyDescriptor>> pageObservable = sortedObservable
                                    .Select(s => s.Skip(pageIndex * PAGE_SIZE).Take(PAGE_SIZE).ToList());

                                // Create group
                                var groupTypeDescriptor = new MacroGroupTypeDescriptor(
                                    Role,
                                    pageObservable,
                                    i,
                                    PAGE_SIZE,
                                    IsReadOnly)
                                {
                                    EntityPermissions = EntityPermissions,
                                };

                                // Add group to the Grid
                                var macroGroupPropertyDescriptor = new MacroGroupPropertyDescriptor(
                                    pageName,
                                    groupTypeDescriptor,
                                    IsReadOnly);

                                AddObjectProperty(updater, macroGroupPropertyDescriptor);
                            }

                            // Once page groups are added, the flat loop below must be skipped so
                            // that permissions do not appear twice.
                            return;
                        }

                        // It is a source cache. We can use it.
                        foreach (MacroPropertyDescriptor permission in sorted)
                        {
                            AddObjectProperty(updater, permission);
                        }
                    });
                }

                // Editing status is refreshed asynchronously after each rebuild, because the set
                // of properties it aggregates has changed.
                CallHelper.AsyncInvoke(UpdateEditingStatus);
            });
        }

        /// <inheritdoc />
        protected override EditingStatus HasChanges()
        {
            // When the base already reports Invalid, the per-property scan is skipped.
            EditingStatus result = base.HasChanges();
            if (result == EditingStatus.Invalid)
            {
                return result;
            }

            // Go through the known properties and check whether anything is changed.
            foreach (PropertyDescriptorWrapper property in Properties)
            {
                switch (property.WrappedProperty)
                {
                    case MacroGroupPropertyDescriptor group:
                        // Statuses are combined as flags with OR. A group contributes its
                        // aggregate status, a permission its wrapper's status, and any other
                        // property kind is ignored.
                        result |= group.GroupTypeDescriptor.EditingStatus;
                        break;
                    case MacroPropertyDescriptor _:
                        result |= property.EditingStatus;
                        break;
                }

                // The scan stops as soon as the combined result reaches Invalid.
                if (result == EditingStatus.Invalid)
                {
                    break;
                }
            }

            return result;
        }

        /// <inheritdoc />
        protected override void AddObjectProperty(
            ISourceUpdater<PropertyDescriptorWrapper, PropertyName> updater,
            PropertyDescriptorWrapper objectProperty)
        {
            base.AddObjectProperty(updater, objectProperty);

            // For page groups, the child descriptor's object property changes, Updated
            // notifications (observed on the default scheduler) and editing status changes are
            // forwarded to this descriptor.
            if (objectProperty.WrappedProperty is MacroGroupPropertyDescriptor group)
            {
                group.GroupTypeDescriptor.ObjectPropertyChanged += (sender, args) => OnObjectPropertyChanged(args);

                group.GroupTypeDescriptor.Updated
                    .ObserveOnDefault()
                    .Subscribe(_ => OnUpdated());

                SubscribeToEditingStatusChangedOf(group.GroupTypeDescriptor);
            }
        }

        #endregion // PropertyDescriptor
    }
}
