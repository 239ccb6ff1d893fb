/*
 * Animates a set of auto-hiding panels in response to global mouse and keyboard activity. Input
 * handlers record the time of the last activity, clear the hide permission, move each panel's
 * SmartPanelInfo into a transition state and start a 40 ms WinForms timer. Each tick collapses
 * expanded panels after a second without input and starts hiding them once ToolbarHideDelay has
 * also passed. Otherwise the tick calls process, which steps each moving panel's spring toward its
 * target and invalidates that panel's layout. The timer stops itself only when hiding is due and
 * no panel still needs it; new input or an added panel restarts it.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.Keyboard;
using DRAREREX.Framework.UI.Contracts.SmartPanel;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Layouts.SmartPanel
{
    public class SmartPanelManager : ISmartPanelManager, IDisposable
    {
        /// <summary>
        /// Tick interval in milliseconds; with smooth motion, each tick moves a spring by one Step.
        /// </summary>
        private const int MOVE_INTERVAL = 40;
        private readonly IList<SmartPanelInfo> _mouseRelatedPanelCollection;
        private readonly Timer _moveTimer;
        private readonly IGlobalEvents _globalEvents;

        private bool _needStopTimer;
        /// <summary>
        /// Set by tryToCollapseOnMouseStop and cleared by any input; hiding can only become due
        /// while it is true.
        /// </summary>
        private bool _canBeHidden;
        private bool _isDisposed;
        private DateTime _lastMouseMoveTime = DateTime.Now;
        /// <summary>
        /// Mouse events at this same location are ignored, so they neither restart the timer nor
        /// count as activity.
        /// </summary>
        private Point _lastMouseMoveLocation = Point.Empty;

        public SmartPanelManager(bool isSmoothMotionAllowed, int toolbarHideDelay)
        {
            ToolbarHideDelay = TimeSpan.FromMilliseconds(toolbarHideDelay);
            _moveTimer = new Timer();
            _mouseRelatedPanelCollection = new List<SmartPanelInfo>();
            _moveTimer.Tick += moveTimer_Tick;
            _moveTimer.Interval = MOVE_INTERVAL;
            IsSmoothMotionAllowed = isSmoothMotionAllowed;
            _globalEvents = ServiceLocator.GetInstance<IGlobalEvents>();
            _globalEvents.GlobalMouseMove += globalEvents_GlobalMouseMove;
            _globalEvents.GlobalKeyDown += globalEvents_GlobalKeyDown;
        }

        /// <summary>
        /// Detaches the panel and global-event handlers on the first call; later calls do nothing.
        /// </summary>
        public virtual void Dispose()
        {
            if (!_isDisposed)
            {
                _isDisposed = true;
                foreach (SmartPanelInfo info in _mouseRelatedPanelCollection)
                {
                    info.Panel.CanCollapseChanged -= panel_CanCollapseChanged;
                }
                _globalEvents.GlobalMouseMove -= globalEvents_GlobalMouseMove;
                _globalEvents.GlobalKeyDown -= globalEvents_GlobalKeyDown;
            }
        }

        public bool IsConfigurationMode { get; set; }

        public bool IsSmoothMotionAllowed { get; set; }

        public TimeSpan ToolbarHideDelay { get; set; }

        public void AddMouseRelatedPanel(ISmartPanel panel, Springs.ConstantSpring spring, int openedSpringValue)
        {
            // The info starts Hidden in its constructor and is set to Expanded here, so a newly
            // added panel begins fully open.
            SmartPanelInfo info = new SmartPanelInfo(panel, spring, openedSpringValue) { State = SmartPanelState.Expanded };
            panel.CanCollapseChanged += panel_CanCollapseChanged;
            _mouseRelatedPanelCollection.Add(info);
            startMoveTimer();
        }

        public void HidePanel()
        {
            foreach (SmartPanelInfo info in _mouseRelatedPanelCollection)
            {
                if (info.State != SmartPanelState.CollapsedToHidden)
                {
                    // An expanded hideable panel goes to ExpandedToCollapsed and then on to
                    // CollapsedToHidden in the same pass; panels with CanHide false are left
                    // unchanged.
                    info.TryToCollapseOnMouseStop();
                    info.TryToHide();
                }
            }
            startMoveTimer();
        }

        private void panel_CanCollapseChanged(object sender, EventArgs e)
        {
            // Matches the panel that raised the event by reference; an unknown sender is ignored.
            SmartPanelInfo info = _mouseRelatedPanelCollection.Where(i => i.Panel == sender).FirstOrDefault();
            if (info != null)
            {
                info.TryToExpand();
                startMoveTimer();
            }
        }

        private void tryToCollapseOnMouseStop()
        {
            foreach (SmartPanelInfo info in _mouseRelatedPanelCollection)
            {
                if (info.State == SmartPanelState.Expanded)
                {
                    info.TryToCollapseOnMouseStop();
                }
            }
            _canBeHidden = true;
        }

        private void moveTimer_Tick(object sender, EventArgs e)
        {
            DateTime cuttentTime = DateTime.Now;
            // Panels collapse after one second without input, whatever ToolbarHideDelay is. This
            // is the only place _canBeHidden becomes true, so hiding also waits more than a
            // second; a 500 ms delay therefore acts as just over one second.
            if (cuttentTime - _lastMouseMoveTime > new TimeSpan(0, 0, 0, 1))
            {
                tryToCollapseOnMouseStop();
            }
            // Read after tryToCollapseOnMouseStop, which sets _canBeHidden.
            bool hideDue = _canBeHidden && cuttentTime - _lastMouseMoveTime > ToolbarHideDelay;
            _needStopTimer = hideDue;
            foreach (SmartPanelInfo info in _mouseRelatedPanelCollection)
            {
                if (hideDue)
                {
                    // The timer stops only when every panel is pinned, hidden or non-hideable, or
                    // in configuration mode.
                    if (!(info.State == SmartPanelState.Hidden || info.Panel.IsFixed
                        || IsConfigurationMode || !info.CanHide))
                    {
                        _needStopTimer = false;
                    }
                    // TryToHide refuses panels with CanHide false, so only hideable panels start
                    // hiding here.
                    if (info.State != SmartPanelState.CollapsedToHidden)
                    {
                        info.TryToHide();
                    }
                }
            }
            // When the timer stops, process is skipped for this tick.
            if (_needStopTimer)
            {
                _moveTimer.Stop();
            }
            else
            {
                process();
            }
        }

        private void process()
        {
            // Holds the opened value plus how far the hidden position lies beyond the collapsed
            // one, used as the end value when hiding.
            int hiddenSpringValueToCollapsedState;
            foreach (SmartPanelInfo info in _mouseRelatedPanelCollection)
            {
                switch (info.State)
                {
                    case SmartPanelState.CollapsedToExpanded:
                        // A collapsed panel first jumps to the collapsed position and is marked
                        // open. It then slides by -Step toward the opened value until it becomes
                        // Expanded.
                        if (info.Panel.IsCollapsed)
                        {
                            info.ConstantSpring.SetPreferredValue(info.CollapsedSpringValue);
                            info.Panel.IsCollapsed = false;
                        }
                        changeSpringValue(info, -1 * info.Panel.Step, info.OpenedSpringValue, SmartPanelState.Expanded);
                        break;

                    case SmartPanelState.CollapsedToHidden:
                        if (!info.Panel.IsCollapsed)
                        {
                            info.ConstantSpring.SetPreferredValue(info.OpenedSpringValue);
                        }
                        // Example: opened 0, hidden 100 and collapsed 80 give 20, so a collapsed
                        // panel, which rests at the opened value, slides by CollapsedSize to hide.
                        hiddenSpringValueToCollapsedState = info.OpenedSpringValue + info.HiddenSpringValue - info.CollapsedSpringValue;
                        info.Panel.IsCollapsed = true;
                        changeSpringValue(info, info.Panel.Step, hiddenSpringValueToCollapsedState, SmartPanelState.Hidden);
                        break;

                    case SmartPanelState.ExpandedToCollapsed:
                        // IsCollapsed becomes true only on the tick that reaches the collapsed
                        // position; the spring then returns to the opened value, where a collapsed
                        // panel rests.
                        info.Panel.IsCollapsed = changeSpringValue(info, info.Panel.Step, info.CollapsedSpringValue, SmartPanelState.Collapsed);
                        if (info.Panel.IsCollapsed)
                        {
                            info.ConstantSpring.SetPreferredValue(info.OpenedSpringValue);
                        }
                        break;

                    case SmartPanelState.HiddenToCollapsed:
                        // Starts from the hidden offset left by CollapsedToHidden and slides back
                        // by -Step to the opened value.
                        info.Panel.IsCollapsed = true;
                        changeSpringValue(info, -1 * info.Panel.Step, info.OpenedSpringValue, SmartPanelState.Collapsed);
                        break;

                    case SmartPanelState.Collapsed:
                    case SmartPanelState.Expanded:
                    case SmartPanelState.Hidden:
                        // A settled panel is skipped without invalidation; the pass goes on to the
                        // next panel.
                        continue;

                    default:
                        Guard.ThrowValueNotSupported(info.State, "smartInfo.State");
                        break;
                }
                invalidatePanel(info.Panel);
            }
        }

        private bool changeSpringValue(SmartPanelInfo smartInfo, int step, int finiteSpringValue, SmartPanelState finitePanelState)
        {
            if (IsSmoothMotionAllowed)
            {
                smartInfo.ConstantSpring.SetPreferredValue(smartInfo.ConstantSpring.GetPreferredValue() + step);
            }
            else
            {
                smartInfo.ConstantSpring.SetPreferredValue(finiteSpringValue);
            }
            // When the remaining distance is at most one Step, the spring snaps to the target and
            // the state moves on. Example: from 80 with step -5 toward 0, the value reaches 5
            // after 15 ticks and then snaps to 0. Without smooth motion, the first call lands on
            // the target.
            int isFinityValueLessThanPreferredValueStep = Math.Abs(finiteSpringValue - smartInfo.ConstantSpring.GetPreferredValue());
            if (isFinityValueLessThanPreferredValueStep <= Math.Abs(smartInfo.Panel.Step))
            {
                smartInfo.ConstantSpring.SetPreferredValue(finiteSpringValue);
                smartInfo.State = finitePanelState;
                return true;
            }
            return false;
        }

        private void invalidatePanel(ISmartPanel panel)
        {
            panel.InvalidateLayout();
        }

        private void startMoveTimer()
        {
            if (!_moveTimer.Enabled)
            {
                _moveTimer.Start();
            }
        }

        private void globalEvents_GlobalKeyDown(object sender, GlobalKeyEventArgs e)
        {
            // Key presses count as activity like mouse moves, but they only bring hidden or hiding
            // panels back to collapsed and never expand a panel.
            _lastMouseMoveTime = DateTime.Now;
            _canBeHidden = false;
            startMoveTimer();
            foreach (SmartPanelInfo info in _mouseRelatedPanelCollection)
            {
                if (info.State == SmartPanelState.Hidden || info.State == SmartPanelState.CollapsedToHidden)
                {
                    info.TryToCollapseOnMouseMove();
                }
            }
        }

        /// <summary>
        /// Sets CanHide and IsFixed to opposite values.
        /// </summary>
        private static void setCanHideAndPanelFixingFlags(SmartPanelInfo smartInfo, bool canHide)
        {
            smartInfo.CanHide = canHide;
            smartInfo.Panel.IsFixed = !canHide;
        }

        private void globalEvents_GlobalMouseMove(object sender, GlobalMouseEventArgs e)
        {
            if (_lastMouseMoveLocation == e.Location)
            {
                return;
            }
            _lastMouseMoveLocation = e.Location;
            _lastMouseMoveTime = DateTime.Now;
            _canBeHidden = false;
            startMoveTimer();

            foreach (SmartPanelInfo info in _mouseRelatedPanelCollection)
            {
                // CanHide is recomputed on every move and stays true unless one of the cases below
                // clears it.
                info.CanHide = true;
                if (info.Panel.IsFixed || IsConfigurationMode)
                {
                    info.CanHide = false;
                }
                else
                {
                    // If the control under the mouse is the panel or passes IsAncestor against it,
                    // the panel expands; TryToExpand also clears CanHide, so the timer will not
                    // hide it.
                    if (e.ControlWithMouse != null && (e.ControlWithMouse == info.Panel
                        || e.ControlWithMouse.IsAncestor(info.Panel)))
                    {
                        info.TryToExpand();
                        continue;
                    }
                    // Elsewhere only hidden or hiding panels react, returning to collapsed; an
                    // expanded panel waits for the one-second mouse stop in the timer.
                    info.TryToCollapseOnMouseMove();
                }
            }
        }
    }
}
