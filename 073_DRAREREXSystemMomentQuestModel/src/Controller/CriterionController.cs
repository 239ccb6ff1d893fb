/*
 * Wraps one criterion and its view, and owns a list of child parameter controllers; it turns view
 * events and child events into its own requests for an owner to handle. The constructor subscribes
 * to the view first. It then adds each child controller in ascending Parameter.OrderNumber,
 * hooking the child's RemoveRequested and placing the child's view into the criterion view. The
 * criterion is never changed here: remove, add-parameter and show-list requests are only re-raised
 * with this controller as sender, and the list is shown only when the owner calls
 * ShowParameterList. Dispose detaches every handler this class attached and disposes the children
 * it holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest;
using DRAREREX.System.MomentQuest.Contract.VideoChannel.Parameter;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;


namespace DRAREREX.System.MomentQuest.Model.Controller
{
    public class CriterionController : IDisposable, DRAREREX.System.MomentQuest.Contract.VideoChannel.ICriterionController
    {
        #region --Fields--

        /// <summary>
        /// The criterion this controller represents; its parameters are read here but never
        /// modified.
        /// </summary>
        private readonly ICriterion _criterion;
        /// <summary>
        /// Child controllers owned by this instance: filled in the constructor, then disposed and
        /// cleared in Dispose.
        /// </summary>
        private readonly IList<IParameterController> _parameterControllers;

        #endregion

        #region --Events--

        public event EventHandler RemoveRequested;

        public event EventHandler ShowParameterListRequested;

        /// <summary>
        /// Carries the parameter type picked in the view; the owner decides what to build from it.
        /// </summary>
        public event DataEventHandler<Type> AddParameterRequested;

        /// <summary>
        /// Carries the IParameter of the child that asked to be removed, not the child controller
        /// itself.
        /// </summary>
        public event DataEventHandler<IParameter> RemoveParameterRequested;

        #endregion

        #region --Properties--
        
        public ICriterionView View { get; private set; }

        public ICriterion Criterion
        {
            get
            {
                return _criterion;
            }
        }

        public IEnumerable<IParameter> ActiveParameters
        {
            get
            {
                // Lazily filtered: each enumeration re-reads Criterion.Parameters, so disabled
                // parameters are skipped and later changes to Enabled are seen.
                return _criterion.Parameters.Where(param => param.Enabled);
            }
        }

        public bool IsNewParametersAvailable
        {
            get
            {
                // No state is kept here; the flag lives only in the view.
                return View.IsNewParametersAvailable;
            }
            set
            {
                View.IsNewParametersAvailable = value;
            }
        }
        #endregion

        #region --Constructors and Destructor--

        public CriterionController(ICriterion criterion, ICriterionView view, IList<IParameterController> paramControllers)
        {
            // The view must be assigned and subscribed before the children are added, because
            // fillParameterControllers places each child view into View.
            initializeView(view);
            
            _criterion = criterion.ArgumentNotNull("criterion");
            
            _parameterControllers = new List<IParameterController>();
            fillParameterControllers(paramControllers);

        }

        public void Dispose()
        {
            foreach (var paramController in _parameterControllers)
            {
                paramController.RemoveRequested -= parameterController_RemoveRequested;

                // Children are disposed here because this controller took ownership of them in
                // fillParameterControllers.
                paramController.Dispose();
            }
            _parameterControllers.Clear();

            View.RemoveRequested -= view_RemoveRequested;
            View.ShowParameterListRequested -= view_ShowParameterListRequested;
            View.AddParameterRequested -= view_AddParameterRequested;
        }
        #endregion
        
        #region --Public Function Members--

        public void ShowParameterList(IDictionary<Type, string> paramsList)
        {
            View.ShowParameterList(paramsList);
        }
        #endregion

        #region --Private Function Members--

        private void fillParameterControllers(IList<IParameterController> paramControllers)
        {
            // Sorting fixes the order of child views regardless of list order; for example, order
            // numbers 3, 1, 2 produce views added as 1, 2, 3.
            foreach(var paramController in paramControllers.OrderBy(param => param.Parameter.OrderNumber))
            {
                if (paramController == null)
                {
                    continue;
                }

                _parameterControllers.Add(paramController);

                paramController.RemoveRequested += parameterController_RemoveRequested;
                View.AddParameterView(paramController.View);
            }
        }

        private void view_ShowParameterListRequested(object sender, EventArgs e)
        {
            onShowParameterListRequested();
        }

        private void view_AddParameterRequested(object sender, DataEventArgs<Type> e)
        {
            onAddParameterRequested(e.Data);
        }

        private void parameterController_RemoveRequested(object sender, EventArgs e)
        {
           IParameterController controller = sender as IParameterController;
           // Events from senders that are not parameter controllers are ignored.
           if(controller == null)
           {
               return;
           }

           // The child is not removed here; only its parameter is passed on, and the owner is
           // expected to rebuild.
           onRemoveParameterRequested(controller.Parameter);
        }

        private void view_RemoveRequested(object sender, EventArgs e)
        {
            onRemoveRequested();
        }

        private void onRemoveRequested()
        {
            // The delegate is copied to a local before the null check, so a handler removed in
            // between cannot cause a null invocation; the other raise methods use the same
            // pattern.
            var removeRequest = RemoveRequested;

            if (removeRequest != null)
            {
                removeRequest(this, EventArgs.Empty);
            }
        }

        private void onShowParameterListRequested()
        {
            var showCriterionListRequested = ShowParameterListRequested;

            if (showCriterionListRequested != null)
            {
                showCriterionListRequested(this, EventArgs.Empty);
            }
        }

        private void onAddParameterRequested(Type type)
        {
            var addCriterionRequested = AddParameterRequested;

            if (addCriterionRequested != null)
            {
                addCriterionRequested(this, new DataEventArgs<Type>(type));
            }
        }

        private void onRemoveParameterRequested(IParameter parameter)
        {
            var removeRequest = RemoveParameterRequested;

            if (removeRequest != null)
            {
                removeRequest(this, new DataEventArgs<IParameter>(parameter));
            }
        }

        private void initializeView(ICriterionView view)
        {
            View = view.ArgumentNotNull("view");

            View.RemoveRequested += view_RemoveRequested;
            View.ShowParameterListRequested += view_ShowParameterListRequested;
            View.AddParameterRequested += view_AddParameterRequested;
        }
        #endregion
    }
}
