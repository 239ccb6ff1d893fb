/*
 * Keeps, for each board type, a case-insensitive map of named board-parameter templates and keeps
 * layout cells pointing at them. The constructor seeds the maps from the named board params of
 * every cell in every layout, then subscribes to main-root changes; Dispose unsubscribes.
 * UpdateBoardParams reuses a stored template when the name is known, otherwise stores the given
 * one, and assigns the result to matching cells. UpdateBoardTemplate overwrites a stored template,
 * and RemoveTemplate drops one and blanks matching cell names; each raises its event.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController
{
    public class BoardTemplateController : IBoardTemplateController, IDisposable
    {
        private readonly ILayoutManager _layoutManager;
        private readonly IRootCollection _rootCollection;

        /// <summary>
        /// Inner maps are created with an InvariantCultureIgnoreCase comparer, so "Main" and "main"
        /// share one slot within a board type.
        /// </summary>
        private readonly ConcurrentDictionary<BoardType, IDictionary<string, IBoardParams>> _boardTypeTemplates = 
            new ConcurrentDictionary<BoardType, IDictionary<string, IBoardParams>>();

        public BoardTemplateController()
        {
            _layoutManager = ServiceLocator.GetInstance<ILayoutManager>();
            _rootCollection = ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection;
            _rootCollection.MainRootChanged += rootCollection_MainRootChanged;

            foreach (ILayout layout in _layoutManager.SelectLayouts())
            {
                foreach (ICell cell in layout.Cells)
                {
                    if (cell.BoardSettings?.BoardParams != null)
                    {
                        // If two cells share a type and name, the later cell's params overwrite
                        // the earlier ones, and each stored cell raises TemplateParamsUpdated.
                        UpdateBoardTemplate(cell.BoardSettings.BoardParams.BoardType, cell.BoardSettings.BoardParams);
                    }
                }
            }
        }

        public void Dispose()
        {
            _rootCollection.MainRootChanged -= rootCollection_MainRootChanged;
        }

        /// <summary>
        /// Runs after the main root changes. For each named cell whose type and name are already
        /// stored, the stored template is replaced by the cell's object when the two are different
        /// instances, and TemplateParamsUpdated is raised. Names not yet stored are not added here.
        /// </summary>
        private void updateBoardTemplates()
        {
            foreach (ILayout layout in _layoutManager.SelectLayouts())
            {
                foreach (ICell cell in layout.Cells)
                {
                    if (cell.BoardSettings?.BoardParams != null && !string.IsNullOrEmpty(cell.BoardSettings.BoardParams.Name))
                    {
                        if (_boardTypeTemplates.TryGetValue(cell.BoardSettings.BoardParams.BoardType, out var exitsTemplates))
                        {
                            if (exitsTemplates.TryGetValue(cell.BoardSettings.BoardParams.Name, out var exitsBoard))
                            {
                                if (!ReferenceEquals(exitsBoard, cell.BoardSettings.BoardParams))
                                {
                                    // The key is the stored entry's own name, which may differ in
                                    // case from the cell's name.
                                    exitsTemplates[exitsBoard.Name] = cell.BoardSettings.BoardParams;
                                    onTemplateParamsUpdated(cell.BoardSettings.BoardParams);
                                }
                            }
                        }
                    }
                }
            }
        }

        public void RemoveTemplate(BoardType boardType, string templateName)
        {
            if (_boardTypeTemplates.TryGetValue(boardType, out var boardTemplates))
            {
                // Removing a missing name does nothing, but cells are still scanned and
                // TemplateRemoved still fires, as long as the board type has a map.
                boardTemplates.Remove(templateName);

                foreach (ILayout layout in _layoutManager.SelectLayouts())
                {
                    foreach (ICell cell in layout.Cells)
                    {
                        if (cell.BoardSettings?.BoardParams != null &&
                            cell.BoardSettings.BoardParams.BoardType == boardType &&
                            string.Equals(cell.BoardSettings.BoardParams.Name, templateName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Blanking the name detaches the cell from the template.
                            // UpdateBoardParams then returns such params unchanged.
                            cell.BoardSettings.BoardParams.Name = string.Empty;
                        }
                    }
                }

                onTemplateRemoved(boardType, templateName);
            }
        }

        public IEnumerable<string> GetAvailableBoardTemplates(BoardType boardType)
        {
            if (_boardTypeTemplates.TryGetValue(boardType, out var boardTemplates))
            {
                // Returns the dictionary's live key view, so later additions and removals show
                // through it.
                return boardTemplates.Keys;
            }

            return Array.Empty<string>();
        }

        public IBoardParams UpdateBoardParams(BoardType boardType, IBoardParams boardParams)
        {
            // Null or unnamed params are handed back as they are and are never stored.
            if (boardParams == null || string.IsNullOrEmpty(boardParams.Name))
            {
                return boardParams;
            }

            if (!_boardTypeTemplates.TryGetValue(boardType, out var boardTemplates))
            {
                boardTemplates = new Dictionary<string, IBoardParams>(StringComparer.InvariantCultureIgnoreCase);
                _boardTypeTemplates[boardType] = boardTemplates;
            }

            // An existing template takes precedence. With "Main" stored, passing params named
            // "main" returns the stored "Main" object, and the caller's instance is dropped.
            if (!boardTemplates.TryGetValue(boardParams.Name, out var template))
            {
                template = boardParams;
                boardTemplates[boardParams.Name] = template;
            }

            updateBoardParamsInAllLayout(boardType, template);

            return template;
        }

        private void updateBoardParamsInAllLayout(BoardType boardType, IBoardParams boardParams)
        {
            foreach (ILayout layout in _layoutManager.SelectLayouts())
            {
                foreach (ICell cell in layout.Cells)
                {
                    // The name test is an ordinal == comparison, so only cells whose name matches
                    // the template's name exactly, case included, are pointed at it.
                    if (cell.BoardSettings?.BoardParams != null &&
                        cell.BoardSettings.BoardParams.BoardType == boardType &&
                        cell.BoardSettings.BoardParams.Name == boardParams.Name)
                    {
                        // Afterwards the matching cells share one params instance, so a change
                        // made through one cell shows in all of them.
                        cell.BoardSettings.BoardParams = boardParams;
                    }
                }
            }
        }

        public void UpdateBoardTemplate(BoardType boardType, IBoardParams boardParams)
        {
            if (boardParams == null || string.IsNullOrEmpty(boardParams.Name))
                return;

            if (!_boardTypeTemplates.TryGetValue(boardType, out var boardTemplates))
            {
                boardTemplates = new Dictionary<string, IBoardParams>(StringComparer.InvariantCultureIgnoreCase);
                _boardTypeTemplates[boardType] = boardTemplates;
            }

            // Overwrites unconditionally and leaves cells untouched. Use UpdateBoardParams to
            // reassign cells.
            boardTemplates[boardParams.Name] = boardParams;

            onTemplateParamsUpdated(boardParams);
        }

        public event DataEventHandler<IBoardParams> TemplateParamsUpdated;
        /// <summary>
        /// Payload is the board type and the name that was passed to RemoveTemplate.
        /// </summary>
        public event DataEventHandler<Pair<BoardType, string>> TemplateRemoved;

        private void onTemplateParamsUpdated(IBoardParams boardParams)
        {
            TemplateParamsUpdated.Call(this, boardParams);
        }

        private void onTemplateRemoved(BoardType boardType, string templateName)
        {
            TemplateRemoved.Call(this, new Pair<BoardType, string>(boardType, templateName));
        }

        private void rootCollection_MainRootChanged(object sender, EventArgs e)
        {
            // Picks up the params objects that cells hold after the root switch.
            updateBoardTemplates();
        }
    }
}
