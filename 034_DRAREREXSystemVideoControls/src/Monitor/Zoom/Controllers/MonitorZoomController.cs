/*
 * Routes zoom and substrate expand/collapse requests for one video monitor to one of two
 * executors. In normal or layout-editing view mode the executor is a ZoomProcessController this
 * class creates; in any other mode it is the current layout. Requests come from the public
 * methods, from the SelectedControlZoomController's button events and from global hot keys. Each
 * accepted request raises ZoomProcessStarted, and a finish from either executor refreshes button
 * availability and raises ZoomProcessFinished. The layout reference is set only when the container
 * reports a layout change, so until then requests are ignored or reported as impossible. A counter
 * of zoom-ins made during immersion decides when a zoom-out leaves immersion.
 */
using System;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts;
using DRAREREX.System.Video.Contracts.Controls.Monitor;

namespace DRAREREX.System.Video.Controls.Monitor.Zoom.Controllers
{
    /// <summary>
    /// Disposable because it subscribes to the view, the channel container, the layout, the child
    /// controller and the global hot-key manager, and Dispose removes each of these subscriptions.
    /// </summary>
    public class MonitorZoomController : IMonitorZoomController, IDisposable
    {
        private readonly IZoomProcessController _zoomProcessController;
        private readonly IVideoMonitorView _videoMonitorView;
        /// <summary>
        /// Zoom-in steps taken while immersion is on without search, counted since the last reset;
        /// a zoom-out at 0 leaves immersion instead of decrementing.
        /// </summary>
        private int _currentChannelViewZoomValue;
        /// <summary>
        /// Stays null until the container raises LayoutChanged, and every routing decision below
        /// checks it first.
        /// </summary>
        private IXKratorLayout _xklLayout;
        private readonly SelectedControlZoomController _selectableControlZoomController;
        /// <summary>
        /// Last cell index accepted by SetSelectedControlIndex, reused when button availability is
        /// recomputed after a zoom finishes.
        /// </summary>
        private int _index;

        /// <summary>
        /// The zoom counter is changed or reset only while this is true.
        /// </summary>
        private bool isImmersionModeWithoutSearchFragment
        {
            get { return _videoMonitorView.IsImmersionOn && !_videoMonitorView.IsSearchingOn; }
        }

        public MonitorZoomController(IVideoMonitorView videoMonitorView)
        {
            Guard.ArgumentNotNull(videoMonitorView, "videoMonitorView");
            
            _videoMonitorView = videoMonitorView;
            // Created before any subscription, so none of the handlers below can see a null
            // executor.
            _zoomProcessController = new ZoomProcessController(_videoMonitorView);
            
            // The child is created before this class subscribes to MonitoringModeChanged, so with
            // an ordinary event the child's mode handler runs first.
            _selectableControlZoomController = new SelectedControlZoomController(videoMonitorView);
            _selectableControlZoomController.ZoomInRequest += zoomController_ZoomInRequest;
            _selectableControlZoomController.ZoomOutRequest += zoomController_ZoomOutRequest;
            _selectableControlZoomController.ExpandOrCollapseRequest += zoomController_ExpandOrCollapseRequest;
            // Gives the child a back reference, so its button clicks can ask
            // IsZoomPossibleForChannel and it can follow ZoomProcessFinished.
            _selectableControlZoomController.SetMonitorZoomController(this);

            _videoMonitorView.MonitoringModeChanged += videoMonitorView_MonitoringModeChanged;
            _videoMonitorView.ChannelContainer.LayoutChanged += channelContainer_LayoutChanged;
            
            _zoomProcessController.ZoomStarted += zoomProcessController_ZoomStarted;
            _zoomProcessController.ZoomFinished += zoomProcessController_ZoomFinished;
            _zoomProcessController.UpdateZoomButtonsRequested += zoomProcessController_UpdateZoomButtonsRequested;
            
            // The hot-key manager is shared by all monitors, so the handler filters commands by
            // active form.
            subscribeToGlobalEvents();
        }

        public event DataEventHandler<ZoomStep> ZoomProcessStarted;
        public event DataEventHandler<ZoomType> ZoomProcessRequested;
        public event DataEventHandler<ZoomStep> ZoomProcessFinished;

        public ISideToolbarManager SideToolbarManager { get; set; }

        public ZoomStep Step
        {
            get { return _zoomProcessController.Step; }
        }

