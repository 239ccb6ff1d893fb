/*
 * Keeps a back-and-forward history of fragment searches in a linked list, with a node pointer
 * marking the current step. AddNewSearch drops any forward steps, then snapshots the selected
 * query, cameras, zoom choice and the archive range, selection and position. The view's previous
 * and next requests move the pointer and replay the step into the query manager, archive
 * controller, result view and fragments controller, then request a new forced search. After each
 * change the view's buttons and tooltip titles are refreshed from the pointer's place in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;

namespace DRAREREX.System.Video.Controllers.Archive.SearchFragments
{
    /// <summary>
    /// History manager of search_fragments mode.
    /// </summary>
    public class SearchFragmentHistoryManager : IDisposable
    {
        /// <summary>
        /// Adding the step that brings the count to this value removes the oldest step, so the list
        /// keeps at most 29 steps.
        /// </summary>
        private const int HISTORY_DEPTH = 30;

        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<SearchFragmentHistoryManager>();

        private readonly LinkedList<FragmentSearchHistoryBaseStep> _historyList;
        /// <summary>
        /// This is the step shown now, a node of _historyList. It is null only while the history is
        /// empty, because adding sets it and trimming never removes it.
        /// </summary>
        private LinkedListNode<FragmentSearchHistoryBaseStep> _currentSearch;

        private readonly IArchiveController _archiveController;
        private readonly ISearchFragmensControlContainer _view;
        private readonly ArchiveSearchModeSwitcherController _archiveSearchModeSwitcherController;
        private readonly ISearchResultView _searchResultView;
        private readonly SearchFragmentsController _searchFragmentsController;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="archiveController">Archive controller.</param>
        /// <param name="view">History manager view.</param>
        public SearchFragmentHistoryManager(SearchFragmentsController searchFragmentsController, IArchiveController archiveController, ISearchFragmensControlContainer view, ArchiveSearchModeSwitcherController archiveSearchModeSwitcherController, ISearchResultView searchResultView)
        {
            _searchFragmentsController = searchFragmentsController.ArgumentNotNull(nameof(searchFragmentsController));
            _archiveController = archiveController.ArgumentNotNull(nameof(archiveController));
            _view = view.ArgumentNotNull(nameof(view));
            _archiveSearchModeSwitcherController = archiveSearchModeSwitcherController.ArgumentNotNull(nameof(archiveSearchModeSwitcherController));
            _searchResultView = searchResultView.ArgumentNotNull(nameof(searchResultView));

            _historyList = new LinkedList<FragmentSearchHistoryBaseStep>();
            _currentSearch = null;

            _view.PreviousSearchRequest += view_PreviousSearchRequest;
            _view.NextSearchRequest += view_NextSearchRequest;

            // Starts with both buttons off and a tooltip index of 0.
            setButtonsAvailability();
        }

        /// <summary>
        /// Clears history.
        /// </summary>
        public void ClearHistory()
        {
            _currentSearch = null;
            // The pointer is cleared with the list, so setButtonsAvailability sees an empty
            // history with no current step.
            _historyList.ForEach(h => h.Release());
            _historyList.Clear();

            setButtonsAvailability();
        }

        /// <summary>
        /// Updates cameras in history entries after camera reconnect.
        /// </summary>
        /// <param name="camera">Camera to reassign.</param>
        public void ReassignCamera(ICameraAdapter camera)
        {
            // Runs ReplaceWith with the camera on each stored step's Cameras array; the array
            // instances stay the same because Cameras has no setter.
            _historyList.ForEach(historyItem => historyItem.Cameras.ReplaceWith(camera));
        }

        /// <summary>
        /// Adds new search to the history.
        /// </summary>
        /// <param name="cameras">Cameras, that were used in fragment search.</param>
        public void AddNewSearch(ICameraAdapter[] cameras)
        {
            FragmentSearchHistoryBaseStep newConfiguration = getCurrentSearchConfiguration(cameras);

            // With no data source or no selected query, nothing is recorded and the history and
            // buttons stay unchanged.
            if (newConfiguration is null)
            {
                return;
            }

            // Remove all searches that used after current search
            if (!(_currentSearch is null))
            {
                // Drops every step after the current one: with steps A B C and A current, adding D
                // leaves A D. Each dropped step is released first.
                while (!ReferenceEquals(_historyList.Last, _currentSearch))
                {
                    _historyList.Last.Value.Release();
                    _historyList.RemoveLast();
                }
            }

            // Set position related configuration
            newConfiguration.Range = _archiveController.ArchiveRange;
            newConfiguration.Selection = _archiveController.CurrentSelection;
            newConfiguration.Position = _archiveController.CurrentPosition;

            _historyList.AddLast(newConfiguration);

            // For example, with 29 steps the new one makes 30, so the first is released and
            // removed, leaving 29. The new last node is never the one removed.
            if (_historyList.Count >= HISTORY_DEPTH)
            {
                _historyList.First.Value.Release();
                _historyList.RemoveFirst();
            }

            // The new step becomes current, so next is off, and previous is on once there are at
            // least two steps.
            _currentSearch = _historyList.Last;
            setButtonsAvailability();
        }

        public void Dispose()
        {
            _view.PreviousSearchRequest -= view_PreviousSearchRequest;
            _view.NextSearchRequest -= view_NextSearchRequest;
        }

        private FragmentSearchHistoryBaseStep getCurrentSearchConfiguration(ICameraAdapter[] cameras)
        {
            ArchiveDataSource dataSource = _archiveSearchModeSwitcherController.ArchiveDataSource;
            if (!(dataSource is null) && !(dataSource.SelectedQuery.Value is null))
            {
                // Steps made here always offer zoom; the zoom choice is taken from the result
                // view's current checkbox state.
                return new FragmentSearchHistoryBaseStep(dataSource.SelectedQuery, cameras, isObjectZoomAvailable: true, useZoomOnAlertObject: _searchResultView.UseZoomOnObject);
            }

            return null;
        }

        private void setButtonsAvailability()
        {
            // Passes how many steps come before the current one, for example 2 when the third is
            // current. With an empty list the predicate never runs, so a null pointer is not read
            // here.
            _view.UpdateButtonToolTipTitles(_historyList.TakeWhile(v => !ReferenceEquals(v, _currentSearch.Value)).Count());

            bool enablePrevious = false;
            bool enableNext = false;
            // Neither button is enabled with zero or one step.
            if (_historyList.Count > 1)
            {
                if (!ReferenceEquals(_currentSearch, _historyList.First))
                {
                    enablePrevious = true;
                }

                if (!ReferenceEquals(_currentSearch, _historyList.Last))
                {
                    enableNext = true;
                }
            }

            _view.PreviousSearchAvailable(enablePrevious);
            _view.NextSearchAvailable(enableNext);
        }

        private void applyCurrentSearch()
        {
            setButtonsAvailability();
            // Buttons are refreshed even when there is no step to apply.
            if (_currentSearch is null)
            {
                return;
            }

            ArchiveDataSource dataSource = _archiveSearchModeSwitcherController.ArchiveDataSource;
            if (!(dataSource is null) && !(dataSource.QueryManager is null))
            {
                // The stored query pair becomes the selected query only when a query manager
                // exists.
                dataSource.QueryManager.SelectedQuery = _currentSearch.Value.Query;
            }

            // Position, range and selection are pushed in that order, each only when it differs
            // from the archive's current value, so unchanged values trigger no change call.
            if (_archiveController.CurrentPosition != _currentSearch.Value.Position)
            {
                _archiveController.ChangeArchivePosition(_currentSearch.Value.Position);
            }

            if (_archiveController.ArchiveRange != _currentSearch.Value.Range)
            {
                _archiveController.ChangeArchiveRange(_currentSearch.Value.Range);
            }

            if (_archiveController.CurrentSelection != _currentSearch.Value.Selection)
            {
                _archiveController.SelectionManager.SetSelection(_currentSearch.Value.Selection);
            }

            // Steps without zoom support leave the result view's checkbox as it is.
            if (_currentSearch.Value.IsObjectZoomAvailable)
            {
                _searchResultView.InitUseZoomOnObjectCheckbox(_currentSearch.Value.UseZoomOnAlertObject);
            }

            // The selected cameras are replaced wholesale by the step's cameras before the search
            // is requested with force set.
            _searchFragmentsController.SelectedCameras.Clear();
            _searchFragmentsController.SelectedCameras.AddRange(_currentSearch.Value.Cameras);
            _searchFragmentsController.PerformSearchWhenReady(force: true);
        }

        private void view_PreviousSearchRequest(object sender, EventArgs e)
        {
            // A request at the first step is logged as an error and leaves the pointer and view
            // unchanged.
            if (_currentSearch.Previous is null)
            {
                Log.Error("Try go to non-exist previous search.");
                return;
            }

            _currentSearch = _currentSearch.Previous;
            applyCurrentSearch();
        }

        private void view_NextSearchRequest(object sender, EventArgs e)
        {
            // A request at the last step is logged as an error and leaves the pointer and view
            // unchanged.
            if (_currentSearch.Next is null)
            {
                Log.Error("Try go to non-exist next search.");
                return;
            }

            _currentSearch = _currentSearch.Next;
            applyCurrentSearch();
        }
    }
}
