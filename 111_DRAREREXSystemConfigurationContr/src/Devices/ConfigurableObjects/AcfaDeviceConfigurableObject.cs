/*
 * Presents an ACFA device unit as a configuration tree node whose child-creation options, creation
 * menu, membership tracking and edit permission are kept in step with the business layer. Child
 * creation and the creation menu are delegated to an AcfaDeviceBuilder, which is refreshed when
 * the descriptor updates, when the node is selected or expanded, and when ShouldLoadChildren turns
 * true. Edit permission comes from a security check against the device's ACFA component adapter. A
 * watcher feeds that adapter on the main thread, with a one-off asynchronous lookup as fallback. A
 * membership flag records changes involving the parent group; it feeds HasChanges until changes
 * are applied. Every subscription goes into Cleanup, so all of them end when the node is disposed.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DynamicData.Binding;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using JetBrains.Annotations;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    public class AcfaDeviceConfigurableObject : BaseUnitConfigurableObject<IAcfaDeviceUnitTypeDescriptor>, IGroupMembershipChanges
    {
        public AcfaDeviceConfigurableObject(IAcfaDeviceUnitTypeDescriptor acfaDeviceUnit, DisplayableObjectType acfaDeviceObjectType)
            : base(acfaDeviceUnit, acfaDeviceObjectType)
        {
            _acfaDeviceObjectType = acfaDeviceObjectType;
            _acfaDeviceBuilder = new AcfaDeviceBuilder(this, acfaDeviceUnit);
            // The watcher is built lazily, and its creation also registers the subscription that
            // recomputes IsEditAllowed on the main thread for each adapter it emits.
            _acfaAdapter = new Lazy<IObservable<IAcfaComponentAdapter>>(() =>
            {
                var adapter = observeAcfaAdapter();
                Cleanup.Add(adapter.ObserveOnMain().Subscribe(updateEditAllowed));
                return adapter;
            });

            Cleanup.Add(_acfaDeviceBuilder);
            Cleanup.Add(_acfaDeviceBuilder.CreationAvailableChanged.Subscribe(onCreationAvailabilityUpdated));
            // Reading Value here creates the lazy watcher during construction, and the empty
            // Subscribe starts it.
            Cleanup.Add(_acfaAdapter.Value.Subscribe());
            // Registered before any membership subscription exists; SerialDisposable disposes
            // whatever subscription it holds when Cleanup is disposed.
            Cleanup.Add(_membershipSubscription);
            Cleanup.Add(acfaDeviceUnit.Updated.Subscribe(_ =>
            {
                _acfaDeviceBuilder.Update();
            }));

            // Only a transition to selected or expanded triggers the refresh; deselecting or
            // collapsing is filtered out.
            Cleanup.Add(this.WhenAnyPropertyChanged(nameof(IsSelected), nameof(IsExpanded))
                .Where(v => v.IsSelected || v.IsExpanded)
                .Subscribe(property =>
                {
                    // Marks each child so it loads its own children once this node is opened.
                    Children.ForEach(child => child.ShouldLoadChildren = true);
                    _acfaDeviceBuilder.Update();
                }));

            // The true argument asks for the current value at subscription, so a node created with
            // ShouldLoadChildren already true refreshes its builder immediately.
            Cleanup.Add(this.WhenPropertyChanged(v => v.ShouldLoadChildren, true)
                .Where(v => v.Value)
                .Subscribe(property =>
                {
                    _acfaDeviceBuilder.Update();
                }));

            // Each business object update re-subscribes to that object's membership changes,
            // replacing the previous subscription.
            Cleanup.Add(BusinessObjectUpdated.Subscribe(subscribeMembershipChanges));
        }

        public override string ImageKeyPrefix=>
            _acfaDeviceObjectType.ToString() + ImageListSubKey;

      public bool HasMembershipChanges => BusinessObject.GroupMembership.HasMembershipChanges;

      public bool IsEditAllowed
      {
        get
        {
            // The one-off lookup runs only while the watcher has not been created. The getter does
            // not wait for it and returns the value cached so far.
            if (!_acfaAdapter.IsValueCreated)
            {
                updateEditAllowedAsync();
            }

            return _isEditAllowed;
        }
        private set { SetAndRaise(ref _isEditAllowed, value); }
      }

      public override void UpdateChildCreationAvailability()
      {
          _acfaDeviceBuilder.Update();
      }
        
      public override Task<ContextMenuStrip> BuildCreationMenuAsync(CancellationToken token)
      {
          return _acfaDeviceBuilder.BuildCreationMenuAsync(token);
      }

      /// <summary>
      /// Saves this object first, then applies children's changes, and only then clears the
      /// membership flag, so the flag survives if either step throws.
      /// </summary>
      protected override async Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
      {
          BusinessObject.Save();
          await ApplyChangesForChildren(progressTracker);

          _membershipChanged = false;
          UpdateEditingStatus();
      }

      public override void CancelChanges()
      {
          // The membership flag is reset on cancel only for an object still being added. In other
          // states it remains set after base.CancelChanges.
          if (CurrentState == ConfigurableObjectState.Adding)
          {
              _membershipChanged = false;
          }

          base.CancelChanges();
      }

      private void subscribeMembershipChanges(IAcfaDeviceUnitTypeDescriptor bo)
      {
          _membershipSubscription.Disposable = bo
              .GroupMembership
              .MembershipChanged
              .Subscribe(change =>
              {
                  // The flag is only ever OR-ed to true here. For example, if the parent group's
                  // Uid is G1 and a change reports Current as G1, the flag becomes true and stays
                  // so.
                  _membershipChanged |= (change.Item.Current == Parent?.BusinessObject.As<GroupTypeDescriptor>()?.Uid);

                  UpdateEditingStatus();
                  updateEditAllowedAsync();
              });
      }

      protected override EditingStatus  HasChanges()
      {
          // The base status is combined bitwise with a Modified status derived from the membership
          // flag, so a membership change alone marks the node modified.
          return base.HasChanges()
                | EditingStatus.GetModifiedStatus(_membershipChanged);
      }

      private IObservable<IAcfaComponentAdapter> observeAcfaAdapter()
      {
          // Resolves the business layer from the service locator, picks the root for this device's
          // domain and watches the ACFA component for its access point.
          return Framework.Utility.DependencyInjector.ServiceLocator
              .GetInstance<IBusinessLayerProvider>()
              .RootCollection
              .GetRoot(BusinessObject.Domain)
              .DomainComponentCollections
              .WatchAcfaComponent(BusinessObject.AccessPoint);
      }

      /// <summary>
      /// On any failure the error is logged and null is passed to the permission check, so
      /// IsEditAllowed takes whatever the checker returns for a missing adapter.
      /// </summary>
      private async Task updateEditAllowedAsync()
      {
          try
          {
              var root = Framework.Utility.DependencyInjector.ServiceLocator
                  .GetInstance<IBusinessLayerProvider>()
                  .RootCollection
                  .GetRoot(BusinessObject.Domain);

              string accessPoint = BusinessObject.AccessPoint;

              // The await resumes on the captured context, so IsEditAllowed is set on the calling thread.
              var adapter = await root.DomainComponentCollections.GetAcfaComponentAsync(accessPoint);

              updateEditAllowed(adapter);
          }
          catch (Exception e)
          {
              Log.Error(e, "Failed to check ACFA device access permissions");
              updateEditAllowed(null);
          }
      }

      private void updateEditAllowed(IAcfaComponentAdapter adapter)
      {
          // Editing requires the FullAcfa access level on the device's adapter.
          var isAllowed = SecurityPermissionChecker.CheckAcfaAccess(
              adapter,
              Norvivio.Bl.Security.EAcfaAccess.FullAcfa);

          IsEditAllowed = isAllowed;
      }

      private void onCreationAvailabilityUpdated(bool isCreationAvailable)
      {
          // Builder notifications that arrive after disposal are ignored rather than touching a
          // disposed node.
          if (IsDisposed)
          {
              return;
          }

          // Only the TabletDevice child type is switched by the builder's availability signal.
          SetChildCreationAvailability(DisplayableObjectType.TabletDevice, isCreationAvailable);
      }

      private bool _membershipChanged;
      private bool _isEditAllowed;
      private readonly DisplayableObjectType _acfaDeviceObjectType;
      private readonly Lazy<IObservable<IAcfaComponentAdapter>> _acfaAdapter;
      private readonly SerialDisposable _membershipSubscription = new SerialDisposable();
      private readonly AcfaDeviceBuilder _acfaDeviceBuilder;
    }
}