        /// <summary>
        /// Set to true by onZoomProcessStarted and to false by onZoomProcessFinished, each before
        /// its event is raised.
        /// </summary>
        public bool ZoomActive { get; private set; }

        public void Dispose()
        {
            _selectableControlZoomController.ZoomInRequest -= zoomController_ZoomInRequest;
            _selectableControlZoomController.ZoomOutRequest -= zoomController_ZoomOutRequest;
            _selectableControlZoomController.ExpandOrCollapseRequest -= zoomController_ExpandOrCollapseRequest;
            _selectableControlZoomController.Dispose();

            // Detaches the layout's ZoomFinished handler and drops the layout reference.
            setXKLayout(null);
            
            _videoMonitorView.ChannelContainer.LayoutChanged -= channelContainer_LayoutChanged;
            
            _videoMonitorView.MonitoringModeChanged -= videoMonitorView_MonitoringModeChanged;
            
            _zoomProcessController.ZoomStarted -= zoomProcessController_ZoomStarted;
            _zoomProcessController.ZoomFinished -= zoomProcessController_ZoomFinished;
            _zoomProcessController.UpdateZoomButtonsRequested -= zoomProcessController_UpdateZoomButtonsRequested;
            
            unsubscribeFromGlobalEvents();
        }

        /// <summary>
        /// Установка индекса текущего выбранного контрола.
        /// </summary>
        /// <param name="index">Индекс ячейки контейнера, контрол которой будет выбран</param>
        /// <param name="isZoomPermitted">Если равен true, то для выбранного канала разрешается автоматическое увеличение в режиме подложки.</param>
        public void SetSelectedControlIndex(int index, bool isZoomPermitted)
        {
            // Without a layout nothing is recorded, so _index keeps its previous value.
            if (_xklLayout == null) return;

            _index = index;
            // Automatic enlargement is permitted only when this controller, not the layout,
            // executes zoom commands.
            _zoomProcessController.SetSelectedChannelIndex(index, isZoomPermitted && isZoomCommandExecutedByZoomController());
            // A negative index only clears the selection in the layout; substrate indexes, the
            // child's selected control and the buttons stay as they were.
            if (index < 0)
            {
                _xklLayout.SetSelectedIndex(index);
                return;
            }

            IVideoChannel channel = _videoMonitorView.GetChannelByCellIndex(index);

            // For a linked channel the substrate covers its linked row: the code walks down to the
            // bottom-most cell, then left to the first cell, then collects indexes moving right.
            // Example: cells 3 and 4 linked side by side with 4 selected give the list [3, 4].
            if (channel != null && channel.View.Alignment != LinkedAlignment.Single)
            {
                while(channel.View.BottomChannels.Any()) channel = _videoMonitorView.GetChannelByCellIndex(channel.View.BottomChannels.First());
                while(channel.View.LeftChannels.Any()) channel = _videoMonitorView.GetChannelByCellIndex(channel.View.LeftChannels.First());
                // The list starts with the left-most cell itself, and the loop appends each right
                // neighbour in order.
                var indexes = new [] {_videoMonitorView.ChannelContainer.GetIndex(channel.View)}.ToList();
                
                while (channel.View.RightChannels.Any())
                {
                    indexes.Add(channel.View.RightChannels.First());
                    channel = _videoMonitorView.GetChannelByCellIndex(channel.View.RightChannels.First());
                }

                _xklLayout.SetSubstrateIndexes(indexes);
            }
            else
            {
                // A single channel or an empty cell gets no substrate group.
                _xklLayout.SetSubstrateIndexes(null);
            }

            _xklLayout.SetSelectedIndex(index);

            // A new selection starts its own immersion zoom count.
            _currentChannelViewZoomValue = 0;
            _selectableControlZoomController.SetSelectedControl(_videoMonitorView.ChannelContainer.GetControlBy(index));
            // Runs after the child has received its new control, because the availability is
            // applied to that control's buttons.
            setZoomButtonsAvailability();
        }


        /// <summary>
        /// Without a layout the answer is false. In the layout path the channel index is ignored
        /// and only the layout's next step in that direction is checked.
        /// </summary>
        public bool IsZoomPossibleForChannel(ZoomType zoom, int channelIndex)
        {
            if (_xklLayout == null) return false;

            if (isZoomCommandExecutedByZoomController())
            {
                return _zoomProcessController.IsZoomPossibleForChannel(zoom, channelIndex);
            }
            return _xklLayout != null && _xklLayout.IsNextZoomPossible(zoom);
        }

