/*
 * Binds one criterion at a time to a primitive view. For each of the criterion's parameters it
 * asks the factory for a primitive controller, hands their graphic primitives to the view, and
 * relays every controller's change and removal events as one PrimitiveChanged event. SetCriterion
 * rebuilds only when a different instance is passed. The old controllers are saved and disposed
 * before new ones are created. Stop runs the same teardown and then disposes the factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Contracts;
using DRAREREX.System.MomentQuest.Contract.Controller;
using DRAREREX.System.MomentQuest.Contract.Factory;
using DRAREREX.System.MomentQuest.Contract.VideoChannel;

namespace DRAREREX.System.MomentQuest.Model.Controller
{
   public class CriterionEditorController : ICriterionEditorController
   {
      private readonly IPrimitiveView _view;
      /// <summary>
      /// Controllers for the current criterion, in parameter order. Parameters for which the
      /// factory returns null have no entry, so this list can be shorter than the criterion's
      /// parameter list.
      /// </summary>
      private readonly IList<IPrimitiveController> _primitiveControllers;
      private readonly IPrimitiveControllerFactory _primitiveControllerFactory;

      /// <summary>
      /// Read through to the factory on each access rather than stored here.
      /// </summary>
      public IParameterCorrector ParameterCorrector { get { return _primitiveControllerFactory.Corrector; } }

      public CriterionEditorController(IPrimitiveView view, IPrimitiveControllerFactory primitiveFactory)
      {
         _view = view.ArgumentNotNull("view");
         _view.ClippingState = true;
         _primitiveControllers = new List<IPrimitiveController>();
         _primitiveControllerFactory = primitiveFactory.ArgumentNotNull("primitiveFactory");
      }
      
      public ICriterion Criterion { get; private set; }

      public event EventHandler SelectedQueryCriterionChanged;
      public event EventHandler PrimitiveChanged;
      
      public void Start()
      {
      }

      public void Stop()
      {
         disposeControllers();
         _primitiveControllerFactory.Dispose();
      }

      public void SetCriterion(ICriterion criterion, bool isReadOnly = false)
      {
         // Reference comparison: passing the instance already set does nothing, even if its
         // parameters were edited, and raises no event. Passing null when a criterion is set
         // clears the view and still raises the event.
         if (!ReferenceEquals(Criterion, criterion))
         {
            // Controllers are rebuilt before Criterion is assigned and before the event fires, so
            // handlers already see the new primitives in the view.
            processCriterion(criterion, isReadOnly);
            Criterion = criterion;
            onSelectedQueryCriterionChanged();
         }
      }

      private void disposeControllers()
      {
         foreach (var controller in _primitiveControllers)
         {
            // Save runs before Dispose so edits still held in each graphic primitive reach its
            // parameter before the controller goes away.
            controller.Save();
            controller.Dispose();
         }
         _primitiveControllers.Clear();
         _view.Clear();
      }

      private void processCriterion(ICriterion criterion, bool isReadOnly)
      {
         disposeControllers();
         if (criterion != null)
         {
            foreach (var primitive in criterion.Parameters)
            {
               var controller = _primitiveControllerFactory.Create(primitive);
               // A null result means the parameter has no graphic editor; it is skipped rather
               // than added.
               if (controller != null)
               {
                  controller.GraphicPrimitive.IsReadOnly = isReadOnly;
                  _primitiveControllers.Add(controller);
                  controller.PrimitiveChanged += onPrimitiveChanged;
                  // Removal is reported through the same handler as a change, so listeners of
                  // PrimitiveChanged cannot tell the two apart.
                  controller.PrimitiveRemoved += onPrimitiveChanged;
               }             
            }
            // Reached only for a non-null criterion; with null, the view stays empty from the
            // Clear in disposeControllers.
            _view.SetPrimitives(_primitiveControllers.Select(controller => controller.GraphicPrimitive));
         }
      }

      private void onSelectedQueryCriterionChanged()
      {
         SelectedQueryCriterionChanged.Call(this);
      }

      private void onPrimitiveChanged(object sender, EventArgs e)
      {
         PrimitiveChanged.Call(this);
      }
   }
}
