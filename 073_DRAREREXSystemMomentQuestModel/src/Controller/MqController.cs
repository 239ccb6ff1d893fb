/*
 * Keeps a single current criterion controller for the selected query, and keeps the criteria view,
 * the criterion editor and Query.Criterion in step with it. A criteria-view request builds a
 * controller from a chosen type, and setting Query builds one from that query's criterion. Every
 * replacement goes through setCriterionController, which tears down the old controller before
 * installing the new one and raises CurrentCriterionChanged each time. Adding or removing a
 * parameter never edits the current controller in place: the builder creates a fresh controller
 * from the active parameters, and that controller replaces the old one. QueryString turns the
 * current criterion into text using a builder chosen by the query builder provider.
 */
using System;
using System.Linq;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest;
using DRAREREX.System.MomentQuest.Contract;
using DRAREREX.System.MomentQuest.Contract.Criterion.QueryBuilders;
using DRAREREX.System.MomentQuest.Contract.VideoChannel;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.System.MomentQuest.Model.QueryBuilderProviders;


namespace DRAREREX.System.MomentQuest.Model.Controller
{
    public class MqController : DRAREREX.System.MomentQuest.Contract.VideoChannel.IMqController, IDisposable
    {
        #region --Fields--

        readonly ICriterionEditorController _criterionEditorController;
        readonly IMqQueryBuilderProvider _queryBuilderProvider;
        readonly ICriteriaView _criteriaView;

        readonly ICriterionControllerBuilder _criterionControllerBuilder;

        /// <summary>
        /// The current criterion controller, or null when there is none; only
        /// setCriterionController assigns it.
        /// </summary>
        ICriterionController _criterionController;
        /// <summary>
        /// Both branches of setCriterionController write to this query's Criterion, so Query must
        /// be set before any criterion is added, replaced or removed.
        /// </summary>
        private IQuery _selectedQuery;

        #endregion

        #region --Events--

        public event EventHandler ParameterAdded;

        public event EventHandler CurrentCriterionChanged;

        #endregion

        #region --Properties--
        public IQuery Query
        {
            get
            {
                return _selectedQuery;
            }
            set
            {
                // The new query is stored first and its criterion is passed as an argument.
                // Teardown of the old controller then sets this new query's Criterion to null, but
                // the controller built from the argument writes the criterion back when it is
                // installed.
                _selectedQuery = value;
                // Setting a query whose Criterion is null removes the current criterion controller;
                // a null query throws here.
                createCriterionController(_selectedQuery.Criterion, 
                                          _selectedQuery.IsReadOnly);
            }
        }

        public string QueryString
        {
            get
            {
                if (Query == null ||
                    Query.Criterion == null)
                {
                    return null;
                }

                var queryBuilder = _queryBuilderProvider.GetBuilder(Query.Criterion);
                // The provider may have no builder for this criterion, in which case no text is
                // produced.
                if (queryBuilder == null)
                {
                    return null;
                }

                return queryBuilder.GetTextQuery();
            }
        }

        #endregion

        #region --Constructors and Destructor--
        public MqController(ICriterionEditorController criterionEditorController,
                            ICriteriaView criteriaView,
                            ICriterionControllerBuilder criterionControllerBuilder)
        {
            _criterionEditorController = criterionEditorController.ArgumentNotNull("criterionEditorController");
            _criteriaView = criteriaView.ArgumentNotNull("criterionView");
            _criterionControllerBuilder = criterionControllerBuilder.ArgumentNotNull("criterionControllerBuilder");

            // The provider is created here rather than injected, so QueryString always uses
            // BasicQueryBuilderProvider.
            _queryBuilderProvider = new BasicQueryBuilderProvider();

            // Start here is paired with Stop at the end of Dispose.
            _criterionEditorController.Start();

            subscribeToView();
        }

        public void Dispose()
        {
            // The builder can be disposed first because setCriterionController(null) does not use
            // the builder when no new controller is installed.
            _criterionControllerBuilder.Dispose();
            
            setCriterionController(null);

            unsibscribeFromView();

            _criterionEditorController.Stop();
        }
        #endregion

        #region --Private Function Members--

        private void criteriaView_ShowCriterionListRequested(object sender, EventArgs e)
        {
            _criteriaView.ShowCriteriaList(_criterionControllerBuilder.GetCriteria());
        }

        private void criteriaView_AddCriterionRequested(object sender, DataEventArgs<Type> e)
        {
            createCriterionController(e.Data);
        }

        private void createCriterionController(Type type)
        {
            var controller = _criterionControllerBuilder.Build(type);

            setCriterionController(controller);
        }

