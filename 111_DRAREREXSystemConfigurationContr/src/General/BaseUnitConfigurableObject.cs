/*
 * Adapts a unit business object for the configuration panel, turning its loading, activation,
 * children-loading and removal flags into panel status. The constructor wires business-object
 * events, the updated-object stream and the activation watch, registering each teardown in
 * Cleanup. A SerialDisposable keeps exactly one ChildrenLoadPending subscription, moved to
 * whichever object the updated stream last delivered. Applying changes saves the business object
 * and then runs the base apply step.
 */
namespace DRAREREX.System.Configuration.Controllers
{
   using global::System;
   using global::System.Reactive.Disposables;
   using global::System.Threading.Tasks;
   using DynamicData.Binding;
   using DRAREREX.BusinessLayer.Contracts;
   using DRAREREX.BusinessLayer.Contracts.Configuration;
   using DRAREREX.Framework.Utility;
   using DRAREREX.Framework.Utility.DependencyInjector;
   using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
   using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

   public class BaseUnitConfigurableObject<T> : NamedConfigurableObject<T>
      where T : class, IUnitTypeDescriptor
   {
      private bool _isActivated;

      /// <summary>
      /// Holds at most one subscription; assigning a new Disposable disposes the previous one.
      /// </summary>
      private readonly SerialDisposable _businessObjectSubscription = new();

      public BaseUnitConfigurableObject(T unit, DisplayableObjectType displayableObjectType)
         : base(unit, displayableObjectType)
      {
         // Both the updated-object handler and the SerialDisposable go into Cleanup, so teardown
         // ends the stream and the current ChildrenLoadPending subscription.
         Cleanup.Add(BusinessObjectUpdated.Subscribe(BaseUnitConfigurableObject_BusinessObjectUpdated));
         Cleanup.Add(_businessObjectSubscription);

         // Both handlers only raise OnStatusChanged, so the panel re-reads IsLoading, which
         // mirrors IsAcquiringDynamicProperties.
         BusinessObject.AcquiringDynamicPropertiesStarted += businessObject_AcquiringDynamicPropertiesStarted;
         BusinessObject.AcquiringDynamicPropertiesEnded += businessObject_AcquiringDynamicPropertiesEnded;
         Cleanup.Add(Disposable.Create(() => {
            BusinessObject.AcquiringDynamicPropertiesStarted -= businessObject_AcquiringDynamicPropertiesStarted;
            BusinessObject.AcquiringDynamicPropertiesEnded -= businessObject_AcquiringDynamicPropertiesEnded;
         }));

         // This virtual call runs from the base constructor, so an override executes before a
         // derived class's constructor body has run.
         SubscribeToObjectActivatedService();
      }

      public override bool IsLoading => BusinessObject.IsAcquiringDynamicProperties;

      void businessObject_AcquiringDynamicPropertiesEnded(object sender, EventArgs e)
      {
         OnStatusChanged();
      }

      void businessObject_AcquiringDynamicPropertiesStarted(object sender, EventArgs e)
      {
         OnStatusChanged();
      }

      protected virtual void SubscribeToObjectActivatedService()
      {
         // Resolves the provider through the service locator at construction time and picks the
         // root matching the object's Domain before watching its AccessPoint.
         var boRoot = ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.GetRoot(BusinessObject.Domain);
         Cleanup.Add(boRoot.ObjectActivatedService.Watch(BusinessObject.AccessPoint).Subscribe(UpdateActivatedState));
      }

      private void BaseUnitConfigurableObject_BusinessObjectUpdated(T bo)
      {
         // Prevent updated object to release current disposable object when that updated object is the object that trigger the subscribe for this handler
         _businessObjectSubscription.Disposable = null;
         // Passing false skips the current value, so ChildrenLoadPending is recomputed only when
         // the flag changes after subscribing.
         _businessObjectSubscription.Disposable = bo.WhenValueChanged(o => o.ChildrenLoadPending, false).Subscribe(_ => ChildrenLoadPending = ChildrenLoading());
      }

      public override bool ShouldLoadChildren
      {
         get => base.ShouldLoadChildren;
         set
         {
            // The business object is told first, then the base stores the value and does its own
            // handling.
            BusinessObject.ShouldLoadChildren = value;
            base.ShouldLoadChildren = value;
         }
      }

      public override bool IsSelected
      {
         get => base.IsSelected;
         set
         {
            base.IsSelected = value;
            if (value)
            {
               // Selecting a node retries dynamic-property acquisition only if an earlier attempt
               // failed; deselecting does nothing.
               BusinessObject.ReacquireDynamicPropertiesIfFailed();
            }
         }
      }

      /// <summary>
      /// Ignores repeats, so status is raised only on a real transition; the flag starts false, so
      /// IsStarted is false until the watch reports true.
      /// </summary>
      protected virtual void UpdateActivatedState(bool isActivated)
      {
         if (_isActivated == isActivated)
         {
            return;
         }
         _isActivated = isActivated;
         OnStatusChanged();
      }

      public override bool IsStarted => _isActivated;

      public override string GetUnitUid()
      {
         return BusinessObject.Uid;
      }

      protected override void OnCurrentStateChanged()
      {
         // The business object's IsRemoving tracks the Removing state and is set before the base
         // notification runs.
         BusinessObject.IsRemoving = CurrentState == ConfigurableObjectState.Removing;
         base.OnCurrentStateChanged();
      }

      protected override IBaseObjectDescriptor CreateDescriptor()
      {
         // The business object itself serves as the descriptor.
         return BusinessObject;
      }

      protected override async Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
      {
         // Saving happens before the base apply step, so that step runs against the saved object.
         BusinessObject.Save();
         await base.ProcessApplyChanges(progressTracker);
      }

      protected virtual bool ChildrenLoading()
      {
         return BusinessObject.ChildrenLoadPending;
      }
   }
}
