/*
 * Holds one page of macro permission rows whose contents arrive from an observable of descriptor
 * slices. `CreateProperties` marks the properties initialized and subscribes. Each slice replaces
 * every row in the cache, updates `HasChildren` and schedules an editing-status refresh. `Value`
 * summarizes the page for the group row: `Unselected` while any macro is not `NoAccess`.
 * `ResetProperties` restores edited rows from the stored `EntityPermissions`. The subscription
 * lives in a `SerialDisposable` that `RemoveProperties` clears and `Cleanup` disposes.
 */
using System.Collections.Generic;
using System.Reactive.Disposables;
using DRAREREX.Framework.Utility;
using DynamicData.Kernel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using System;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Security.Converters;
using DynamicData;

namespace DRAREREX.BusinessLayer.Security
{
    public sealed class MacroGroupTypeDescriptor : BaseMacroTypeDescriptor
    {
        /// <summary>
        /// Each emission is the complete contents of the page, not a change set.
        /// </summary>
        private readonly IObservable<IReadOnlyList<MacroPropertyDescriptor>> _sliceObservable;
        /// <summary>
        /// Assigning a new `Disposable` disposes the previous one, so at most one slice
        /// subscription is active.
        /// </summary>
        private readonly SerialDisposable _sliceSubscription = new SerialDisposable();
        private bool _hasChildren;

        public MacroGroupTypeDescriptor(
            IRole role, 
            IObservable<IReadOnlyList<MacroPropertyDescriptor>> sliceObservable, 
            int pageIndex, 
            int pageSize, 
            bool isReadOnly)
            : base(false, role, isReadOnly)
        {
            _sliceObservable = sliceObservable;

            // Only stored and exposed; the rows come from the slice observable, not from these
            // values.
            PageIndex = pageIndex;
            PageSize = pageSize;

            // Registered for cleanup, so disposing the descriptor also ends the slice
            // subscription.
            Cleanup.Add(_sliceSubscription);

            InitializeProperties();
        }

        public int PageIndex { get; }

        public int PageSize { get; }

        public bool HasChildren
        {
            get => _hasChildren;
            private set
            {
                // Notifies only on an actual change, so two non-empty slices in a row raise the
                // event once.
                if (_hasChildren == value)
                {
                    return;
                }

                _hasChildren = value;
                OnPropertyChanged(nameof(HasChildren));
            }
        }

        /// <summary>
        /// Unselected means at least one macro on the page is not NoAccess, so the group can still be
        /// reset; NoAccess means all are forbidden, the page is empty, or rows are not built yet.
        /// </summary>
        public ResetAccess Value
        {
            get
            {
                if (!IsPropertyCollectionInitialized)
                {
                    return ResetAccess.NoAccess;
                }

                // Stops at the first macro row that is not `NoAccess`; non-macro rows are ignored.
                // For example, rows `NoAccess`, `NoAccess` and one other value give `Unselected`.
                foreach (PropertyDescriptorWrapper wrapper in Properties)
                {
                    if (wrapper.WrappedProperty is MacroPropertyDescriptor macroPropertyDescriptor && 
                        (MacroAccess)macroPropertyDescriptor.EntityPermission.Access.AccessValue != MacroAccess.NoAccess)
                    {
                        return ResetAccess.Unselected;
                    }
                }

                return ResetAccess.NoAccess;
            }
        }

        public override void ResetProperties()
        {
            if (!IsPropertyCollectionInitialized || IsDisposed)
            {
                return;
            }

            // The rows are reset inside an update section. Editing status is refreshed afterwards,
            // marshalled to the UI thread when required.
            using (CreateUpdateSection())
            {
                resetProperties();
            }

            CallHelper.AsyncMarshalToUiIfRequired(UpdateEditingStatus);
        }

        private void resetProperties()
        {
            foreach (PropertyDescriptorWrapper wrapper in Properties)
            {
                System.ComponentModel.PropertyDescriptor property = wrapper.WrappedProperty;
                // Only edited macro rows are restored; unchanged rows and other row types are
                // skipped.
                if (property is not MacroPropertyDescriptor macroPropertyDescriptor || !wrapper.IsModified())
                {
                    continue;
                }

                // When no stored permission exists for the entity, the value stays as edited, but
                // the status below is still set to `Unchanged`.
                EntityPermissions.Lookup(macroPropertyDescriptor.Entity).IfHasValue(permission =>
                {
                    macroPropertyDescriptor.SetValue(null, permission.Access.AccessValue);
                });

                wrapper.EditingStatus = EditingStatus.Unchanged;
            }
        }

        protected override void RemoveProperties()
        {
            // Unsubscribing before the base removes the rows means no further slice can refill the
            // cache afterwards.
            _sliceSubscription.Disposable = null;

            base.RemoveProperties();
        }

        protected override void CreateProperties(SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
        {
            // Raised before any slice arrives. If the observable emits on subscribe, the first
            // slice is applied within this call.
            RaisePropertiesInitialized();

            _sliceSubscription.Disposable = _sliceObservable.Subscribe(slice => applySlice(cache, slice));
        }

        private void applySlice(SourceCache<PropertyDescriptorWrapper, PropertyName> c, IReadOnlyList<MacroPropertyDescriptor> slice)
        {
            HasChildren = slice.Count > 0;

            // The keys are copied first, so the removal loop does not enumerate the cache it is
            // editing.
            List<PropertyName> currentKeys = c.Keys.ToList();

            using (CreateUpdateSection())
            {
                // Removal and insertion share one `Edit`, so subscribers see a single change set
                // replacing the page.
                c.Edit(updater =>
                {
                    foreach (PropertyName oldKey in currentKeys)
                    {
                        updater.RemoveKey(oldKey);
                    }

                    foreach (MacroPropertyDescriptor propertyDescriptor in slice)
                    {
                        AddObjectProperty(updater, propertyDescriptor);
                    }
                });
            }

            CallHelper.AsyncInvoke(UpdateEditingStatus);
        }
    }
}