        private void createCriterionController(ICriterion criterion, bool isReadOnly)
        {
            if (criterion == null)
            {
                setCriterionController(null);
                return;
            }

            var controller = _criterionControllerBuilder.Build(criterion);

            setCriterionController(controller, isReadOnly);
        }

        /// <summary>
        /// isReadOnly only reaches the editor; every path except the Query setter passes the
        /// default false.
        /// </summary>
        private void setCriterionController(ICriterionController controller, bool isReadOnly = false)
        {
            if (_criterionController != null)
            {
                // Teardown mirrors installation in reverse. The query loses its criterion, the
                // view and the editor are cleared, the handlers are detached and the old
                // controller is disposed, so no events from it reach this class afterwards.
                _selectedQuery.Criterion = null;
                _criteriaView.RemoveView();
                _criterionEditorController.SetCriterion(null, false);
                unsubscribeFrom(_criterionController);
                _criterionController.Dispose();
                _criterionController = null;
            }

            if (controller != null)
            {
                _criterionController = controller;
                subscribeTo(controller);
                _criterionEditorController.SetCriterion(controller.Criterion, isReadOnly);
                _selectedQuery.Criterion = controller.Criterion;
                _criteriaView.AddView(controller.View);

                // The flag is set to false when GetParameters returns an empty collection for the
                // active parameters, and to true otherwise.
                updateParameterAvailability(controller);
            }
            
            // Raised on every call, including when both the old controller and the new one are
            // null.
            onCurrentCriterionChanged();            
        }

        private void subscribeTo(ICriterionController controller)
        {
            controller.RemoveRequested += criterionController_RemoveRequested;
            controller.ShowParameterListRequested += criterionController_ShowParameterListRequested;
            controller.AddParameterRequested += criterionController_AddParameterRequested;
            controller.RemoveParameterRequested += criterionController_RemoveParameterRequested;
        }

        private void unsubscribeFrom(ICriterionController controller)
        {
            controller.RemoveRequested -= criterionController_RemoveRequested;
            controller.ShowParameterListRequested -= criterionController_ShowParameterListRequested;
            controller.AddParameterRequested -= criterionController_AddParameterRequested;
            controller.RemoveParameterRequested -= criterionController_RemoveParameterRequested;
        }

        private void updateParameterAvailability(ICriterionController controller)
        {
            controller.IsNewParametersAvailable = _criterionControllerBuilder.GetParameters(controller.ActiveParameters).Any();
        }

        private void criterionController_RemoveRequested(object sender, EventArgs e)
        {
            setCriterionController(null);
        }

        private void criterionController_ShowParameterListRequested(object sender, EventArgs e)
        {
            ICriterionController controller = sender as ICriterionController;
            if (controller == null)
            {
                return;
            }

            // The sender's active parameters are used, and nothing is shown when the builder
            // offers no parameter types.
            var paramsList = _criterionControllerBuilder.GetParameters(controller.ActiveParameters);
            if (paramsList.Count > 0)
            {
                controller.ShowParameterList(paramsList);
            }
        }

        private void criterionController_AddParameterRequested(object sender, DataEventArgs<Type> e)
        {
            // A controller is built from the current active parameters plus the chosen type and
            // replaces the current one; ParameterAdded is raised after CurrentCriterionChanged.
            var newController = _criterionControllerBuilder.Build(_criterionController.ActiveParameters, e.Data);

            setCriterionController(newController);

            onParameterAdded();
        }

        private void criterionController_RemoveParameterRequested(object sender, DataEventArgs<IParameter> e)
        {
            // The parameter is excluded by reference comparison, and the rebuilt controller
            // replaces the current one, which also resets read-only to false for the editor.
            var controller = _criterionControllerBuilder.Build((_criterionController.ActiveParameters).Where(param => param != e.Data), null);

            setCriterionController(controller);
        }

        private void unsibscribeFromView()
        {
            _criteriaView.ShowCriterionListRequested -= criteriaView_ShowCriterionListRequested;
            _criteriaView.AddCriterionRequested -= criteriaView_AddCriterionRequested;
        }

        private void subscribeToView()
        {
            _criteriaView.ShowCriterionListRequested += criteriaView_ShowCriterionListRequested;
            _criteriaView.AddCriterionRequested += criteriaView_AddCriterionRequested;
        }
        #endregion

        #region --Virtual Function Members--

        private void onParameterAdded()
        {
            var parameterAdded = ParameterAdded;

            if (parameterAdded != null)
            {
                parameterAdded(this, EventArgs.Empty);
            }
        }

        private void onCurrentCriterionChanged()
        {
            var currentCriterionChanged = CurrentCriterionChanged;

            if (currentCriterionChanged != null)
            {
                currentCriterionChanged(this, EventArgs.Empty);
            }
        }
        #endregion

    }
}