        /// <summary>
        /// Увеличение или уменьшение канала до размера Main 
        /// </summary>
        public void ZoomRequest(ZoomStep step)
        {
            // Jumping to a given step exists only in the process-controller path; in other view
            // modes the request is dropped and no start event is raised.
            if (isZoomCommandExecutedByZoomController())
            {
                _zoomProcessController.ZoomRequest(step);

                onZoomProcessStarted();
            }
        }

        /// <summary>
        /// Уменьшение канала
        /// </summary>
        public void ZoomOutRequest()
        {
            // In the layout path the layout zooms itself and ZoomProcessRequested tells listeners
            // which direction was asked for.
            if (isZoomCommandExecutedByZoomController())
            {
                _zoomProcessController.ZoomOutRequest();
            }
            else if(_xklLayout  != null)
            {
                _xklLayout.Zoom(Framework.UI.Contracts.Zoom.ZoomType.ZoomOut);
                ZoomProcessRequested.Call(this, Framework.UI.Contracts.Zoom.ZoomType.ZoomOut);
            }

            //Выход из режима иммерсии в случае, если камера выбрана и текущий зум = Main
            if (isImmersionModeWithoutSearchFragment)
            {
                // Example: two zoom-ins during immersion leave the counter at 2; the next two
                // zoom-outs bring it back to 0, and the third leaves immersion mode.
                if(_currentChannelViewZoomValue == 0)
                { _videoMonitorView.ReturnFromImmersionMode(true); }
                else
                { _currentChannelViewZoomValue--; }
            }
            // Raised even when neither executor handled the request, so ZoomActive becomes true
            // whenever this method runs.
            onZoomProcessStarted();
        }

        /// <summary>
        /// Раскрытие и втягивание подложки
        /// </summary>
        private void expandOrCollapse()
        {
            // Expanding or collapsing the substrate restarts the immersion zoom count, even in
            // modes where the request itself is ignored.
            if (isImmersionModeWithoutSearchFragment)
            {
                _currentChannelViewZoomValue = 0;
            }

            if (isZoomCommandExecutedByZoomController())
            {
                _zoomProcessController.ProcessExpandOrCollapseRequest();

                onZoomProcessStarted();
            }
        }

        private void zoomProcessController_ZoomStarted(object sender, EventArgs e)
        {
            onZoomProcessStarted();
        }

        private void zoomProcessController_ZoomFinished(object sender, EventArgs e)
        {
            // Buttons are refreshed before ZoomProcessFinished, so listeners reacting to that
            // event see the current availability.
            setZoomButtonsAvailability();

            onZoomProcessFinished();
        }
        
        /// <summary>
        /// Zooms done by the layout itself end the same way as zooms done by the process
        /// controller.
        /// </summary>
        private void xKratorLayout_ZoomFinished(object sender, EventArgs e)
        {
            setZoomButtonsAvailability();

            onZoomProcessFinished();
        }

        private void setZoomButtonsAvailability()
        {
            // Both directions are checked for _index, the last index accepted by
            // SetSelectedControlIndex.
            bool isZoomInAvailable = IsZoomPossibleForChannel(ZoomType.ZoomIn,_index);
            bool isZoomOutAvailable = IsZoomPossibleForChannel(ZoomType.ZoomOut, _index);

            _selectableControlZoomController.ZoomButtonAvailability(isZoomInAvailable, isZoomOutAvailable);
        }
        
        /// <summary>
        /// Увеличение канала
        /// </summary>
        public void ZoomInRequest()
        {
            if (isZoomCommandExecutedByZoomController())
            {
                _zoomProcessController.ZoomInRequest();
            }
            else if (_xklLayout != null)
            {
               _xklLayout.Zoom(Framework.UI.Contracts.Zoom.ZoomType.ZoomIn);
                ZoomProcessRequested.Call(this, Framework.UI.Contracts.Zoom.ZoomType.ZoomIn);
            }

            //Увеличиваем на 1 значение текущего зума в случае, если камера выбрана
            if (isImmersionModeWithoutSearchFragment)
            {
                // Counted so that later zoom-outs step back through these zoom-ins before leaving
                // immersion.
                _currentChannelViewZoomValue++;
            }

            onZoomProcessStarted();
        }

        private void zoomController_ExpandOrCollapseRequest(object sender, EventArgs e)
        {
            expandOrCollapse();
        }
        
        private void zoomController_ZoomOutRequest(object sender, EventArgs e)
        {
            ZoomOutRequest();
        }
        
