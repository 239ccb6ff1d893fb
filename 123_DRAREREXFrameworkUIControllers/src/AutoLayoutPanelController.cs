/*
 * Drives a panel that offers to restore saved monitor layouts, using a small state machine
 * advanced by a frame timer and a stopwatch. Layout changes reported by the layout manager, or the
 * panel clearing its previous layouts, move the controller out of the idle LayoutIsSelected state
 * into LayoutChanged. Timer ticks then open the panel after a short delay and close it again after
 * a long one. When the panel asks to open a layout, each saved entry is restored onto the form
 * showing its monitor, and then the panel is closed. Dispose must be called to detach the five
 * handlers attached in the constructor.
 */
namespace DRAREREX.Framework.UI.Controllers
{
    using global::System;
    using global::System.Diagnostics;
    using global::System.Linq;
    using Contracts;
    using Contracts.Controllers;
    using Contracts.GraphicControls.AutoLayoutPanel;
    using Contracts.WinFormsControls;
    using DynamicData;
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.Utility;
    using DRAREREX.System.Video.Contracts.Controllers.Monitor;
    using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

    /// <summary>
    /// Represents a controller for <see cref="IAutoLayoutPanel"/>.
    /// </summary>
    public partial class AutoLayoutPanelController : IAutoLayoutPanelController, IDisposable
    {
        #region Constants

        /// <summary>
        /// Delay in milliseconds between entering LayoutChanged and showing the panel. It is
        /// checked only on timer ticks, so the real delay is rounded up to the next tick.
        /// </summary>
        private const int TIME_INTERVAL_BEFORE_SHOW_PANEL = 100;

