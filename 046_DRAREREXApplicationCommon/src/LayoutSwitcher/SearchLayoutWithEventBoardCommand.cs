/*
 * Chooses, for one system message, the layout whose event board filters accept that message, and
 * raises LayoutFound with that layout and the matching filter. For each layout only the first
 * CameraSystemJournalFilter that accepts the message is considered. Among the matching layouts the
 * higher BoardType value wins; on a tie the layout with fewer cells wins, and then the one whose
 * display name sorts first ignoring case. If no layout matches, LayoutFound carries null for both.
 * Execute runs synchronously, and ExecuteAsync only wraps it in a completed task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.ComponentModel;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using garvito.ngp.BusinessLayer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.BoardEventFilter;

namespace DRAREREX.Application.Common.LayoutSwitcher
{
    public class SearchLayoutWithEventBoardCommand : ICommand
    {
        #region Fields

        /// <summary>
        /// For each layout, the event filters on its boards mapped to the board type of each.
        /// </summary>
        private readonly IDictionary<ILayout, IDictionary<IEventFilter, BoardType>> _layoutFilters;

        private readonly ISystemMessage _systemMessage;

        public event KeyValueDataEventHandler<ILayout, IEventFilter> LayoutFound;

        #endregion Fields

        #region Constructors

        public SearchLayoutWithEventBoardCommand(IDictionary<ILayout, IDictionary<IEventFilter, BoardType>> layoutFilters, ISystemMessage message)
        {
            _layoutFilters = Guard.ArgumentNotNull(layoutFilters, "layoutFilters");
            _systemMessage = Guard.ArgumentNotNull(message, "message");
        }

        #endregion Constructors

        #region Methods

        public Task ExecuteAsync(CancellationToken token = default) { Execute(); return Task.CompletedTask; }

        public void Execute()
        {
            ILayout lastFound = null;
            // Read only once lastFound is set, so this default never decides the first match.
            BoardType maxBoardType = default(BoardType);
            IEventFilter eventFilter = null;
            foreach (var item in _layoutFilters)
            {
                var boardFilter = getValidFilter(item.Value, _systemMessage);
                if (boardFilter != null)
                {
                    if (lastFound != null)
                    {
                        // Example: candidate type with value 3 against a current maximum of 1
                        // gives 2, so the candidate replaces the current choice; a negative result
                        // skips it.
                        int comparison = compateBoardPriority(boardFilter.Second, maxBoardType);
                        if (comparison < 0)
                            continue;
                        if (comparison == 0)
                        {
                            // Example: a candidate with 4 cells against 6 gives -2, so the smaller
                            // layout is taken.
                            int cellsCountComparison = item.Key.Cells.Count - lastFound.Cells.Count;
                            // With equal cell counts the name that sorts earlier is kept; an equal
                            // name keeps the layout reached first in enumeration order.
                            if (cellsCountComparison > 0 || cellsCountComparison == 0 && string.Compare(item.Key.DisplayName, lastFound.DisplayName, true) >= 0)
                                continue;
                        }
                    }
                    lastFound = item.Key;
                    eventFilter = boardFilter.First;
                    maxBoardType = boardFilter.Second;
                }
            }

            onLayoutFound(lastFound, eventFilter);
        }

        /// <summary>
        /// Returns the first entry, in enumeration order, that is a CameraSystemJournalFilter
        /// accepting the message; filters of other types are skipped, and null means no match.
        /// </summary>
        private static Pair<IEventFilter, BoardType> getValidFilter(IEnumerable<KeyValuePair<IEventFilter, BoardType>> boardFilters, ISystemMessage message)
        {
            foreach (var item in boardFilters)
            {
                var filterData = item.Key as CameraSystemJournalFilter;
                if (filterData != null && filterData.IsMessageValid(message))
                {
                    return new Pair<IEventFilter, BoardType>(item.Key, item.Value);
                }
            }

            return null;
        }

        private static int compateBoardPriority(BoardType firstBoard, BoardType secondBoard)
        {
            // The difference of the underlying integers, so only its sign is used: positive means
            // the first board type ranks higher.
            return (int)firstBoard - (int)secondBoard;
        }

        private void onLayoutFound(ILayout layout, IEventFilter filter)
        {
            if (LayoutFound != null)
            {
                ISynchronizeInvoke syncInvoke = ServiceLocator.GetInstance<ISynchronizeInvoke>();
                // When this returns true, onLayoutFound has been handed to it again with the same
                // arguments and this call ends; otherwise the event is raised here.
                if (syncInvoke.SyncMarshalToUIThreadIfRequired<ILayout, IEventFilter>((Action<ILayout, IEventFilter>)onLayoutFound, layout, filter))
                    return;

                LayoutFound(this, new KeyValueDataEventArgs<ILayout, IEventFilter>(layout, filter));
            }
        }

        #endregion Methods
    }
}
