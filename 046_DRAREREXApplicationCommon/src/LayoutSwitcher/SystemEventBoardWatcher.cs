/*
 * Switches the monitor to a layout that can show a newly arrived system event, when the current
 * layout cannot. When the available camera adapter collection changes, it creates a
 * BaseEventsProcessor, subscribes to its system events and to layout configuration changes, and
 * scans the layouts if any exist. The scan command's result replaces the layout-to-filters map.
 * Each new system message then runs a search command over that map, and its result goes to
 * checkFoundLayout. That method requests a switch only when the current layout lacks the matching
 * filter and the found layout has it. A layout configuration change empties the map and starts a
 * new scan, and all commands run through the base class's ExecuteCommand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.BoardEventFilter;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.Application.Common.LayoutSwitcher
{
    public class SystemEventBoardWatcher : BaseLayoutByBoardSwitcherWatcher
    {
        #region Fields

        /// <summary>
        /// Empty until a scan reports, and emptied again on every layout configuration change;
        /// searches are skipped while it is empty.
        /// </summary>
        private IDictionary<ILayout, IDictionary<IEventFilter, BoardType>> _layoutFilters;

        /// <summary>
        /// Null until the camera adapter collection first changes.
        /// </summary>
        private BaseEventsProcessor _eventProcessor;

        #endregion Fields

        #region Constructors

        public SystemEventBoardWatcher(IBusinessLayerProvider blProvider, AsyncCommandProcessor asyncCommandProcessor) : base(blProvider, asyncCommandProcessor)
        {
            _layoutFilters = new Dictionary<ILayout, IDictionary<IEventFilter, BoardType>>();
            BLProvider.AvailableCameraAdapterCollectionChanged += new EventHandler(blProvider_CameraLoadFinished);
        }

        #endregion Constructors

        #region Methods

        public override void Dispose()
        {
            // Removal with a new delegate instance works because delegates compare equal by target
            // and method.
            BLProvider.AvailableCameraAdapterCollectionChanged -= new EventHandler(blProvider_CameraLoadFinished);
            LayoutManager.LayoutConfigurationChanged -= layoutManager_LayoutConfigurationChanged;
            if (_eventProcessor != null)
            {
                _eventProcessor.NewSystemEvent -= eventProcessor_NewSystemEvent;
                _eventProcessor.Dispose();
            }
            base.Dispose();
        }

        private void eventProcessor_NewSystemEvent(object sender, DataEventArgs<ISystemMessage> e)
        {
            if (_layoutFilters.Count > 0)
                executeSearchLayoutCommand(e.Data);
        }

        // Обновление словаря со слоями и ивент-бордами
        private void executeScanLayoutsCommand()
        {
            // Needs the processor's EventFilterBuilder, so this can only run after
            // blProvider_CameraLoadFinished has created the processor.
            var command = new ScanLayoutsForEventBoardsCommand(GetBufferedLayoutCollection(), _eventProcessor.EventFilterBuilder);
            command.LayoutBoardFiltersGot += scanCommand_LayoutBoardFiltersGot;
            ExecuteCommand(command);
        }

        // Поиск слоёв, в которых могут отобразиться контролы с новыми сообщениями
        private void executeSearchLayoutCommand(ISystemMessage systemMessage)
        {
            // The command keeps a reference to the current map, so a later replacement of the
            // field does not change what it searches.
            var command = new SearchLayoutWithEventBoardCommand(_layoutFilters, systemMessage);
            command.LayoutFound += searchCommand_LayoutFound;
            ExecuteCommand(command);
        }

        private void obtainLayoutBoardFilters(IDictionary<ILayout, IDictionary<IEventFilter, BoardType>> layoutFilters)
        {
            // Replaces the whole map rather than merging into it.
            _layoutFilters = layoutFilters;
        }

        private void checkFoundLayout(ILayout layout, IEventFilter filter)
        {
            // An empty map here means a configuration change reset it after the search started, so
            // the result is ignored.
            if (layout == null || filter == null || _layoutFilters.Count <= 0)
                return;

            // No switch is requested while the current layout already shows a board for this
            // filter.
            if (!isLayoutContainEventFilter(LayoutManager.CurrentLayout, filter))
            {
                // Checked against the current map, which may have been replaced since the search
                // command captured its own.
                if (isLayoutContainEventFilter(layout, filter))
                {
                    OnLayoutSelectNeeded(layout);
                }
            }
        }

        private bool isLayoutContainEventFilter(ILayout layout, IEventFilter eventFilter)
        {
            IDictionary<IEventFilter, BoardType> filters;
            return _layoutFilters.TryGetValue(layout, out filters) && filters.ContainsKey(eventFilter);
        }

        #region Event handlers

        private void scanCommand_LayoutBoardFiltersGot(object sender,
            DataEventArgs<IDictionary<ILayout, IDictionary<IEventFilter, BoardType>>> e)
        {
            var command = sender as ScanLayoutsForEventBoardsCommand;
            // Detaching lets each command report once and stops the watcher from holding on to it.
            if (command != null)
                command.LayoutBoardFiltersGot -= scanCommand_LayoutBoardFiltersGot;

            obtainLayoutBoardFilters(e.Data);
        }

        void searchCommand_LayoutFound(object sender, KeyValueDataEventArgs<ILayout, IEventFilter> e)
        {
            var command = sender as SearchLayoutWithEventBoardCommand;
            if (command != null)
                command.LayoutFound -= searchCommand_LayoutFound;

            checkFoundLayout(e.Key, e.Value);
        }

        void layoutManager_LayoutConfigurationChanged(object sender, EventArgs e)
        {
            // A fresh empty map so that layouts from the old configuration are never matched while
            // the rescan runs.
            _layoutFilters = new Dictionary<ILayout, IDictionary<IEventFilter, BoardType>>();
            executeScanLayoutsCommand();
        }

        void blProvider_CameraLoadFinished(object sender, EventArgs e)
        {
            _eventProcessor = new BaseEventsProcessor();
            _eventProcessor.NewSystemEvent += eventProcessor_NewSystemEvent;
            LayoutManager.LayoutConfigurationChanged += layoutManager_LayoutConfigurationChanged;

            // With no layouts the map stays empty until a layout configuration change triggers a
            // scan.
            if (LayoutManager.SelectLayouts().Any())
                executeScanLayoutsCommand();
        }

        #endregion Event handlers

        #endregion Methods
    }
}