        private void zoomController_ZoomInRequest(object sender, EventArgs e)
        {
            ZoomInRequest();
        }

        private void videoMonitorView_MonitoringModeChanged(object sender, EventArgs e)
        {
            // On any mode change the auto-zoom permit follows the new routing, and the process
            // controller is asked to zoom out whichever executor is now active.
            _zoomProcessController.UpdateSelectedChannelZoomPermit(isZoomCommandExecutedByZoomController());
            _zoomProcessController.ZoomOutRequest();

            if (isImmersionModeWithoutSearchFragment)
            {
                _currentChannelViewZoomValue = 0;
            }
        }

        /// <summary>
        /// Returns true when a layout exists and its view mode is normal or layout editing; in
        /// every other mode zooming is left to the layout.
        /// </summary>
        private bool isZoomCommandExecutedByZoomController()
        {
            if (_xklLayout == null) return false;
            if (!_xklLayout.ViewMode.IsNormal)
            {
                if (!_xklLayout.ViewMode.IsLayoutEditing)
                {
                    return false;
                }
            }
            return true;
        }

        private void onZoomProcessStarted()
        {
            // ZoomActive is set before the event, so handlers see the active state.
            ZoomActive = true;
            ZoomProcessStarted.Call(this, _zoomProcessController.Step);
        }

        private void onZoomProcessFinished()
        {
            ZoomActive = false;
            ZoomProcessFinished.Call(this, _zoomProcessController.Step);
        }

        private void zoomProcessController_UpdateZoomButtonsRequested(object sender, EventArgs e)
        {
            setZoomButtonsAvailability();
        }

        /// <summary>
        /// The event data is not used; the layout is read again from the view.
        /// </summary>
        private void channelContainer_LayoutChanged(object sender, DataEventArgs<IXKratorLayout> e)
        {
            setXKLayout(_videoMonitorView.XKratorLayout);
        }

        private void setXKLayout(IXKratorLayout layout)
        {
            // The old layout is detached first, so its ZoomFinished cannot reach this object
            // twice.
            if (_xklLayout != null)
            {
                _xklLayout.ZoomFinished -= xKratorLayout_ZoomFinished;
                _xklLayout = null;
            }
            
            if (layout != null)
            {
                // The argument only decides whether to attach, and the layout attached is the one
                // the view holds now.
                _xklLayout = _videoMonitorView.XKratorLayout;
                _xklLayout.ZoomFinished += xKratorLayout_ZoomFinished;
            }
        }

        private void subscribeToGlobalEvents()
        {
            var hotkeysManager =
                Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<Framework.UI.Contracts.Joystick.
                    IHotKeysInputManager>();

            hotkeysManager.CommandExecuteRequest += hotKeys_CommandExecuteRequest;
        }

        private void unsubscribeFromGlobalEvents()
        {
            // Unsubscription tolerates a missing manager, while the subscription made at
            // construction does not check for one.
            IHotKeysInputManager hotKeysManager = Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IHotKeysInputManager>();
            
            if (hotKeysManager != null)
            {
                hotKeysManager.CommandExecuteRequest -= hotKeys_CommandExecuteRequest;
            }
        }
        
        private void hotKeys_CommandExecuteRequest(object sender, HotKeyCommandEventArgs dataEventArgs)
        {
            // Every monitor receives every hot key, so only the monitor whose form is the active
            // form reacts.
            if (_videoMonitorView.GetRootPane() == null || _videoMonitorView.GetRootPane().PeerContainer.FindForm() != global::System.Windows.Forms.Form.ActiveForm) return;

            // Layout-cell hot keys reset the immersion counter instead of changing it, and act
            // only through the process controller, never through the layout.
            if (dataEventArgs.Command is IncreaseLayoutCell)
            {
                if (isImmersionModeWithoutSearchFragment)
                {
                    _currentChannelViewZoomValue = 0;
                }

                if (isZoomCommandExecutedByZoomController())
                {
                    _zoomProcessController.ZoomInRequest();
                    onZoomProcessStarted();
                }
            }

            // Checked separately rather than as an else branch, so each command goes through both
            // type tests.
            if (dataEventArgs.Command is DecreaseLayoutCell)
            {
                if (isImmersionModeWithoutSearchFragment)
                {
                    _currentChannelViewZoomValue = 0;
                }

                if (isZoomCommandExecutedByZoomController())
                {
                    _zoomProcessController.ZoomOutRequest();
                    onZoomProcessStarted();
                }
            }
        }
    }
}
