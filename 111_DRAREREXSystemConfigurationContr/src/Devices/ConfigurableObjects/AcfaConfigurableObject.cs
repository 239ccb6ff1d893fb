/*
 * Presents an ACFA unit in the configuration tree, keeping two extra pieces of state beyond the
 * base class: whether the unit's group membership changed, and whether the current user may edit
 * it. The constructor registers every subscription with Cleanup. Unit updates, selection or
 * expansion, and ShouldLoadChildren each call the device builder's Update, and the builder's
 * availability events set the AcfaRebuildPipeline child type. Edit permission comes from the
 * adapter observable or from a one-off async lookup. The membership flag is added to HasChanges
 * and cleared after a successful apply.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Forms;
using DynamicData.Binding;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    public class AcfaConfigurableObject : BaseUnitConfigurableObject<IAcfaUnitTypeDescriptor>, IGroupMembershipChanges
    {
        #region fields

        /// <summary>
        /// Set when a membership change moves the unit into the parent group's Uid; it is only ever
        /// ORed to true, and stays true until ProcessApplyChanges finishes or CancelChanges runs in
        /// the ChangesApplied state.
        /// </summary>
        private bool _membershipChanged;

        private bool _isEditAllowed;

        /// <summary>
        /// The factory also subscribes updateEditAllowed on the main thread, so the first read of
        /// Value starts permission tracking as a side effect.
        /// </summary>
        private readonly Lazy<IObservable<IAcfaComponentAdapter>> _acfaAdapter;

        /// <summary>
        /// Assigning a new Disposable disposes the previous one, so only the latest business
        /// object's MembershipChanged events are observed.
        /// </summary>
        private readonly SerialDisposable _membershipSubscription = new SerialDisposable();

        private readonly AcfaDeviceBuilder _acfaDeviceBuilder;

        #endregion

        #region constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public AcfaConfigurableObject(IAcfaUnitTypeDescriptor acfaUnit)
            : base(acfaUnit, DisplayableObjectType.AcfaImmediateCreationPipeline)
        {
            _acfaDeviceBuilder = new AcfaDeviceBuilder(this, acfaUnit);
            _acfaAdapter = new Lazy<IObservable<IAcfaComponentAdapter>>(() =>
            {
                var observableAdapter = observeAcfaAdapter();
                Cleanup.Add(observableAdapter.ObserveOnMain().Subscribe(updateEditAllowed));
                return observableAdapter;
            });
            Cleanup.Add(_acfaDeviceBuilder);
            Cleanup.Add(_acfaDeviceBuilder.CreationAvailableChanged.Subscribe(onCreationAvailabilityUpdated));
            // Reading Value here runs the lazy factory during construction, and the empty
            // Subscribe keeps the adapter watch alive until Cleanup is disposed.
            Cleanup.Add(_acfaAdapter.Value.Subscribe());
            Cleanup.Add(_membershipSubscription);
            Cleanup.Add(acfaUnit.Updated.Subscribe(_ =>
            {
                _acfaDeviceBuilder.Update();
            }));

            // Selecting or expanding this node marks every child as needing to load its own
            // children, then refreshes creation availability.
            Cleanup.Add(this.WhenAnyPropertyChanged("IsSelected", "IsExpanded")
                                .Where((v => v.IsSelected || v.IsExpanded))
                                .Subscribe((property =>
                                {
                                    Children.ForEach(child => child.ShouldLoadChildren = true);
                                    _acfaDeviceBuilder.Update();
                                })));

            // Passing true emits the current value on subscription, so a node created with
            // ShouldLoadChildren already set updates the builder at once.
            Cleanup.Add(this.WhenPropertyChanged(v => v.ShouldLoadChildren, true)
                .Where(v => v.Value)
                .Subscribe((property =>
                {
                    _acfaDeviceBuilder.Update();
                })));

            // Each business object update replaces the membership subscription through the
            // SerialDisposable rather than adding another one.
            Cleanup.Add(this.BusinessObjectUpdated.Subscribe(subscribeMembershipChanges));
        }

        #endregion constructors

        #region IGroupMembershipChanges

        /// <summary>
        /// Return true if changes applied to group membership
        /// </summary>
        public bool HasMembershipChanges => BusinessObject.GroupMembership.HasMembershipChanges;

        #endregion

        #region public
        public override void CancelChanges()
        {
            // The membership flag is reset only when the object is in the ChangesApplied state; in
            // other states it survives the cancel.
            if (CurrentState == ConfigurableObjectState.ChangesApplied)
            {
                _membershipChanged = false;
            }
            base.CancelChanges();
        }

        public override string ImageKeyPrefix =>
            DisplayableObjectType.AcfaImmediateCreationPipeline.ToString()
            + ImageListSubKey;

        public bool IsEditAllowed
        {
            get
            {
                if (!_acfaAdapter.IsValueCreated)
                {
                    updateEditAllowedAsync();
                }

                return _isEditAllowed;
            }

            private set
            {
                SetAndRaise(ref _isEditAllowed, value);
            }
        }

        public override void UpdateChildCreationAvailability()
        {
            _acfaDeviceBuilder.Update();
        }

        public override global::System.Threading.Tasks.Task<ContextMenuStrip> BuildCreationMenuAsync(global::System.Threading.CancellationToken token)
        {
            return _acfaDeviceBuilder.BuildCreationMenuAsync(token);
        }

        #endregion public

        #region protected

        private IObservable<IAcfaComponentAdapter> observeAcfaAdapter()
        {
            return ServiceLocator.GetInstance<IBusinessLayerProvider>()
                                   .RootCollection.GetRoot(BusinessObject.Domain)
                                    .DomainComponentCollections.WatchAcfaComponent(BusinessObject.AccessPoint);
        }

        protected override EditingStatus HasChanges()
        {
            // EditingStatus values are ORed, so a membership change alone marks the object
            // modified even when the base class reports no changes.
            return base.HasChanges() | EditingStatus.GetModifiedStatus(_membershipChanged);
        }

        /// <summary>
        /// Apply changes (async version)
        /// </summary>
        protected override async global::System.Threading.Tasks.Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
        {
            // Saves this unit before its children, then clears the membership flag and recomputes
            // the status so the node no longer shows as modified.
            BusinessObject.Save();
            await ApplyChangesForChildren(progressTracker);
            _membershipChanged = false;
            UpdateEditingStatus();
        }


        #endregion protected

        #region private

        private void subscribeMembershipChanges(IAcfaUnitTypeDescriptor bo)
        {
            _membershipSubscription.Disposable = bo.GroupMembership.MembershipChanged.Subscribe(change =>
            {
                // Compound OR makes the flag sticky: a later change to some other group leaves it
                // true.
                _membershipChanged |= (change.Item.Current == Parent?.BusinessObject.As<GroupTypeDescriptor>()?.Uid);
                UpdateEditingStatus();
                updateEditAllowedAsync();
            });
        }

        private void updateEditAllowed(IAcfaComponentAdapter adapter)
        {
            IsEditAllowed = SecurityPermissionChecker.CheckAcfaAccess(adapter, Norvivio.Bl.Security.EAcfaAccess.Edit);
        }

        /// <summary>
        /// Used when membership changes; any failure during the lookup is logged and denies editing
        /// rather than leaving the previous permission.
        /// </summary>
        private async global::System.Threading.Tasks.Task updateEditAllowedAsync()
        {
            try
            {
                var root = ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.GetRoot(BusinessObject.Domain);
                var displayName = BusinessObject.AccessPoint;
                var adapter = await root.DomainComponentCollections.GetAcfaComponentAsync(displayName);
                updateEditAllowed(adapter);
            }
            catch (Exception e)
            {
                Log.Error(e, "Failed to check ACFA access permissions");
                IsEditAllowed = false;
            }
        }

        private void onCreationAvailabilityUpdated(bool isCreationAvailable)
        {
            // Builder notifications can arrive after disposal; ignoring them avoids touching a
            // disposed node.
            if (IsDisposed)
            {
                return;
            }

            SetChildCreationAvailability(DisplayableObjectType.AcfaRebuildPipeline, isCreationAvailable);
        }

        #endregion private
    }
}
