/*
 * Shows a toolbar with one button per desktop layout, keyed by host name and kept in text order
 * inside a rollup panel. An optional video wall button sits in its own padded container to the
 * left of that panel. The Insert/Add/Update/Remove and Set/RemoveVideoWallVirtualDesktop calls
 * change the buttons, and each call rebuilds the spring layout constraints or recomputes the
 * minimum width. A click toggles a button's IsSelected, and the StateChanged event that follows
 * goes through selectButton, which sets SelectedButton and raises SelectedButtonChanged. Hot-key
 * commands from a globally resolved input manager move a separate focus index across the panel's
 * buttons and can click the focused one.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DesktopLayout;
using DRAREREX.Framework.UI.Contracts.GraphicControls.RollupPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using HotKeyComands = DRAREREX.Framework.Joystick.HotKeyComands;

namespace DRAREREX.Framework.UI.GraphicControls.DesktopLayout
{
    public class DesktopLayoutToolbar : Widget.Widget, IDesktopLayoutToolbar
    {
        #region Constants
        /// <summary>
        /// Gap in pixels between the right edge of the video wall container and the left edge of
        /// the rollup panel.
        /// </summary>
        private const int PANELS_INDENT = 3;
        public const string DESKTOP_LAYOUT_BUTTON_SKIN_ID = "{7D6A514F-C497-4718-A4D5-647303BAF5D2}";
        public const string VIDEOWALL_DESKTOP_LAYOUT_BUTTON_SKIN_ID = "4A0095C2-F48B-46F5-8AEB-C72C47B2B754";
        public const string SCROLL_PANEL_SKIN_ID = "{AAB59C25-227A-49A9-B7E9-EEF99AC8D1E5}";
        /// <summary>
        /// Sentinel stored in _focusedButtonId when no button has hot-key focus.
        /// </summary>
        public static readonly int UndefinedSelectedButtonId = -1;
        #endregion

        #region Fields
        private readonly SpringLayout _springLayout;
        /// <summary>
        /// Update and Remove find buttons here by host name, while button order and focus indexes
        /// come from the rollup panel's own control positions.
        /// </summary>
        private readonly IDictionary<string, IDesktopLayoutButton> _buttons = new Dictionary<string, IDesktopLayoutButton>();
        private readonly IGraphicControlsFactory _controlsFactory;
        private readonly IRollupPanel _rollupPanel;
        /// <summary>
        /// Null until the first call to Set, and null again after RemoveVideoWallVirtualDesktop.
        /// Its Parent is the padded container widget, and the layout and width code use that
        /// container.
        /// </summary>
        private IVirtualVideoWallButton _videoWallButton;
        private ISelectableButton _selectedButton;
        /// <summary>
        /// Index into the rollup panel's controls of the button that has hot-key focus, or
        /// UndefinedSelectedButtonId.
        /// </summary>
        private int _focusedButtonId = UndefinedSelectedButtonId;
        #endregion

        #region Constructors
        public DesktopLayoutToolbar(IUIControlsFactory controlsFactory, IGraphicControlRenderer renderer)
            : base(renderer, controlsFactory.LayerFactory)
        {
            _controlsFactory = Guard.ArgumentNotNull(controlsFactory, "controlsFactory");

            // The panel's expand, drop-down width and skin events drive the Expanded event, the
            // minimum width and the container's background.
            _rollupPanel = _controlsFactory.CreateRollupPanel(string.Empty, SCROLL_PANEL_SKIN_ID);
            _rollupPanel.PanelExpandedChanged += rollupPanel_PanelExpandedChanged;
            _rollupPanel.DropDownButtonWidthChanged += rollupPanel_DropDownButtonWidthChanged;
            _rollupPanel.SkinApplied += rollupPanel_SkinApplied;

            Controls.Add(_rollupPanel);

            _springLayout = new SpringLayout();
            // Layout must be assigned before setControlConstraints so that the rollup panel is
            // pinned to the toolbar's edges from the start.
            Layout = _springLayout;
            setControlConstraints();

            IsFocusable = false;

            // The hot-key manager is resolved through the service locator, so one must be
            // registered before this control is built.
            subscribeToGlobalEvents();
        }
        #endregion

        #region Properties
        public ISelectableButton SelectedButton
        {
            get { return _selectedButton; }

            // Only selection handling and removals set this property. An unchanged value returns
            // early, so SelectedButtonChanged fires only on a real change, and it fires after
            // ValidateLayout.
            private set
            {
                if (_selectedButton == value)
                {
                    return;
                }

                _selectedButton = value;

                ValidateLayout();

                this.Call(SelectedButtonChanged);
            }
        }
        #endregion

        #region Private Event Handling

        private void rollupPanel_DropDownButtonWidthChanged(object sender, global::System.EventArgs e)
        {
            updateMinimumSize();
        }

        private void rollupPanel_PanelExpandedChanged(object sender, DataEventArgs<bool> e)
        {
            // Only expansion raises Expanded; a collapse raises nothing.
            if (e.Data)
            {
                this.Call(Expanded);
            }
        }
        #endregion

        #region Public Methods

        public event global::System.EventHandler SelectedButtonChanged;
        public event global::System.EventHandler Expanded;

        public void Insert(IDesktopLayout desktopLayout)
        {
            Guard.ArgumentNotNull(desktopLayout, "desktopLayout");

            // Stops at the first button whose text sorts after the host name under
            // string.CompareTo, which keeps the panel sorted. With A and C present, B stops at
            // position 1, giving A, B, C. A name equal to an existing one goes after it, and its
            // dictionary entry replaces the older button's entry.
            int insertPosition;
            for (insertPosition = 0; insertPosition < _rollupPanel.Count; ++insertPosition)
            {
                string insertedText = ((_rollupPanel.GetControlAt(insertPosition)) as IDesktopLayoutButton).Text;
                if (desktopLayout.HostName.CompareTo(insertedText) < 0)
                {
                    break;
                }
            }

            IDesktopLayoutButton button = createDesktopLayoutButton(desktopLayout);
            _buttons[desktopLayout.HostName] = button;
            _rollupPanel.Insert(insertPosition, button);
            button.Click += button_Click;
            button.As<ISelectableItem>().StateChanged += button_StateChanged;
            // Puts the button on the toolbar's Layer each time it is re-parented.
            button.ParentChanged += button_ParentChanged;
            // The new button may be the widest one, so the width is recomputed.
            updateMinimumSize();
        }

        public void Set(IVideoWallVirtualDesktop videoWallDesktop)
        {
            Guard.ArgumentNotNull(videoWallDesktop, "videoWallDesktop");

            // On the first call this builds the button and a container that shares the rollup
            // panel's background and has 5 pixels of left padding. Later calls only pass in the
            // new desktop.
            if (_videoWallButton == null)
            {
                _videoWallButton = createVideoWallLayoutButton();
                _videoWallButton.SetVideoWallDesktop(videoWallDesktop);
                IWidget videoWallButtonContainer = _controlsFactory.CreateWidget(string.Empty);
                videoWallButtonContainer.CompositeBackgroundImage = _rollupPanel.CompositeBackgroundImage;
                videoWallButtonContainer.Padding = new Padding(5, 0, 0, 0);

                // Example: a 40x30 button minimum with padding (5,0,0,0) gives a 45x30 container
                // minimum.
                videoWallButtonContainer.MinimumSize = _videoWallButton.MinimumSize + videoWallButtonContainer.Padding.Size;
                videoWallButtonContainer.Controls.Add(_videoWallButton);
                Controls.Add(videoWallButtonContainer);

                _videoWallButton.Click += button_Click;
                _videoWallButton.As<ISelectableItem>().StateChanged += button_StateChanged;

                // Rebuilt so that the rollup panel moves to the right of the new container.
                setControlConstraints();
            }
            else
            {
                _videoWallButton.SetVideoWallDesktop(videoWallDesktop);
            }

            updateMinimumSize();
        }

        public void RemoveVideoWallVirtualDesktop()
        {
            if (_videoWallButton == null)
            {
                return;
            }

            // Clearing the selection first raises SelectedButtonChanged before the button is
            // disposed.
            if (_videoWallButton == SelectedButton)
            {
                SelectedButton = null;
            }

            Controls.Remove(_videoWallButton.Parent);
            _videoWallButton.Dispose();
            _videoWallButton = null;
            // Puts the rollup panel back at the toolbar's left edge.
            setControlConstraints();
        }

        public void Add(IDesktopLayout desktopLayout)
        {
            Insert(desktopLayout);
        }

        public void Update(IDesktopLayout desktopLayout)
        {
            // A host name that is not yet known gets a new sorted button. A known button keeps its
            // position and text, and only its layout changes.
            if (!_buttons.TryGetValue(desktopLayout.HostName, out var button))
            {
                Insert(desktopLayout);
                return;
            }

            button.SetDesktopLayout(desktopLayout);
            updateMinimumSize();
        }

        public void Remove(string hostName)
        {
            // An unknown host name only leads to the width being recomputed.
            if (_buttons.TryGetValue(hostName, out var button))
            {
                button.As<ISelectableItem>().StateChanged -= button_StateChanged;
                _buttons.Remove(hostName);
                _rollupPanel.Remove(button);

                if (button == SelectedButton)
                {
                    SelectedButton = null;
                }
            }

            updateMinimumSize();
        }

        /// <summary>
        /// Only clears IsSelected. SelectedButton becomes null through the StateChanged event and
        /// selectButton.
        /// </summary>
        public void DeselectButton()
        {
            if (_selectedButton != null)
            {
                _selectedButton.IsSelected = false;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Called for every StateChanged. Example: with A selected, a click on B sets A to false,
        /// so selectButton(A) sees the same button unselected and clears the selection. B is then
        /// set to true, so selectButton(B) sees a different, selected button and stores it.
        /// </summary>
        private void selectButton(ISelectableButton button)
        {
            // If the selection is unchanged, deselect it
            if (_selectedButton == button)
            {
                if (_selectedButton != null)
                {
                    if (!button.IsSelected)
                    {
                        SelectedButton = null;
                    }
                }
            }
            else
            {
                if (button.IsSelected)
                {
                    SelectedButton = button;
                }
            }
        }

        private IDesktopLayoutButton createDesktopLayoutButton(IDesktopLayout desktopLayout)
        {
            IDesktopLayoutButton desktopLayoutButton = _controlsFactory.CreateDesktopLayoutButton(DESKTOP_LAYOUT_BUTTON_SKIN_ID);
            desktopLayoutButton.Text = desktopLayout.HostName;
            desktopLayoutButton.ToolTipInfo.Title = StringResources.DesktopLayoutConfiguration_ToolTipTitleFormat(desktopLayout.HostName);
            desktopLayoutButton.SetDesktopLayout(desktopLayout);
            return desktopLayoutButton;
        }

        private IVirtualVideoWallButton createVideoWallLayoutButton()
        {
            IVirtualVideoWallButton desktopLayoutButton = _controlsFactory.CreateVirtualVideoWallButton(VIDEOWALL_DESKTOP_LAYOUT_BUTTON_SKIN_ID);
            return desktopLayoutButton;
        }

        private void button_ParentChanged(object sender, DataEventArgs<IWidget> e)
        {
            IGraphicControl graphicControl = sender as IGraphicControl;
            if (graphicControl != null)
            {
                graphicControl.Layer = Layer;
            }
        }

        /// <summary>
        /// Acts as a toggle. A click on the selected button only deselects it; a click on another
        /// button deselects the previous one and then selects the clicked one. processSelectGlobal
        /// also calls this with null event args.
        /// </summary>
        private void button_Click(object sender, global::System.EventArgs e)
        {
            ISelectableButton button = sender as ISelectableButton;
            if (button == null)
            {
                return;
            }

            ISelectableButton prevButton = _selectedButton;
            if (prevButton != null)
            {
                prevButton.IsSelected = false;
            }

            if (prevButton != button)
            {
                button.IsSelected = true;
            }
        }

        private void setControlConstraints()
        {
            // All constraints are dropped and rebuilt, so this must run whenever the video wall
            // container appears or disappears. The rollup panel always fills the right, top and
            // bottom edges.
            _springLayout.DiscardConstraints();

            if (_videoWallButton != null)
            {
                IWidget videoWallButton = _videoWallButton.Parent;
                _springLayout.SetConstraint(Edge.Left, videoWallButton, 0, Edge.Left, this);
                _springLayout.SetConstraint(Edge.Top, videoWallButton, 0, Edge.Top, this);
                _springLayout.SetConstraint(Edge.Bottom, videoWallButton, 0, Edge.Bottom, this);

                _springLayout.SetConstraint(Edge.Left, _rollupPanel, PANELS_INDENT, Edge.Right, videoWallButton);
            }
            else
            {
                _springLayout.SetConstraint(Edge.Left, _rollupPanel, 0, Edge.Left, this);
            }
            _springLayout.SetConstraint(Edge.Right, _rollupPanel, 0, Edge.Right, this);
            _springLayout.SetConstraint(Edge.Top, _rollupPanel, 0, Edge.Top, this);
            _springLayout.SetConstraint(Edge.Bottom, _rollupPanel, 0, Edge.Bottom, this);
        }

        private void updateMinimumSize()
        {
            // Example: a 50-pixel container gives 53. A widest button of 80, scroll padding of 4,
            // panel padding of 6 and a drop-down of 12 add 102, for 155. The current Height is
            // kept.
            int width = 0;
            if (_videoWallButton != null)
            {
                width = _videoWallButton.Parent.Width + 3;
            }

            if (_rollupPanel.Count > 0)
            {
                int childMaxWidth = 0;
                foreach (var button in _rollupPanel.GetScrollableControls())
                {
                    childMaxWidth = childMaxWidth > button.Width ? childMaxWidth : button.Width;
                }
                // Wide enough to show the widest button plus the panel's padding and its drop-down
                // button.
                width += childMaxWidth + _rollupPanel.ScrollPanelPadding.Horizontal + _rollupPanel.Padding.Horizontal + _rollupPanel.DropDownButtonWidth;
            }
            MinimumSize = new global::System.Drawing.Size(width, Height);
        }

        private void rollupPanel_SkinApplied(object sender, global::System.EventArgs e)
        {
            // Keeps the container's background matching the panel after the panel is reskinned.
            if (_videoWallButton?.Parent != null)
            {
                _videoWallButton.Parent.CompositeBackgroundImage = _rollupPanel.CompositeBackgroundImage;
            }
        }

        private void button_StateChanged(object sender, global::System.EventArgs e)
        {
            // The direct cast requires that only ISelectableButton instances subscribe to this
            // handler.
            selectButton((ISelectableButton)sender);
        }

        #endregion Methods

        #region Joystick methods

        private IDesktopLayoutButton getFocusedButton()
        {
            if (_focusedButtonId == UndefinedSelectedButtonId)
            {
                return null;
            }

            // Returns null when the control at the index is not a desktop layout button.
            return _rollupPanel.GetControlAt(_focusedButtonId) as IDesktopLayoutButton;
        }

        private void setButtonFocus(bool isFocused)
        {
            // A negative index means there is no focus, so nothing is changed. Giving focus to a
            // button also expands the panel.
            if (_focusedButtonId < 0)
            {
                return;
            }
            IDesktopLayoutButton button = _rollupPanel.GetControlAt(_focusedButtonId) as IDesktopLayoutButton;
            if (button != null)
            {
                button.IsFocused = isFocused;
                if (isFocused)
                {
                    _rollupPanel.Expand(null);
                }
            }
        }

        private void subscribeToGlobalEvents()
        {
            IHotKeysInputManager inputManager = ServiceLocator.GetInstance<IHotKeysInputManager>();
            inputManager.CommandExecuteRequest += hotKeys_CommandExecuteRequest;
        }

        private void hotKeys_CommandExecuteRequest(object sender, HotKeyCommandEventArgs dataEventArgs)
        {
            // Commands are ignored while the panel is hidden. Only SelectGlobal marks the command
            // as handled.
            if (!_rollupPanel.IsVisible)
            {
                return;
            }

            if (dataEventArgs.Command is HotKeyComands.GlobalCommands.Common.NavigateLeft)
            {
                processNavigateLeft();
            }
            else if (dataEventArgs.Command is HotKeyComands.GlobalCommands.Common.NavigateRight)
            {
                processNavigateRight();
            }
            else if (dataEventArgs.Command is HotKeyComands.GlobalCommands.Common.ActivateVideoWallPanel)
            {
                processActivateVideoWallPanel();
            }
            else if (dataEventArgs.Command is HotKeyComands.GlobalCommands.Common.SelectGlobal)
            {
                processSelectGlobal(dataEventArgs);
            }
        }

        /// <summary>
        /// Clicks the focused button as a mouse would, then clears the focus and collapses the
        /// panel.
        /// </summary>
        private void processSelectGlobal(HotKeyCommandEventArgs dataEventArgs)
        {
            if (_focusedButtonId == UndefinedSelectedButtonId)
            {
                return;
            }

            IDesktopLayoutButton button = getFocusedButton();
            if (button == null)
            {
                return;
            }

            button_Click(button, null);
            resetFocusedItem();
            dataEventArgs.IsHandled = true;
        }

        private void processActivateVideoWallPanel()
        {
            // Works as a toggle. The first press focuses button 0 and expands the panel; pressing
            // again while a button has focus, or with no buttons present, clears the focus and
            // collapses the panel.
            if (_buttons.Count < 1 || _focusedButtonId != UndefinedSelectedButtonId)
            {
                resetFocusedItem();
                return;
            }

            _focusedButtonId = 0;
            setButtonFocus(true);
            _rollupPanel.Expand(null);
        }

        private void resetFocusedItem()
        {
            setButtonFocus(false);
            _focusedButtonId = UndefinedSelectedButtonId;
            _rollupPanel.Collapse();
        }

        /// <summary>
        /// Wraps around: with 3 buttons, moving right from index 2 goes to 0.
        /// </summary>
        private void processNavigateRight()
        {
            if (_focusedButtonId == UndefinedSelectedButtonId)
            {
                return;
            }

            setButtonFocus(false);
            if (_focusedButtonId == _buttons.Count - 1 || _focusedButtonId == UndefinedSelectedButtonId)
            {
                _focusedButtonId = 0;
            }
            else
            {
                _focusedButtonId++;
            }

            setButtonFocus(true);
        }

        /// <summary>
        /// Wraps around: with 3 buttons, moving left from index 0 goes to 2.
        /// </summary>
        private void processNavigateLeft()
        {
            if (_focusedButtonId == UndefinedSelectedButtonId)
            {
                return;
            }

            setButtonFocus(false);
            if (_focusedButtonId == 0 || _focusedButtonId == UndefinedSelectedButtonId)
            {
                _focusedButtonId = _buttons.Count - 1;
            }
            else
            {
                _focusedButtonId--;
            }

            setButtonFocus(true);
        }

        #endregion
    }
}