        /// <summary>
        /// Time in milliseconds (3 minutes) the panel stays open before timer_Elapsed closes it by
        /// itself.
        /// </summary>
        private const int TIME_INTERVAL_AFTER_OPEN = 180000;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoLayoutPanelController"/> class.
        /// </summary>
        /// <param name="autoLayoutPanel"><see cref="IAutoLayoutPanel"/>.</param>
        public AutoLayoutPanelController(IAutoLayoutPanel autoLayoutPanel)
        {
            _autoLayoutPanel = Guard.ArgumentNotNull(
                autoLayoutPanel,
                nameof(autoLayoutPanel));

            // The panel starts hidden at its configured height; tryOpenPanel reapplies the same
            // size each time it is shown.
            _autoLayoutPanel.Size = new global::System.Drawing.Size(
                _autoLayoutPanel.Width,
                _autoLayoutPanel.PanelHeight);
            _autoLayoutPanel.IsVisible = false;

            // LayoutIsSelected is the idle state: the stopwatch is not running and timer ticks do
            // nothing until a layout change arrives.
            _state = AutoLayoutPanelState.LayoutIsSelected;
            _stopwatch = new Stopwatch();
            _layoutManager = DependencyInjector.ServiceLocator.GetInstance<ILayoutManager>();
            _businessLayerProvider = DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>();
            _systemMonitor = DependencyInjector.ServiceLocator.GetInstance<ISystemMonitorController>();
            _timer = DependencyInjector.ServiceLocator.GetInstance<IFrameTimer>();

            // Subscribing comes last so that every field the handlers use is already set when the
            // first event can arrive.
            subscribeToEvents();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Освобождить занятые ресурсы.
        /// </summary>
        public void Dispose()
        {
            // Must remove exactly the handlers added by subscribeToEvents; otherwise the timer,
            // panel and layout manager keep calling this instance after disposal.
            unsubscribeFromEvents();
        }

        private void subscribeToEvents()
        {
            _timer.Elapsed += timer_Elapsed;
            // The panel's own PreviousLayoutsCleared event is handled by
            // layoutManager_PreviousLayoutsCleared.
            _autoLayoutPanel.PreviousLayoutsCleared += layoutManager_PreviousLayoutsCleared;
            _autoLayoutPanel.RequestToClose += autoLayoutPanel_RequestToClose;
            _autoLayoutPanel.RequestToOpenPreviousLayout += autoLayoutPanel_RequestToOpenLayout;
            _layoutManager.CurrentLayoutChanged += layoutManager_CurrentLayoutChanged;
        }

        private void unsubscribeFromEvents()
        {
            _timer.Elapsed -= timer_Elapsed;
            _autoLayoutPanel.PreviousLayoutsCleared -= layoutManager_PreviousLayoutsCleared;
            _autoLayoutPanel.RequestToClose -= autoLayoutPanel_RequestToClose;
            _autoLayoutPanel.RequestToOpenPreviousLayout -= autoLayoutPanel_RequestToOpenLayout;
            _layoutManager.CurrentLayoutChanged -= layoutManager_CurrentLayoutChanged;
        }

        private void tryOpenPanel()
        {
            // Reapplies PanelHeight before showing, so a panel whose size changed while hidden
            // opens at its configured height.
            _autoLayoutPanel.Size = new global::System.Drawing.Size(
                _autoLayoutPanel.Width,
                _autoLayoutPanel.PanelHeight);
            _autoLayoutPanel.IsVisible = true;
        }

        private void tryClosePanel()
        {
            _autoLayoutPanel.IsVisible = false;
        }

        /// <summary>
        /// Every call resets the stopwatch, so each state measures time from its own entry.
        /// StartOpen and StartClose act immediately and recurse into LayoutOpened or
        /// LayoutIsSelected, so _state never stays in either after the call returns.
        /// LayoutIsSelected has no case and leaves the stopwatch stopped.
        /// </summary>
        private void setState(AutoLayoutPanelState state)
        {
            _state = state;
            _stopwatch.Reset();

            switch (_state)
            {
                case AutoLayoutPanelState.LayoutChanged:
                case AutoLayoutPanelState.LayoutOpened:
                    _stopwatch.Start();
                    return;

                case AutoLayoutPanelState.StartOpen:
                    tryOpenPanel();
                    setState(AutoLayoutPanelState.LayoutOpened);
                    return;

                case AutoLayoutPanelState.StartClose:
                    // Closing an already hidden panel only returns to idle; the saved layout data
                    // and the temporary-layouts flag are kept.
                    if (_autoLayoutPanel.IsVisible)
                    {
                        tryClosePanel();
                        _autoLayoutPanel.PreviousLayoutsData.Clear();

                        _businessLayerProvider.LayoutManager.HasTemporaryLayouts = false;
                    }
                    setState(AutoLayoutPanelState.LayoutIsSelected);
                    break;
            }
        }

        /// <summary>
        /// Polls the stopwatch on each frame-timer tick. Example: after a layout change, ticks at
        /// 40 and 80 ms do nothing. The tick at 120 ms passes 100 and opens the panel, which
        /// restarts the stopwatch. Once it reaches 180000 ms, the panel closes and the state
        /// returns to LayoutIsSelected.
        /// </summary>
        private void timer_Elapsed(object sender, EventArgs e)
        {
            switch (_state)
            {
                case AutoLayoutPanelState.LayoutChanged:
                    if (_stopwatch.ElapsedMilliseconds >= TIME_INTERVAL_BEFORE_SHOW_PANEL)
                    {
                        setState(AutoLayoutPanelState.StartOpen);
                    }
                    break;
                case AutoLayoutPanelState.LayoutOpened:
                    if (_stopwatch.ElapsedMilliseconds >= TIME_INTERVAL_AFTER_OPEN)
                    {
                        setState(AutoLayoutPanelState.StartClose);
                    }
                    break;
            }
        }

        private void autoLayoutPanel_RequestToOpenLayout(object sender, EventArgs e)
        {
            // Entries are keyed by a 1-based monitor number: key 2 is restored onto the form whose
            // screen sits at index 1 of the array from GetScreens. Entries with no matching form
            // are left in the collection.
            if (!_autoLayoutPanel.PreviousLayoutsData.IsNullOrEmpty())
            {
                IAdditionalFormCreator formCreator = DependencyInjector.ServiceLocator.GetInstance<IAdditionalFormCreator>();
                Framework.Utility.SystemMonitor.ScreenEx[] scrs = _systemMonitor.GetScreens();
                var keyList = new global::System.Collections.Generic.List<int>();

                foreach (var previousLayoutData in _autoLayoutPanel.PreviousLayoutsData)
                {
                    var formController = formCreator.FormControllers.FirstOrDefault(
                        c => previousLayoutData.Key - 1 == scrs.IndexOf(c.Screen));
                    if (formController != null)
                    {
                        BusinessLayer.Contracts.LogicalObjects.Monitor curMonitor;

                        var desktopLayoutController = DependencyInjector.ServiceLocator
                            .GetInstance<IDesktopLayoutController>();

                        desktopLayoutController.SelectMonitor(
                            previousLayoutData.Value.Layout,
                            previousLayoutData.Key,
                            out curMonitor);

                        if (previousLayoutData.Value.BookmarkListOpened)
                        {
                            // Reopens the bookmark list when the saved entry records it as open.
                            formController.MonitorController.ShowBookmarkListView(false);
                        }

                        keyList.Add(previousLayoutData.Key);

                        // A negative LayoutPagingActive means no paging state is restored for that
                        // entry.
                        if (previousLayoutData.Value.LayoutPagingActive >= 0)
                        {
                            DependencyInjector.ServiceLocator.GetInstance<IDesktopLayoutController>().SetLayoutPagingState(previousLayoutData.Value.LayoutPagingActive);
                        }
                    }
                }

                // Restored keys are removed only after the loop, so the collection is not changed
                // while it is being enumerated.
                foreach (var key in keyList)
                {
                    _autoLayoutPanel.PreviousLayoutsData.Remove(key);
                }

                // Only when every entry was restored is the temporary-layouts flag cleared and the
                // panel told that its previous layouts are gone.
                if (_autoLayoutPanel.PreviousLayoutsData.IsNullOrEmpty())
                {
                    _businessLayerProvider.LayoutManager.HasTemporaryLayouts = false;
                    _autoLayoutPanel.OnPreviousLayoutsCleared();
                }
            }
            // The panel closes after a request even if some entries could not be restored.
            setState(AutoLayoutPanelState.StartClose);
        }

        private void autoLayoutPanel_RequestToClose(object sender, EventArgs e)
        {
            setState(AutoLayoutPanelState.StartClose);
        }

        /// <summary>
        /// While idle with saved data, sets the panel's info text and starts the delayed open.
        /// Otherwise it closes the panel, unless the layout manager still reports temporary
        /// layouts.
        /// </summary>
        private void layoutManager_PreviousLayoutsCleared(object sender, EventArgs e)
        {
            if (!_autoLayoutPanel.PreviousLayoutsData.IsNullOrEmpty() &&
                _state == AutoLayoutPanelState.LayoutIsSelected)
            {
                _autoLayoutPanel.Info = LocalizableResources.StringResources.AutoLayoutPanel_OpenLayoutRuleExecuted;
                setState(AutoLayoutPanelState.LayoutChanged);
                return;
            }

            if (!_businessLayerProvider.LayoutManager.HasTemporaryLayouts)
            {
                setState(AutoLayoutPanelState.StartClose);
            }
        }

        private void layoutManager_CurrentLayoutChanged(object sender, Framework.Utility.DataEventArgs<Guid?> e)
        {
            // Switching to the search layout discards the saved layouts, so the check below cannot
            // start an open for it.
            if (e.Data == BusinessLayer.Contracts.StandardLayoutId.SEARCH_GUID)
            {
                _autoLayoutPanel.PreviousLayoutsData.Clear();
            }

            if (!_autoLayoutPanel.PreviousLayoutsData.IsNullOrEmpty() &&
                _state == AutoLayoutPanelState.LayoutIsSelected &&
                !_layoutManager.IsSearchLayoutActive)
            {
                _autoLayoutPanel.Info = LocalizableResources.StringResources.AutoLayoutPanel_OpenLayoutRuleExecuted;
                setState(AutoLayoutPanelState.LayoutChanged);
                return;
            }

            // Also reached while the panel is counting down or open; in those states a layout
            // change closes the panel only when no temporary layouts remain.
            if (!_businessLayerProvider.LayoutManager.HasTemporaryLayouts)
            {
                setState(AutoLayoutPanelState.StartClose);
            }
        }
        #endregion
        #region Fields

        private readonly IAutoLayoutPanel _autoLayoutPanel;

        private readonly ILayoutManager _layoutManager;

        private readonly ISystemMonitorController _systemMonitor;

        private readonly IBusinessLayerProvider _businessLayerProvider;

        private readonly Stopwatch _stopwatch;

        /// <summary>
        /// _state and _stopwatch change only through setState after construction, and together they
        /// decide what each timer tick does.
        /// </summary>
        private AutoLayoutPanelState _state;
        private readonly IFrameTimer _timer;
        #endregion
    }
}
