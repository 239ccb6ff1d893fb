/*
 * Hosts five stacked custom substrates (editing, archive, live-only, search and immersion editing)
 * and re-raises clicks on their buttons as its own mode-request events. The constructor runs in a
 * fixed order: it creates the substrates, subscribes to hot keys, then hides each substrate, wires
 * its buttons, adds it to Controls and pins all four of its edges to this widget.
 * SetActiveSubstrate picks the one substrate whose padding answers GetControlPadding, and it
 * raises ControlPaddingChanged. A time-compressor hot key is handled only while the form holding
 * this widget is the active form. Dispose detaches the substrate and hot-key handlers before the
 * base cleanup.
 */
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.VideoStateSwitcher;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.Substrate.CustomSubstrate;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.Joystick.HotKeyComands.ArchCommands;
using DRAREREX.Framework.UI.GraphicControls.Widget;

#endregion

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Substrate
{
    [SuppressMessage("ReSharper", "ArrangeThisQualifier")]
    [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
    public class Substrate : Widget.Widget, ISubstrate
    {
        #region Constructor

        /// <summary>
        /// The list and the layout are assigned before createSubstrates and initializeSubstrates
        /// run, because initializeSubstrate adds to _substrates and registers constraints on
        /// _layout.
        /// </summary>
        public Substrate(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory factory)
            : base(skinId, renderer, factory.LayerFactory)
        {
            _factory = Guard.ArgumentNotNull(factory, nameof(factory));
            _substrates = new List<IBaseCustomSubstrate>();

            _layout = new SpringLayout();
            Layout = _layout;

            // The hot-key manager is resolved through the service locator, and every later use
            // checks it for null, so the widget also runs without one.
            _hotKeysInputManager = DependencyInjector.ServiceLocator.GetInstance<IHotKeysInputManager>();

            createSubstrates();
            subscribeToGlobalEvents();
            initializeSubstrates();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Only visibility changes here; the active substrate and its layer stay as they are.
        /// </summary>
        public void HideAll()
        {
            foreach (var customSubstrate in _substrates)
                customSubstrate.IsVisible = false;
        }

        /// <summary>
        /// Does nothing while no substrate is active.
        /// </summary>
        public void UpdateControlPadding()
        {
            _activeSubstrate?.UpdateControlPadding();
        }

        #endregion

        #region ISubstrate implementation

        public event EventHandler ControlPaddingChanged;

        public event EventHandler LiveStateRequested;

        public event EventHandler ArchiveRequested;

        public event EventHandler SearchModeRequested;

        public event DataEventHandler<bool> TimeCompressorRequested;

        public event EventHandler TimelineRequested;

        public event EventHandler ImmersionModeRequested;

        /// <summary>
        /// Passing the current substrate again returns without raising anything. Passing null
        /// clears the active substrate, so GetControlPadding then returns Padding.Empty, and
        /// ControlPaddingChanged is still raised. A non-null substrate is moved from this widget's
        /// layer, set in initializeSubstrate, to the video-elements layer with ZOrder -10.
        /// </summary>
        public void SetActiveSubstrate(IBaseCustomSubstrate customSubstrate)
        {
            if (_activeSubstrate == customSubstrate)
                return;

            _activeSubstrate = customSubstrate;
            if (_activeSubstrate != null)
            {
                _activeSubstrate.Layer = _factory.LayerFactory.GetVideoElementsLayer();
                _activeSubstrate.ZOrder = -10;
            }

            onVideoFramePaddingChanged();
        }

        public Padding GetControlPadding()
        {
            return _activeSubstrate?.GetControlPadding() ?? Padding.Empty;
        }

        /// <summary>
        /// Exposes the internal list itself, in creation order: editing, archive, live-only,
        /// search, immersion editing.
        /// </summary>
        public IEnumerable<IBaseCustomSubstrate> Parts => _substrates;

        public IEditingModeSubstrate EditingModeSubstrate { get; private set; }

        public IArchiveSubstrate ArchiveSubstrate { get; private set; }

        public ILiveOnlySubstrate LiveOnlySubstrate { get; private set; }

        public ISearchSubstrate SearchSubstrate { get; private set; }

        /// <summary>
        /// Defaults to false, which keeps every immersion button hidden whatever camera state is
        /// passed to UpdateImmersionInButtonAvailability.
        /// </summary>
        public bool IsImmersionAvailable { get; set; } = false;

        /// <summary>
        /// Visibility and enabled state are set separately. For example, isCameraAvailable true,
        /// isCameraOnMap false and IsImmersionAvailable true gives a button that is visible but
        /// disabled. Substrates without an immersion button are skipped.
        /// </summary>
        public void UpdateImmersionInButtonAvailability(bool isCameraAvailable, bool isCameraOnMap)
        {
            foreach (var customSubstrate in _substrates
                .Where(substrate => substrate.ImmersionInButton != null)
                .Select(substrate => substrate.ImmersionInButton))
            {
                var button = customSubstrate;
                button.IsVisible = isCameraAvailable && IsImmersionAvailable;
                button.IsEnabled = isCameraOnMap;
            }
        }

        /// <summary>
        /// Each zoom button is optional per substrate, and a missing one is skipped.
        /// </summary>
        public void UpdateZoomButtonsAvailability(bool isZoomInAllowed, bool isZoomOutAllowed)
        {
            foreach (var substrate in _substrates)
            {
                if (substrate.ZoomInButton != null)
                    substrate.ZoomInButton.IsEnabled = isZoomInAllowed;

                if (substrate.ZoomOutButton != null)
                    substrate.ZoomOutButton.IsEnabled = isZoomOutAllowed;
            }
        }

        #endregion

        #region IGraphicControl implementation

        /// <summary>
        /// Handlers are removed before base.Dispose so the hot-key manager and the substrate
        /// buttons no longer reach this instance.
        /// </summary>
        public override void Dispose()
        {
            unsubscribeFromGlobalEvents();
            foreach (var customSubstrate in _substrates)
                unsubscribeFromSubstrate(customSubstrate);

            base.Dispose();
        }
        #endregion

        private readonly IGraphicControlsFactory _factory;
        private readonly SpringLayout _layout;

        private IBaseCustomSubstrate _activeSubstrate;
        private readonly IList<IBaseCustomSubstrate> _substrates;

        private readonly IHotKeysInputManager _hotKeysInputManager;

        /// <summary>
        /// Only substrates deriving from BaseSubstrateWithBottomToolbar receive the flag; the
        /// others are ignored.
        /// </summary>
        public void SetTimeCompressorOn(bool on)
        {
            _substrates.OfType<BaseSubstrateWithBottomToolbar>().ForEach(s => s.SetTimeCompressorOn(on));
        }

        #region Private methods

        /// <summary>
        /// The order of Add calls sets the order of Parts and of initialization. The immersion
        /// editing substrate is kept only in the list and has no property of its own.
        /// </summary>
        private void createSubstrates()
        {
            EditingModeSubstrate = _factory.CreateEditingModeSubstrate(string.Empty);
            ArchiveSubstrate = _factory.CreateArchiveSubstrate(string.Empty);
            LiveOnlySubstrate = _factory.CreateLiveOnlySubstrate(string.Empty);
            SearchSubstrate = _factory.CreateSearchSubstrate(string.Empty);

            _substrates.Add(EditingModeSubstrate);
            _substrates.Add(ArchiveSubstrate);
            _substrates.Add(LiveOnlySubstrate);
            _substrates.Add(SearchSubstrate);
            _substrates.Add(_factory.CreateImmersionEditingModeSubstrate(string.Empty));
        }

        /// <summary>
        /// The bool argument is true when the active substrate is a search substrate, which lets
        /// listeners tell a search-mode request from an archive one.
        /// </summary>
        private void timeCompressorButton_Click(object sender, EventArgs e)
        {
            if (ArchiveSubstrate != null)
                CallHelper.Call(TimeCompressorRequested, this, _activeSubstrate is ISearchSubstrate);
        }

        private void timeCompressorExitButton_Click(object sender, EventArgs e)
        {
            if (ArchiveSubstrate != null)
                CallHelper.Call(TimelineRequested, this);
        }

        private void substrate_ImmersionModeRequested(object sender, EventArgs e)
        {
            RequestImmersionMode();
        }

        /// <summary>
        /// Each substrate starts hidden and not focusable on this widget's layer, and it is wired
        /// to this widget before it is added to Controls and constrained.
        /// </summary>
        private void initializeSubstrate(IBaseCustomSubstrate substrate)
        {
            substrate.IsVisible = false;
            substrate.Layer = Layer;
            substrate.IsFocusable = false;
            subscribeToSubstrate(substrate);
            Controls.Add((IGraphicControl)substrate);
            setConstraints(substrate);
        }

        private void subscribeToSubstrate(IBaseCustomSubstrate substrate)
        {
            substrate.ControlPaddingChanged += substrate_ControlPaddingChanged;

            if (substrate.ImmersionInButton != null)
                substrate.ImmersionInButton.Click += substrate_ImmersionModeRequested;

            // Each video-state switcher adds one live/archive button and one search-mode button,
            // and the handlers decide the target mode.
            substrate.VideoStateSwitchers.ForEach(s =>
            {
                s.LiveArchiveButton.Click += videoStateSwitcher_LiveArchiveRequested;
                s.SearchModeButton.Click += videoStateSwitcher_SearchModeRequested;
            });

            // Only bottom-toolbar substrates carry the remaining buttons, and each of those
            // buttons is optional.
            if (!(substrate is BaseSubstrateWithBottomToolbar baseSubstrateWithBottomToolbar))
                return;

            if (baseSubstrateWithBottomToolbar.LiveButton != null)
                baseSubstrateWithBottomToolbar.LiveButton.Click += liveButton_Click;

            if (baseSubstrateWithBottomToolbar.ArchiveButton != null)
                baseSubstrateWithBottomToolbar.ArchiveButton.Click += archButton_Click;

            if (baseSubstrateWithBottomToolbar.SearchButton != null)
                baseSubstrateWithBottomToolbar.SearchButton.Click += mqButton_Click;

            if (baseSubstrateWithBottomToolbar.TimeCompressorButton != null)
                baseSubstrateWithBottomToolbar.TimeCompressorButton.Click += timeCompressorButton_Click;

            if (baseSubstrateWithBottomToolbar.TimeCompressorExitButton != null)
                baseSubstrateWithBottomToolbar.TimeCompressorExitButton.Click += timeCompressorExitButton_Click;
        }
        /// <summary>
        /// Detaches the handlers that Dispose needs removed: padding, immersion, switcher and
        /// time-compressor buttons.
        /// </summary>
        private void unsubscribeFromSubstrate(IBaseCustomSubstrate substrate)
        {
            substrate.ControlPaddingChanged -= substrate_ControlPaddingChanged;

            if (substrate.ImmersionInButton != null)
                substrate.ImmersionInButton.Click -= substrate_ImmersionModeRequested;

            substrate.VideoStateSwitchers.ForEach(s =>
            {
                s.LiveArchiveButton.Click -= videoStateSwitcher_LiveArchiveRequested;
                s.SearchModeButton.Click -= videoStateSwitcher_SearchModeRequested;
            });

            if (!(substrate is BaseSubstrateWithBottomToolbar baseSubstrateWithBottomToolbar))
                return;

            if (baseSubstrateWithBottomToolbar.TimeCompressorButton != null)
                baseSubstrateWithBottomToolbar.TimeCompressorButton.Click -= timeCompressorButton_Click;

            if (baseSubstrateWithBottomToolbar.TimeCompressorExitButton != null)
                baseSubstrateWithBottomToolbar.TimeCompressorExitButton.Click -= timeCompressorExitButton_Click;
        }

        private void liveButton_Click(object sender, EventArgs e)
        {
            onLiveStateRequested();
        }

        private void archButton_Click(object sender, EventArgs e)
        {
            onArchiveRequested();
        }

        private void mqButton_Click(object sender, EventArgs e)
        {
            onSearchModeRequested();
        }
        
        /// <summary>
        /// Reads the state from the active substrate's switcher, not from the sender, so a
        /// substrate must be active. Search-or-archive state leads to SearchModeRequested, and any
        /// other state leads to ArchiveRequested.
        /// </summary>
        private void videoStateSwitcher_SearchModeRequested(object sender, EventArgs e)
        {
            if (_activeSubstrate.VideoStateSwitcher.IsSearchOrArchive)
                onSearchModeRequested();
            else
                onArchiveRequested();
        }

        /// <summary>
        /// Toggles the mode: from archive state it asks for live, and from any other state it asks
        /// for archive.
        /// </summary>
        private void videoStateSwitcher_LiveArchiveRequested(object sender, EventArgs e)
        {
            if (_activeSubstrate.VideoStateSwitcher.IsArchiveState)
                onLiveStateRequested();
            else
                onArchiveRequested();
        }

        private void initializeSubstrates()
        {
            foreach (var customSubstrate in _substrates)
                initializeSubstrate(customSubstrate);
        }

        /// <summary>
        /// All four edges have zero offset to this widget, so every substrate covers the whole
        /// widget, and visibility alone decides which one shows.
        /// </summary>
        private void setConstraints(IBaseCustomSubstrate substrate)
        {
            _layout.SetConstraint(Edge.Left, substrate, 0, Edge.Left, this);
            _layout.SetConstraint(Edge.Top, substrate, 0, Edge.Top, this);
            _layout.SetConstraint(Edge.Right, substrate, 0, Edge.Right, this);
            _layout.SetConstraint(Edge.Bottom, substrate, 0, Edge.Bottom, this);
        }

        /// <summary>
        /// Any substrate's padding change is forwarded, including a substrate that is not active.
        /// </summary>
        private void substrate_ControlPaddingChanged(object sender, EventArgs e)
        {
            onVideoFramePaddingChanged();
        }

        /// <summary>
        /// The single raise point for ControlPaddingChanged, used both on activation and on
        /// substrate padding changes.
        /// </summary>
        private void onVideoFramePaddingChanged()
        {
            CallHelper.Call(ControlPaddingChanged, this);
        }

        private void onArchiveRequested()
        {
            CallHelper.Call(ArchiveRequested, this);
        }

        private void onLiveStateRequested()
        {
            CallHelper.Call(LiveStateRequested, this);
        }

        private void onSearchModeRequested()
        {
            CallHelper.Call(SearchModeRequested, this);
        }

        /// <summary>
        /// A public entry that immersion-button clicks also reach through
        /// substrate_ImmersionModeRequested.
        /// </summary>
        public void RequestImmersionMode()
        {
            CallHelper.Call(ImmersionModeRequested, this);
        }

        private void unsubscribeFromGlobalEvents()
        {
            if (_hotKeysInputManager != null)
                _hotKeysInputManager.CommandExecuteRequest -= hotKeys_CommandExecuteRequest;
        }

        private void subscribeToGlobalEvents()
        {
            if (_hotKeysInputManager != null)
                _hotKeysInputManager.CommandExecuteRequest += hotKeys_CommandExecuteRequest;
        }

        /// <summary>
        /// Commands are ignored while the widget has no root pane. Only SwitchToTimeCompressorMode
        /// is handled.
        /// </summary>
        private void hotKeys_CommandExecuteRequest(object sender, HotKeyCommandEventArgs dataEventArgs)
        {
            // process commands only when it's related to application form
            if (this.GetRootPane() == null || this.GetRootPane().PeerContainer.FindForm() != Form.ActiveForm)
                return;

            if (dataEventArgs.Command is SwitchToTimeCompressorMode)
                processSwitchToTimeCompressor();
        }

        /// <summary>
        /// Reads the archive substrate's buttons whatever substrate is active. A visible enter
        /// button simulates its click, otherwise a visible exit button simulates the exit, and with
        /// neither visible nothing happens.
        /// </summary>
        private void processSwitchToTimeCompressor()
        {
            if (ArchiveSubstrate.TimeCompressorButton.IsVisible)
                timeCompressorButton_Click(null, null);
            else if (ArchiveSubstrate.TimeCompressorExitButton.IsVisible)
                timeCompressorExitButton_Click(null, null);
        }
        #endregion


    }
}
