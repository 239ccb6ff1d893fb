using System;
using System.Drawing;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.Keyboard;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.GraphicControls.Container
{
    /// <summary>
    /// Represents the Vertical PopUp container
    /// </summary>
    public class VerticalPopupContainer
        : VerticalContainer, IVerticalPopupContainer
    {
        /// <summary>
        /// Holds the default enum value until Expand or Collapse assigns it, so a new popup reads
        /// as whatever PopupPanelState's zero member is.
        /// </summary>
        private PopupPanelState _state;
        private IGlobalEvents   _globalEvents;

        private IGlobalEvents GlobalEvents
        {
            get
            {
                // Resolved lazily on first use and cached, so building a popup never touches the
                // service locator.
                return _globalEvents ?? (_globalEvents = ServiceLocator.GetInstance<IGlobalEvents>());
            }
        }

        /// <summary>
        /// Holds only the delayed-collapse subscription; it is cleared, not disposed, on each
        /// subscribe and unsubscribe so it can be refilled on the next Expand.
        /// </summary>
        private readonly CompositeDisposable           _cleanup               = new CompositeDisposable();
        private readonly Subject<Unit>                 _onGlobalEventCollapsed = new Subject<Unit>();

        public VerticalPopupContainer(string                    skinId,
                                      IGraphicControlRenderer   renderer,
                                      IGraphicControlsFactory   factory)
            : base(skinId, renderer, factory)
        {
        }

        #region Events

        /// <summary>
        /// Event to inform about PopupState changes
        /// </summary>
        public event EventHandler StateChanged;

        #endregion Events

        #region Properties

        /// <summary>
        /// Popup state.
        ///     Default value is Collapse; use Expand or Collapse to change it.
        /// </summary>
        public PopupPanelState PopupState
        {
            get
            {
                return _state;
            }
            private set
            {
                // Order matters: the layout is invalidated before listeners and global-event hooks
                // react to the new state.
                _state = value;
                InvalidateLayout();
                onStateChanged();
            }
        }

        #endregion Properties

        #region Methods

        /// <inheritdoc />
        public override void Dispose()
        {
            // Collapsing first unhooks the global mouse and key handlers, so the long-lived global
            // events no longer reference this disposed instance.
            Collapse();
            _cleanup.Dispose();
            base.Dispose();
        }

        private void globalEvents_GlobalMouseDown(object sender, GlobalMouseEventArgs e)
        {
            // Clicks on this popup or any of its descendants keep it open; only clicks elsewhere
            // start a collapse.
            if (e.ControlWithMouse.IsAncestor(this, true))
            {
                return;
            }
            // Collapse is not called here but pushed through a delayed stream, so the click that
            // triggered it finishes first.
            _onGlobalEventCollapsed.OnNext(Unit.Default);
        }

        private void globalEvents_GlobalKeyDown(object sender, GlobalKeyEventArgs e)
        {
            if (e.Key.KeyCode != Keys.Escape)
            {
                return;
            }
            _onGlobalEventCollapsed.OnNext(Unit.Default);
        }

        private void subscribeToGlobalEvents()
        {
            GlobalEvents.GlobalMouseDown += globalEvents_GlobalMouseDown;
            GlobalEvents.GlobalKeyDown += globalEvents_GlobalKeyDown;

            // Drops any earlier delayed-collapse subscription so at most one is active at a time.
            _cleanup.Clear();

            _cleanup.Add
                    (
                     _onGlobalEventCollapsed
                            .Delay(TimeSpan.FromMilliseconds(250))
                            .ObserveOnMain()
                            .Subscribe(_ => Collapse())
                    );
        }

        private void unsubscribeFromGlobalEvents()
        {
            // Clearing disposes the pending subscription, so a collapse already queued within the
            // 250 ms window is dropped.
            _cleanup.Clear();
            var globalEvents = GlobalEvents;
            if (globalEvents == null)
            {
                return;
            }
            globalEvents.GlobalMouseDown -= globalEvents_GlobalMouseDown;
            globalEvents.GlobalKeyDown -= globalEvents_GlobalKeyDown;
        }

        /// <summary>
        /// Updates the container layout constraints and
        /// set new maximum Height of this container
        /// </summary>
        public void UpdateContainerConstraints()
        {
            // update constraints of Controls
            SetContainerConstraints();

            // Width is the widest child plus horizontal padding and throws if the container holds
            // no controls.
            int width = GetContainerWidth();

            Size = new Size(width, GetControlsContainerMaxHeight());
        }

        /// <summary>
        /// Expands this Popup container in below the anchorControl
        /// </summary>
        /// <param name="owner">Anchor container or Owner container</param>
        /// <param name="anchorControl">Anchor control that should be search if ancestor. If not find uses its location</param>
        public void Expand(IWidget owner, IWidget anchorControl)
        {
            // A null owner leaves state unchanged; anchorControl is not checked and must be
            // non-null.
            if (owner == null)
            {
                return;
            }

            // remove from owner
            owner.Controls.Remove(this);
            
            // Detaching happens before this check, so calling Expand on an already expanded popup
            // removes it from the owner and leaves it hidden while PopupState stays Expand.
            if (PopupState == PopupPanelState.Expand)
            {
                return;
            }

            // just add to desktop and bring front
            owner.Controls.Add(this);
            owner.Controls.BringToFront(this);

            Point desktopLocation = (anchorControl.Parent == owner || anchorControl.Parent == null) ?               // if anchorControl is direct child of owner
                                    anchorControl.Location :                                                        // than no need for transformation if null too
                                    anchorControl.Parent.ClientPointToAnsector(anchorControl.Location, owner);      // otherwise transform it to ancestor(owner) coordinates

            UpdateContainerConstraints();

            // Default placement is directly below the anchor, e.g. anchor at Y 100 with height 40
            // puts the popup top at 140.
            Point newLocation = new Point(desktopLocation.X, desktopLocation.Y + anchorControl.Height);

            // check if new location is bottom of the screen too
            if (owner.Bounds.Height < newLocation.Y + Height - anchorControl.Height / 4)
            {
                // expand it above anchorControl
                newLocation = new Point(desktopLocation.X, desktopLocation.Y - Height);
            }

            // check if new location is right of the screen too
            if (owner.Bounds.Width < newLocation.X + Width)
            {
                // expand in to to left
                newLocation = new Point(owner.Bounds.Width - Width, newLocation.Y);
            }

            Location = newLocation;

            IsVisible = true;
            // Setting the state last subscribes to global events only once the popup is placed and
            // visible.
            PopupState = PopupPanelState.Expand;
        }

        /// <summary>
        /// Removes this popup container from parent and change its PopupState
        /// </summary>
        public void Collapse()
        {
            // is is already collapsed na no need for this
            if (PopupState == PopupPanelState.Collapse)
            {
                return;
            }

            // The state changes before removal so re-entrant calls from StateChanged handlers see
            // Collapse and return early.
            PopupState = PopupPanelState.Collapse;
            Parent?.Controls.Remove(this);
            IsVisible = false;
        }

        private void onStateChanged()
        {
            if (PopupState == PopupPanelState.Expand)
            {
                subscribeToGlobalEvents();
            }
            else
            {
                unsubscribeFromGlobalEvents();
            }
            CallHelper.Call(this, StateChanged);
        }
        #endregion Methods
    }
}
