namespace DRAREREX.Application.Common.Controllers
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using global::System.Windows.Forms;
    using DRAREREX.Framework.UI.Contracts.Controllers;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
    using DRAREREX.Framework.UI.Contracts.LayoutManager;
    using DRAREREX.Framework.UI.Contracts.TopPanel;
    using DRAREREX.Framework.UI.Layouts;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.DependencyInjector;

    /// <summary>
    /// Shows and hides the top panel. The pin and unpin buttons set Pinned. A pinned panel stays;
    /// an unpinned one slides up out of sight and comes back while the pointer is at the top of
    /// the host control or over the panel. It also stays while a dependent drop-down panel is
    /// open and outside monitoring mode (system page, layout editing).
    /// </summary>
    public sealed partial class TopPanelController : IDisposable
    {
        /// <summary>
        /// Timer period in milliseconds; the panel moves one SLIDE_STEP per tick.
        /// </summary>
        private const int MOVE_INTERVAL = 40;
        private const int SLIDE_STEP = 8;

        /// <summary>
        /// Height of the strip at the top of the host control that brings a hidden panel back.
        /// </summary>
        private const int ACTIVATION_ZONE = 3;

        private readonly IWidget _hostControl;
        private readonly ITopPanel _topPanel;
        private readonly IGlobalEvents _globalEvents;
        private readonly Timer _moveTimer = new Timer { Interval = MOVE_INTERVAL };
        private readonly HashSet<IDropDownPanelController> _openedDropDownPanels = new HashSet<IDropDownPanelController>();

        private bool _isPointerOver;

        /// <summary>
        /// How far the panel is slid up: 0 is fully shown, the panel height is hidden.
        /// </summary>
        private int _offset;

        public TopPanelController(IWidget hostControl, ITopPanel topPanel, bool isSmoothMotionAllowed)
        {
            _hostControl = hostControl;
            _topPanel = topPanel;
            IsSmoothMotionAllowed = isSmoothMotionAllowed;

            _topPanel.PinButton.Click += pinButton_Click;
            _topPanel.UnPinButton.Click += unPinButton_Click;
            _topPanel.PinnedStateChanged += topPanel_PinnedStateChanged;
            _moveTimer.Tick += moveTimer_Tick;
            _globalEvents = ServiceLocator.GetInstance<IGlobalEvents>();
            _globalEvents.GlobalMouseMove += globalEvents_GlobalMouseMove;
        }

        public bool IsSmoothMotionAllowed { get; set; }

        /// <summary>
        /// Outside monitoring mode the pin buttons are disabled and the panel stays shown.
        /// </summary>
        public bool IsMonitoringMode
        {
            get { return _topPanel.IsMonitoringState; }
            set
            {
                _topPanel.IsMonitoringState = value;
                updatePanelState();
            }
        }

        public void AddDependedDropDownPanel(IDropDownPanelController dropDownPanelController)
        {
            dropDownPanelController.DropDownPanelVisibleChanged += dropDownPanel_VisibleChanged;
        }

        public void RemoveDependedDropDownPanel(IDropDownPanelController dropDownPanelController)
        {
            dropDownPanelController.DropDownPanelVisibleChanged -= dropDownPanel_VisibleChanged;
            _openedDropDownPanels.Remove(dropDownPanelController);
            updatePanelState();
        }

        /// <summary>
        /// Puts the panel at once where its pinned state wants it, without sliding.
        /// </summary>
        public void InitPinnedState()
        {
            _moveTimer.Stop();
            setShown(isShouldBeShown());
        }

        public void Dispose()
        {
            _moveTimer.Stop();
            _moveTimer.Tick -= moveTimer_Tick;
            _moveTimer.Dispose();
            _globalEvents.GlobalMouseMove -= globalEvents_GlobalMouseMove;
            _topPanel.PinButton.Click -= pinButton_Click;
            _topPanel.UnPinButton.Click -= unPinButton_Click;
            _topPanel.PinnedStateChanged -= topPanel_PinnedStateChanged;
        }

        private bool isShouldBeShown()
        {
            return _topPanel.Pinned || !_topPanel.IsMonitoringState || _openedDropDownPanels.Count > 0 || _isPointerOver;
        }

        /// <summary>
        /// Slides the panel towards the state it should be in, or puts it there at once when
        /// smooth motion is off.
        /// </summary>
        private void updatePanelState()
        {
            var show = isShouldBeShown();
            if (show ? _topPanel.IsVisible && _offset == 0 : !_topPanel.IsVisible)
            {
                _moveTimer.Stop();
                return;
            }

            if (!IsSmoothMotionAllowed)
            {
                _moveTimer.Stop();
                setShown(show);
                return;
            }

            if (show && !_topPanel.IsVisible)
            {
                // It comes back from fully slid up.
                _topPanel.IsVisible = true;
                setOffset(_topPanel.Height);
            }

            _moveTimer.Start();
        }

        private void setShown(bool show)
        {
            _topPanel.IsVisible = show;
            setOffset(0);
        }

        /// <summary>
        /// Moves the panel up by the offset from its place at the top of its parent.
        /// </summary>
        private void setOffset(int offset)
        {
            _offset = offset;
            var parent = _topPanel.Parent;
            var layout = parent?.Layout as SpringLayout;
            if (layout == null) return;

            layout.SetConstraint(Edge.Top, _topPanel, -offset, Edge.Top, parent);
            parent.InvalidateLayout();
        }

        private void moveTimer_Tick(object sender, EventArgs e)
        {
            var height = _topPanel.Height;
            if (isShouldBeShown())
            {
                setOffset(Math.Max(0, _offset - SLIDE_STEP));
                if (_offset == 0) _moveTimer.Stop();
            }
            else
            {
                setOffset(Math.Min(height, _offset + SLIDE_STEP));
                if (_offset < height) return;

                _moveTimer.Stop();
                setShown(false);
            }
        }

        /// <summary>
        /// The pointer counts as over the panel while it is across the host control (across the shown panel, whose
        /// right end with the system menu reaches past the host) and inside the top strip of the
        /// panel's parent of the shown panel's height, or of ACTIVATION_ZONE when the panel is hidden (the host starts
        /// below the panel, so the strip is counted from the parent's top).
        /// </summary>
        private void globalEvents_GlobalMouseMove(object sender, GlobalMouseEventArgs e)
        {
            if (_hostControl == null) return;

            var position = Control.MousePosition;
            var hostLocation = _hostControl.ClientPointToScreen(Point.Empty);
            var top = _topPanel.Parent?.ClientPointToScreen(Point.Empty).Y ?? hostLocation.Y;
            var zone = _topPanel.IsVisible ? Math.Max(ACTIVATION_ZONE, _topPanel.Height - _offset) : ACTIVATION_ZONE;
            var across = _topPanel.IsVisible ? (IWidget)_topPanel : _hostControl;
            var left = across.ClientPointToScreen(Point.Empty).X;
            var isPointerOver = position.X >= left && position.X < left + across.Width &&
                                position.Y >= top && position.Y < top + zone;

            if (isPointerOver == _isPointerOver) return;

            _isPointerOver = isPointerOver;
            updatePanelState();
        }

        private void dropDownPanel_VisibleChanged(object sender, DataEventArgs<bool> e)
        {
            var dropDownPanel = sender as IDropDownPanelController;
            if (dropDownPanel == null) return;

            if (e.Data)
            {
                _openedDropDownPanels.Add(dropDownPanel);
            }
            else
            {
                _openedDropDownPanels.Remove(dropDownPanel);
            }

            updatePanelState();
        }

        private void pinButton_Click(object sender, EventArgs e)
        {
            _topPanel.Pinned = true;
        }

        private void unPinButton_Click(object sender, EventArgs e)
        {
            _topPanel.Pinned = false;
        }

        private void topPanel_PinnedStateChanged(object sender, EventArgs e)
        {
            updatePanelState();
        }
    }
}
