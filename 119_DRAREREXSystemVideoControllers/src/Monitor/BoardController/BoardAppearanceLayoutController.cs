/*
 * Opens the layout linked to a board when that board asks for it. Start builds one board
 * controller for each layout cell whose board parameters set OpenLayoutFlag, keyed to the layout
 * that contains that cell. It then subscribes to each controller's RequestOpenLayout, while Stop
 * disposes the controllers and clears the map. A request makes the board's layout current, after
 * the layout shown before it and the monitor's paging flag are stored on the auto layout panel.
 * Start and Stop are guarded by _isStarted, so a repeated call does nothing.
 */
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using BoardParams = DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.AutoLayoutPanel;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controllers.Monitor.BoardController;
using System.Linq;
using System.Collections.Generic;
using System;
using DRAREREX.System.Video.Controllers.Monitor.BoardController.StatusBoard;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController
{
    public class BoardAppearanceLayoutController
    {
        private readonly IMonitorController _mainFormMonitorController;
        private readonly ILayoutManager _layoutManager;
        private readonly IAutoLayoutPanel _autoLayoutPanel;
        private bool _isStarted;

        /// <summary>
        /// Null until the first Start. Each board controller maps to the layout whose cell defined
        /// it, and several controllers may map to the same layout.
        /// </summary>
        private IDictionary<IBoardController, ILayout> _boardControllers;
        private readonly IDictionary<string, IDesktopLayout> _desktopLayouts = new Dictionary<string, IDesktopLayout>();

        public BoardAppearanceLayoutController(IAutoLayoutPanel autoLayoutPanel, IMonitorController monitorController)
        {
            _autoLayoutPanel = Guard.ArgumentNotNull(autoLayoutPanel, "toolbar");
            _layoutManager = DependencyInjector.ServiceLocator.GetInstance<ILayoutManager>();
            _mainFormMonitorController = Guard.ArgumentNotNull(monitorController, "monitorController");
        }

        #region Event handlers
        private void loadBoardControllers()
        {
            // A new map is built on every Start, so the boards reflect the layouts as they are at
            // that moment.
            _boardControllers = new Dictionary<IBoardController, ILayout>();

            foreach (ILayout layout in _layoutManager.SelectLayouts())
            {
                // Only cells that have board settings and OpenLayoutFlag set get a controller;
                // board types not listed in the switch are skipped.
                foreach (ICell cell in layout.Cells.Where(o => (o.BoardSettings != null) && (o.BoardSettings.BoardParams.OpenLayoutFlag)))
                {
                    switch (cell.BoardSettings.BoardParams.BoardType)
                    {
                        case BoardParams.BoardType.Event:
                            {
                                // Controllers receive only their board parameters; every other
                                // constructor argument is null here.
                                _boardControllers.Add(new EventBoardController(
                                    cell.BoardSettings.BoardParams, null, null, null, null, null), layout);
                                break;
                            }
                        case BoardParams.BoardType.Counter:
                            {
                                _boardControllers.Add(new CounterBoardController(
                                    cell.BoardSettings.BoardParams, null, null, null, null), layout);
                                break;
                            }
                        case BoardParams.BoardType.Message:
                            {
                                _boardControllers.Add(new MessageBoardController(
                                    cell.BoardSettings.BoardParams, null, null, null, null), layout);
                                break;
                            }
                        case BoardParams.BoardType.Status:
                            {
                                // Status boards take the status-specific parameter interface,
                                // obtained with an as cast.
                                _boardControllers.Add(new StatusBoardController(
                                        (cell.BoardSettings.BoardParams) as BoardParams.IStatusBoardParams,
                                    null, null, null, null, null), layout);
                                break;
                            }
                    }
                }
            }
        }

        private void boardControllerRequestOpenLayout(object o, EventArgs e)
        {
            // Requests are ignored while the monitor is in editing mode.
            if (_mainFormMonitorController.IsEditingMode)
                return;

            // There is no switch when the board's layout is already the stored previous layout or
            // the current one, and the stored previous layout and paging flag then stay unchanged.
            if ((_autoLayoutPanel.PreviousLayout != null)
                && (_autoLayoutPanel.PreviousLayout.LayoutGuid == _boardControllers[(o as IBoardController)].LayoutGuid))
                return;

            if ((_layoutManager.CurrentLayout != null)
                && (_layoutManager.CurrentLayout.LayoutGuid == _boardControllers[(o as IBoardController)].LayoutGuid))
                return;

            // The previous layout is read from the business layer provider's layout manager and
            // stored before the current layout is replaced below.
            _autoLayoutPanel.PreviousLayout = _mainFormMonitorController.BusinessLayerProvider.LayoutManager.CurrentLayout;

            // сохранить признак пейджинации перед открытием борда
            _autoLayoutPanel.PreviousLayoutPagingActive = DependencyInjector.ServiceLocator.GetInstance<IDesktopLayoutController>().LayoutPagingEnabledForActiveMonitor;
            // The sender is cast to IBoardController and used as the map key to find the layout to
            // open.
            _layoutManager.CurrentLayout = _boardControllers[(o as IBoardController)];
        }
        #endregion

        #region Methods
        public void Start()
        {
            if (_isStarted)
                return;

            loadBoardControllers();
            // Subscribing after the whole map is built means any request finds its controller's
            // layout.
            _boardControllers.ForEach(o =>
            {
                o.Key.RequestOpenLayout += boardControllerRequestOpenLayout;
            });

            _isStarted = true;
        }

        public void Stop()
        {
            if (!_isStarted)
                return;

            // Each controller is disposed, and a later Start creates new ones.
            _boardControllers.ForEach(o => o.Key.Dispose());
            _boardControllers.Clear();

            _isStarted = false;
        }
        #endregion Methods
    }
}
