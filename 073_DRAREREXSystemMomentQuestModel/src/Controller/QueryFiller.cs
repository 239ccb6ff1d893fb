/*
 * Binds a combobox to the query manager's available queries and tracks which query is selected.
 * The constructor subscribes to the view and the manager, fills the list and takes the manager's
 * stored selected query. After that, selecting an item selects a clone of it, and a remove request
 * deletes the query from the manager and refills the list. SaveQueries makes a query the manager's
 * selection for its camera, names it from the combobox text and saves the manager.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Combobox;
using DRAREREX.Framework.Utility;


namespace DRAREREX.System.MomentQuest.Model.Controller
{
    public class QueryFiller : DRAREREX.System.MomentQuest.Contract.VideoChannel.IQueryFiller, IDisposable
    {
        #region --Fields--

        readonly IQueryManager _queryManager;

        /// <summary>
        /// Replaceable through View; the subscriptions follow whichever view is current.
        /// </summary>
        ICombobox _view;

        IQuery _selectedQuery;

        #endregion

        #region --Events--

        public event EventHandler SelectedQueryChanged;

        #endregion

        #region --Properties--

        public ICombobox View
        {
            get
            {
                return _view;
            }
            set
            {
                if (_view != null)
                {
                    // Unsubscribing also detaches the query manager handler, and
                    // subscrsibeToEvents re-attaches it, so the manager keeps one handler from
                    // this filler.
                    unsubsrcibeFromEvents();
                }

                _view = value;

                subsrcibeToEvents();

                fillView();

                if (SelectedQuery != null)
                {
                    _view.Text = SelectedQuery.Name;
                }
            }
        }

        public IQuery SelectedQuery
        {
            get
            {
                return _selectedQuery;
            }
            set
            {
                // A change is detected with Equals, and any assignment made while the current
                // query is null counts as a change. For example, setting null over null still
                // raises SelectedQueryChanged, while setting an equal query over a non-null one
                // does nothing.
                if (_selectedQuery == null ||
                    !(_selectedQuery.Equals(value)))
                {
                    _selectedQuery = value;

                    // Clearing the selection leaves the combobox text as it was.
                    if (_selectedQuery != null)
                    {
                        _view.Text = SelectedQuery.Name;
                    }

                    onSelectedQueryChanged();
                }
            }
        }
        #endregion

        #region --Constructors and Destructor--

        public QueryFiller(IQueryManager queryManager, ICombobox view)
        {
            _queryManager = queryManager.ArgumentNotNull("queryManager");
            _view = view.ArgumentNotNull("view");

            subsrcibeToEvents();
            fillView();

            SelectedQuery = _queryManager.SelectedQuery.Value;
        }

        public void Dispose()
        {
            unsubsrcibeFromEvents();
        }

        #endregion

        #region --Public Function Members--

        public void SaveQueries(IQuery mqQuery)
        {
            // The field is written directly, so SelectedQueryChanged is not raised and the
            // combobox text is not updated from the query.
            _selectedQuery = mqQuery;
            
            _queryManager.SelectedQuery = new KeyValuePair<ICameraAdapter, IQuery>(_queryManager.Camera, _selectedQuery);
            _selectedQuery.Name = _view.Text;

            // A query with an empty name still becomes the manager's selection and is saved, but
            // it is not added to the manager's queries.
            if (!string.IsNullOrEmpty(_selectedQuery.Name))
            {
                _queryManager.Add(SelectedQuery);
            }

            _queryManager.Save();
        }

        #endregion

        #region --Virtual Function Members--

        private void onSelectedQueryChanged()
        {
            var selectedQueryChanged = SelectedQueryChanged;

            if (selectedQueryChanged != null)
            {
                selectedQueryChanged(this, EventArgs.Empty);
            }
        }
        #endregion

        #region --Private Function Members--

        private void fillView()
        {
            // Each query object is a key and its name is the displayed text; adding the same query
            // twice makes Dictionary.Add throw ArgumentException.
            IDictionary<object, string> queryInfos = new Dictionary<object, string>();
            foreach (IQuery query in _queryManager.AvailableQueries)
            {
                queryInfos.Add(query, query.Name);
            }

            _view.UpdateComboboxItems(queryInfos);
        }

        private void unsubsrcibeFromEvents()
        {
            _view.RemoveRequested -= view_RemoveRequested;
            _view.ItemSelected -= view_ItemSelected;
            _queryManager.QueriesChanged -= queryManager_QueriesChanged;
        }

        private void subsrcibeToEvents()
        {
            _view.RemoveRequested += view_RemoveRequested;
            _view.ItemSelected += view_ItemSelected;
            _queryManager.QueriesChanged += queryManager_QueriesChanged;
        }

        private void queryManager_QueriesChanged(object sender, EventArgs e)
        {
            fillView();
        }

        private void view_ItemSelected(object sender, DataEventArgs<object> e)
        {
            var query = e.Data as IQuery;

            if (query != null)
            {
                // A clone is selected rather than the listed instance, and data that is not an
                // IQuery is ignored.
                SelectedQuery = query.Clone();
            }
        }

        private void view_RemoveRequested(object sender, DataEventArgs<object> e)
        {
            var query = (IQuery)e.Data;

            _queryManager.Remove(_queryManager.Camera, query);

            // The combobox text is cleared only when it shows the removed query's name;
            // SelectedQuery itself is left unchanged.
            if (query.Name == _view.Text)
            {
                _view.Text = string.Empty;
            }

            fillView();
        }
        #endregion
    }
}
