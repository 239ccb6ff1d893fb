/*
 * Places a map marker in the Axiom scene as an abstract entity that follows the marker's position
 * and owns a title label, a delete button and an optional control panel. The constructor
 * subscribes to position, zoom, size and transform events from the marker and the map surface, and
 * dispose removes the same handlers. Each of these events leads to UpdatePosition, which copies
 * the marker's relative position into LocalPosition and asks the scene to recompute visibility.
 * Selection, editability, cluster membership and enabled state feed into UpdateChildComponents,
 * which shows, hides and places the child widgets. It fades the control panel in or out through an
 * animated alpha. A lazily created animation timer drives interval repeaters registered per
 * action, and a small billboard-backed Button class tracks its pressed and checked states.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Axiom.Math;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.Utility.Geometry;
using DRAREREX.System.Map.AxiomRenderFramework.Entities.MarkerEntityWidgets;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    /// <summary>
    /// The debugger shows the marker's position and component name instead of the type name.
    /// </summary>
    [DebuggerDisplay("{debuggerDisplay,nq}")]
    abstract class MarkerEntity : SceneEntityBase,
        IMarkerEntity
    {
        public const string DELETE_BUTTON_SKIN_ID = "{553EB204-7E3D-4F5D-A550-A935D3DE0D71}";

        public const string TITLE_LABEL_SKIN_ID = "{7FCED92D-B4C5-4539-A57E-77FF60FE4BF8}";

        /// <summary>
        /// Gap in scene units added to half the title label height to get the label's vertical
        /// offset.
        /// </summary>
        public const double LABEL_INDENT_FROM_MARKER = 5;
        
        bool _isSelected;

        bool _isEditable;

        protected ControlPanel ControlPanel { get; private set; }

        /// <summary>
        /// Created on the first SetTimer call and shared by every repeater of this marker.
        /// </summary>
        AnimationTimer _animationTimer = null;

        /// <summary>
        /// Created by SetTimer(Action&lt;int&gt;, ...), so it stays null until an action is first
        /// registered or removed.
        /// </summary>
        List<IntervalSignalRepeater> _repeaters = null;

        /// <summary>
        /// Factory for the control panel's widget; it is invoked only when the panel must first
        /// become visible.
        /// </summary>
        Func<UniversalWidget> _controlPanelCtor;

        /// <summary>
        /// Stays null unless SetControlPanelCtor was called; UpdateChildComponents stops before any
        /// panel logic while it is null.
        /// </summary>
        AnimatedProperty<double> _controlPanelAlpha;

        bool _isActivated = false;

        bool _insideCluster = false;

        public Label TitleLabel { get; private set; }

        public bool CanAddToLayout { get; } = true;

        PinnedState _pinnedToCluster = PinnedState.Unpinned;

        /// <summary>
        /// The delete button is built here so it always exists, but UpdateDeleteButton places
        /// nothing until the entity has a Node. Every handler added here is removed again in
        /// dispose.
        /// </summary>
        protected MarkerEntity(MapScene scene, IMarker marker)
            : base(scene)
        { 
            Marker = marker.ArgumentNotNull(nameof(marker));
            Marker.RelativePositionChanged += onUpdatePositionEngage;
            Marker.PositionChanged += onUpdatePositionEngage;
            Marker.LatLngPositionChanged += onUpdateLatLngPosition;
            createDeleteButton();
            Scene.MapSurface.SizeChanged += mapSurface_SizeChanged;
            Scene.MapSurface.PositionChanged += onUpdatePositionEngage;
            Scene.MapSurface.ZoomChanged += onUpdatePositionEngage;
            Scene.MapSurface.RenderTransformChanged += onUpdatePositionEngage;
            Scene.MapSurface.MapDisplayBoundsChanged += mapSurface_MapDisplayBoundsChanged;
            UpdateDeleteButton();
        }

        public bool IsActivated
        {
            get { return _isActivated; }
            set 
            {
                // Update runs only on a real change, so setting the same value repeatedly costs
                // nothing.
                if (_isActivated == value)
                    return;

                _isActivated = value;

                Update();
            }
        }
        
        public Button DeleteButton { get; private set; }

        public string Name => Marker.ComponentName;

        public bool IsSelected
        {
            get { return _isSelected; }
            set { setSelected(value); }
        }

        /// <summary>
        /// Selecting with removeOtherMarkersSelection true first clears the selection of every
        /// other marker. A Ctrl-click passes false, which adds this marker to the existing
        /// selection. Deselecting never touches other markers. Children are refreshed before
        /// SelectedChanged fires, so handlers see the delete button and panel already updated.
        /// </summary>
        void setSelected(bool newValue, bool removeOtherMarkersSelection = true)
        {
            if (_isSelected == newValue)
                return;

            _isSelected = newValue;

            if (_isSelected)
            {
                if (removeOtherMarkersSelection)
                {
                    Scene.RemoveSelectionExcept(this);
                }
            }

            UpdateWithChildren();
            OnSelectedChanged();
        }

        public bool IsSelectable { get; set; }

        public bool WasSelectedBeforeClick { get; set; }
        
        public bool IsEditable
        {
            // A disabled marker reports false even when the stored flag is true. The setter
            // compares only the raw flag, and the cursor uses the combined value.
            get { return _isEditable && IsEnabled; }
            set
            {
                if (_isEditable == value)
                    return;

                _isEditable = value;

                Cursor = IsEditable ? Cursors.Hand : Cursors.Default;
                
                UpdateWithChildren();
                OnEditableChanged();
            }
        }

        public bool InsideCluster
        {
            get { return _insideCluster; }
            set
            {
                if (_insideCluster == value)
                    return;

                _insideCluster = value;

                // The scene decides the final visibility; the IsVisible setter below hides markers
                // that are inside a cluster.
                Scene.UpdateMarkerVisibility(this);
            }
        }

        public PinnedState PinnedToCluster
        {
            get { return _pinnedToCluster; }
            set
            {
                // Null is treated as Unpinned, so the field never holds null. The Equals check
                // skips the notification when the value is unchanged.
                if (ReferenceEquals(value, null))
                {
                    value = PinnedState.Unpinned;
                }

                if (_pinnedToCluster.Equals(value))
                    return;

                _pinnedToCluster = value;

                OnPinnedToClusterChanged();
            }
        }

        protected virtual void OnPinnedToClusterChanged()
        {
            Scene.UpdateMarkerVisibility(this);
        }

        public IMarker Marker { get; }

        public event EventHandler SelectedChanged;

        public event EventHandler TitleChanged;

        public event EventHandler TitlePositionChanged;

        public event EventHandler RequestToRemove;

        public event DataEventHandler<Point> RequestToShowContextMenu;

        public event EventHandler EditableChanged;

        /// <summary>
        /// An empty or null title disposes the label. Otherwise the label is created on first use
        /// and reused after that. TitleChanged fires in both cases, even when the text did not
        /// change.
        /// </summary>
        public string Title
        {
            get { return TitleLabel?.Text; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    destroyTitleLabel();
                }
                else
                {
                    if (TitleLabel == null)
                    {
                        TitleLabel = createLabel();
                    }

                    TitleLabel.Text = value;

                    UpdateTitleLabel();
                }

                OnTitleChanged();
            }
        }

        protected virtual void OnEditableChanged()
        {
            CallHelper.Call(this, EditableChanged);
        }

        /// <summary>
        /// Enabled state is pushed to the children first. EditableChanged is then raised because
        /// IsEditable depends on IsEnabled.
        /// </summary>
        protected override void OnEnabledChanged()
        {
            if (TitleLabel != null)
            {
                TitleLabel.IsEnabled = IsEnabled;
            }

            if (DeleteButton != null)
            {
                DeleteButton.IsEnabled = IsEnabled;
            }

            base.OnEnabledChanged();

            OnEditableChanged();
        }

        public override void ProcessMouseDown(ChainedMouseEventArgs e)
        {
            // Recorded before any selection change, so later handlers can tell whether this click
            // is what selected the marker.
            WasSelectedBeforeClick = IsSelected;

            // Toggle selection only when engaged with left button.
            // Clicking on controls, editing the map, etc. should not change marker selection.
            if (e.Button == MouseButtons.Left && IsSelectable && !WasSelectedBeforeClick)
            {
                // Holding Ctrl keeps the other markers selected.
                setSelected(true, !Control.ModifierKeys.HasFlag(Keys.Control));
            }

            base.ProcessMouseDown(e);
        }

        public override void ProcessMouseClick(ChainedMouseEventArgs e)
        {
            base.ProcessMouseClick(e);

            if (e.Button != MouseButtons.Right)
                return;

            // Right-clicking an unselected marker clears every selection (null excepts none)
            // before the menu is requested, so the menu never applies to a stale selection.
            if (!IsSelected)
            {
                Scene.RemoveSelectionExcept(null);
            }

            OnRequestToShowContextMenu(e.Location);

            e.Trapped = true;
        }

        public MapImagePlane ImagePlane => this.GetImagePlane();

        public override bool IsVisible
        {
            get { return base.IsVisible; }
            set
            {
                // The requested value is ANDed with the plane and cluster checks, so setting true
                // can still leave the marker hidden.
                value = value && IsInsideImagePlane && !InsideCluster;
                base.IsVisible = value;
            }
        }
        protected bool IsInsideImagePlane
        {
            get
            {
                var imagePlane = Parent as MapImagePlane;
                // The local position is converted to absolute coordinates through ChildrenHolder,
                // then into plane-relative coordinates, and tested against a box of the plane's
                // size centered on the origin. A marker whose parent is not a MapImagePlane always
                // counts as inside.
                return (imagePlane == null) || imagePlane.ToRelativePosition(imagePlane.ChildrenHolder.ToAbsolutePosition(LocalPosition)).ToVertex() &
                       Box.FromCenterAndSize(Vertex.ZERO, imagePlane.Size);
            }
        }

        protected virtual void UpdatePosition()
        {
            // Detached markers keep their last position; OnAttached calls this again through
            // OnMapSizeChanged.
            if (IsAttached)
            {
                LocalPosition = Marker.RelativePosition;
                Scene.UpdateMarkerVisibility(this);
            }
        }

        /// <summary>
        /// Children can only attach once this entity has a node, so the title label and delete
        /// button are attached here and then positioned. The control panel is attached only if it
        /// was already created.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();

             TitleLabel?.AttachTo(ChildrenHolder);
            
            DeleteButton.AttachTo(ChildrenHolder);

            UpdateChildComponents();
            OnMapSizeChanged();

            ControlPanel?.AttachTo(ChildrenHolder);
        }

        public virtual void SayHello(bool start = false)
        {
        }

        /// <summary>
        /// Subclasses can override this to hang the label, button and panel on a different entity;
        /// by default they hang on the marker itself.
        /// </summary>
        protected virtual SceneEntityBase ChildrenHolder => this;

        protected override void OnVisibleChanged()
        {
            UpdateChildComponents();
            base.OnVisibleChanged();
        }

        public override void Update()
        {
            base.Update();
            UpdateChildComponents();
        }
        
        /// <summary>
        /// The panel alpha targets 1 only when the marker is both editable and selected. The
        /// animated property then moves toward that target and calls
        /// updateControlPanelTransparency.
        /// </summary>
        protected virtual void UpdateChildComponents()
        {
            UpdateTitleLabel();
            UpdateDeleteButton();
            
            if (_controlPanelAlpha == null)
                return;

            _controlPanelAlpha.TargetValue =
                IsEditable && IsSelected ? 1 : 0;
            updateControlPanelPositionAndData();
        }

        protected virtual void OnMapSizeChanged()
        {
            UpdatePosition();
        }

        /// <summary>
        /// Example: a label 20 high gives 5 + 10 = 15 above the marker's origin.
        /// </summary>
        protected virtual double TitleLabelOffset => LABEL_INDENT_FROM_MARKER + TitleLabel.Height / 2f;

        protected void UpdateTitleLabel()
        {
            // Positioning needs the node. createLabel and OnAttached handle the label before
            // attachment.
            if (Node == null) return;

            SetTitleLabelVisibility();
            if (TitleLabel?.IsVisible == true)
            {
                // Math.Round uses banker's rounding, so an offset of 13.5 (label height 17)
                // becomes 14, and TitlePositionChanged fires after every reposition.
                TitleLabel.LocalPosition = Vector3.UnitY * Math.Round(TitleLabelOffset);
                onTitlePositionChanged();
            }
        }
        
        protected void onTitlePositionChanged()
        {
            TitlePositionChanged.Call(this);
        }

        /// <summary>
        /// Half the button width to the right and one full height down. Example: a 16×16 button
        /// gives (8, -16, 0).
        /// </summary>
        protected virtual Vector3 DeleteButtonOffset => new Vector3(DeleteButton.Link.Width / 2d, -DeleteButton.Link.Height, 0f);

        protected void UpdateDeleteButton()
        {
            if (Node != null && DeleteButton != null)
            {
                SetDeleteButtonVisibility();
                // A hidden button keeps its old position until it becomes visible again.
                if (DeleteButton.IsVisible)
                {
                    DeleteButton.LocalPosition = DeleteButtonOffset.Round();
                }
            }
        }
        
        /// <summary>
        /// Called only from setSelected after the children have been refreshed.
        /// </summary>
        protected virtual void OnSelectedChanged()
        {
            CallHelper.Call(this, SelectedChanged);
        }

        protected override void OnHoveredChanged()
        {
            base.OnHoveredChanged();
            
            // Hovering the marker checks the delete button, which changes its look.
            DeleteButton.IsChecked = IsHovered;
        }

        protected void OnRequestToRemove()
        {
            CallHelper.Call(this, RequestToRemove);
        }

        protected virtual void OnTitleChanged()
        {
            CallHelper.Call(this, TitleChanged);
        }

        /// <summary>
        /// The title label and delete button follow the marker's render queue group so they draw in
        /// the same layer.
        /// </summary>
        protected override void OnRenderQueueGroupChanged()
        {
            if (TitleLabel != null)
            {
                TitleLabel.RenderQueueGroup = RenderQueueGroup;
            }

            DeleteButton.RenderQueueGroup = RenderQueueGroup;
        }

        protected override void dispose(bool disposeManagedResources)
        {
            // The cleanup runs once and only for managed disposal.
            if (!IsDisposed && disposeManagedResources)
            {
                // The cluster is found by matching its Name against the stored pin target, and it
                // is told to unpin this marker so it does not keep a reference to a disposed
                // entity.
                if (PinnedToCluster.IsPinned)
                {
                    (Scene.MarkerEntities.FirstOrDefault(cluster => cluster.Name == PinnedToCluster.PinnedTo) as IClusterMarkerEntity)?.Unpin(this);
                }

                _animationTimer?.Dispose();
                
                Scene.MapSurface.SizeChanged -= mapSurface_SizeChanged;
                Scene.MapSurface.PositionChanged -= onUpdatePositionEngage;
                Scene.MapSurface.ZoomChanged -= onUpdatePositionEngage;
                Scene.MapSurface.RenderTransformChanged -= onUpdatePositionEngage;
                Scene.MapSurface.MapDisplayBoundsChanged -= mapSurface_MapDisplayBoundsChanged;

                Marker.RelativePositionChanged -= onUpdatePositionEngage;
                Marker.PositionChanged -= onUpdatePositionEngage;
                Marker.LatLngPositionChanged -= onUpdateLatLngPosition;
                TitleLabel?.Dispose();
                DeleteButton.Dispose();
                ControlPanel?.Dispose();
            }

            base.dispose(disposeManagedResources);
        }

        /// <summary>
        /// Write-only. The value is stored on the marker's DisplayTitle, which
        /// SetTitleLabelVisibility reads, so the setting lives in the marker data rather than in
        /// this entity.
        /// </summary>
        public bool IsTitleLabelVisible
        { 
            set 
            {
                if (Marker.DisplayTitle == value)
                {
                    return;
                }

                Marker.DisplayTitle = value;
                UpdateTitleLabel();
            }
        }

        public override HelpText HelpText
        {
            get
            {
                var helpText = base.HelpText;
                // Adds the marker's name, title and activation state to the help text from the
                // base class.
                helpText.AddValue(nameof(Name), Name);
                helpText.AddValue(nameof(Title), Title);
                helpText.AddValue(nameof(IsActivated), IsActivated);
                return helpText;
            }
        }

        public Vector3 GetMapPosition()
        {
            return Node.DerivedPosition;
        }

        public void SetRelativePosition(Vector3 relativePosition)
        {
            SetRelativePosition(ImagePlane, relativePosition);
        }
        
        /// <summary>
        /// Nothing happens if the marker is not on an image plane. Moving to a different plane
        /// transfers the marker between the planes' maps and reattaches this entity under the new
        /// plane. The position is then written to both the entity and the marker.
        /// </summary>
        public void SetRelativePosition(MapImagePlane plane, Vector3 relativePosition)
        {
            var imagePlane = ImagePlane;

            if (imagePlane == null)
                return;

            if (plane != imagePlane)
            {
                imagePlane.Map.RemoveMarker(Marker);
                plane.Map.AddMarker(Marker);

                AttachTo(plane.ChildrenHolder);
            }

            LocalPosition = Marker.RelativePosition = relativePosition;
            // ImagePlane is read again after AttachTo, so this updates the new plane when the
            // marker has moved.
            ImagePlane.UpdateMapPosition(new[] { this });
        }

        protected virtual void SetTitleLabelVisibility()
        {
            if (TitleLabel != null)
            {
                TitleLabel.IsVisible = Marker.DisplayTitle;
            }
        }

        public void ChangeRelativePosition(Vector3 relativePosition)
        {
            // The position change goes through the marker, and visibility is then rechecked
            // against the plane and cluster rules.
            Marker.ChangeRelativePosition(relativePosition);
            Scene.UpdateMarkerVisibility(this);
        } 
        
        protected virtual void SetDeleteButtonVisibility()
        {
            // Uses the combined IsEditable, so disabled markers never show the delete button.
            DeleteButton.IsVisible = IsEditable;
        }

        void deleteButton_MouseClick(object sender, ChainedMouseEventArgs e)
        {
            // The delete button does not remove anything itself; it only raises RequestToRemove
            // for listeners.
            OnRequestToRemove();
        }

        protected virtual void OnRequestToShowContextMenu(Point location)
        {
            RequestToShowContextMenu.Call(this, location);
        }

        /// <summary>
        /// The button starts hidden and shares hover with this marker. UpdateDeleteButton makes it
        /// visible only once the marker is editable and has a node.
        /// </summary>
        void createDeleteButton()
        {
            DeleteButton = new Button(Scene)
            {
                CombineHoverWithParent = true,
                RenderQueueGroup = RenderQueueGroup,
                IsVisible = false
            };

            DeleteButton.SetSkin(DELETE_BUTTON_SKIN_ID);
            DeleteButton.MouseClick += deleteButton_MouseClick;                        
            DeleteButton.ToolTipInfo.Title = StringResources.MarkerDeleteButton_ToolTipTitle;
            DeleteButton.ParentPriorityOffset = 10;
        }

        /// <summary>
        /// The label attaches immediately only when a node exists. Otherwise OnAttached attaches it
        /// later. It starts hidden until UpdateTitleLabel applies DisplayTitle.
        /// </summary>
        protected Label createLabel()
        {
            var label = new Label(Scene)
            {
                RenderQueueGroup = RenderQueueGroup,
                IsVisible = false
            };

            label.SetSkin(TITLE_LABEL_SKIN_ID);
            label.IsEnabled = IsEnabled;
            label.CombineHoverWithParent = true;
            if (Node != null)
            {
                label.AttachTo(ChildrenHolder);
            }

            return label;
        }

        void destroyTitleLabel()
        {
            if (TitleLabel == null) return;

            TitleLabel.Dispose();
            TitleLabel = null;
        }

        void onUpdatePositionEngage(object sender, EventArgs e)
        {
            UpdatePosition();
        }

        /// <summary>
        /// Latitude and longitude changes are turned into a new relative position by the map image;
        /// this is skipped while detached.
        /// </summary>
        void onUpdateLatLngPosition(object sender, EventArgs e)
        {
            if (IsAttached)
            {
                Scene.MapPlane.MapImage.UpdateRelativePosition(new[] { this });
            }
        }

        void mapSurface_SizeChanged(object sender, EventArgs e)
        {
            OnMapSizeChanged();
        }

        void mapSurface_MapDisplayBoundsChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The timer calls back with a signal counter that is forwarded to every registered
        /// repeater. Each repeater is then given the timer's interval, so repeaters added later
        /// still learn it when this is called again.
        /// </summary>
        public void SetTimer(bool set)
        {
            if (_animationTimer == null)
            {
                _animationTimer = new AnimationTimer();
            }
            _animationTimer.SetSignalCounter(set, (int SignalCounter) =>
            {
                _repeaters?.ForEach(r => r.Go(SignalCounter));
            });
            _repeaters?.ForEach(r => r.SetupInterval(_animationTimer.IntervalMilliseconds));
        }

        /// <summary>
        /// Repeaters are matched by delegate equality, so registering the same action again only
        /// updates its interval instead of adding a duplicate. Removal drops every repeater with
        /// that action.
        /// </summary>
        public void SetTimer(Action<int> action, TimeSpan interval, bool set = true, bool stopTimer = true)
        {
            if (_repeaters == null)
            {
                _repeaters = new List<IntervalSignalRepeater>();
            }

            if (set)
            {
                var repeater = _repeaters.FirstOrDefault(r => r.Action == action);
                if (repeater == null)
                {
                    repeater = new IntervalSignalRepeater(action);
                    _repeaters.Add(repeater);
                }

                repeater.Interval = interval;
                SetTimer(true);
            }
            else
            {
                // With stopTimer false the action is removed but the shared timer keeps running.
                _repeaters.RemoveAll(r => r.Action == action);
                if (stopTimer)
                {
                    SetTimer(false);
                }
            }
        }

        /// <summary>
        /// Only the factory is stored, so the panel is not built until the alpha first rises above
        /// zero.
        /// </summary>
        protected void SetControlPanelCtor(Func<UniversalWidget> ctor)
        {
            _controlPanelCtor = ctor;
            _controlPanelAlpha = new AnimatedProperty<double>(updateControlPanelTransparency);
        }

        /// <summary>
        /// A positive alpha creates the panel on demand. At zero an existing panel is hidden. If
        /// the panel was never created and the alpha is zero, nothing happens.
        /// </summary>
        void updateControlPanelTransparency()
        {
            var visible = _controlPanelAlpha.Value > 0;
            var panel = visible ? getControlPanel() : ControlPanel;
            if (panel != null)
            {
                Axiom.Graphics.MaterialManager.Instance.SetTextureAlpha(panel.Material, _controlPanelAlpha.Value);

                panel.IsVisible = visible; 
                updateControlPanelPositionAndData();
            }
        }

        /// <summary>
        /// The panel sits to the right of the delete button. Example: a 16×16 button gives (8, -16,
        /// 0) + (16, 0, 0) = (24, -16, 0).
        /// </summary>
        void updateControlPanelPositionAndData()
        {
            var panel = ControlPanel;
            if (panel != null && ControlPanel.IsVisible)
            {
                ControlPanel.LocalPosition = (DeleteButtonOffset + new Vector3(DeleteButton.Link.Width, 0, 0)).Round();
                UpdateControlPanelData();
            }
        }

        /// <summary>
        /// Data is refreshed only when the widget is a ScrollPanel whose content is a
        /// MarkerEntitySettingsWidget; any other widget is left alone.
        /// </summary>
        protected virtual void UpdateControlPanelData()
        {
            (((ControlPanel.Widget as ScrollPanel)?.Content)as MarkerEntitySettingsWidget)?.UpdateData();
        }
       
        /// <summary>
        /// Built once from the stored factory and attached immediately, so this needs
        /// SetControlPanelCtor to have run first.
        /// </summary>
        ControlPanel getControlPanel()
        {
            if (ControlPanel == null)
            {
                ControlPanel = new ControlPanel(Scene, _controlPanelCtor());
                ControlPanel.AttachTo(ChildrenHolder);
            }

            return ControlPanel;
        }

        public void UpdateControlPanelSize()
        {
            ControlPanel?.UpdateSize();
        }

        protected virtual Vector3 LabelPosition()
        {
            return Vector3.Zero;
        }

        /// <summary>
        /// The marker's map position plus its label position; the base label position is the
        /// origin.
        /// </summary>
        public virtual IEnumerable<Vector3> BoundingPoints()
        {
            return new[] { GetMapPosition(), LabelPosition() };
        }
        #region Debugger
        string debuggerDisplay => $"{Marker.Position} {Marker.ComponentName}";
        #endregion Debugger
    }

    /// <summary>
    /// A billboard-backed scene button whose pressed and checked states each trigger Update only on
    /// a change.
    /// </summary>
    class Button : SceneEntityBase,
        IButton,
        IEntityWithBillboard
    {
        private bool _isChecked;
        private bool _isPressed;

        public EntityWithBillboard Link { get; }

        public IBillboardStyle Style
        {
            set { Link.Style = value; }
        }

        public Button(MapScene scene) : base(scene)
        {
            Link = new EntityWithBillboard(this, new ButtonStyle());
            Link.CreateEntity();
        }

        public bool IsPressed
        {
            get { return _isPressed; }
            set
            {
                if (_isPressed != value)
                {
                    _isPressed = value;
                    Update();
                }
            }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (_isChecked != value)
                {
                    _isChecked = value;
                    Update();
                }
            }
        }

        public override void ProcessMouseDown(ChainedMouseEventArgs e)
        {
            // Only the left button presses the button, matching the left-button release below.
            if (e.Button == MouseButtons.Left)
            {
                IsPressed = true;
            }

            base.ProcessMouseDown(e);
        }

        public override void ProcessMouseUp(ChainedMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                IsPressed = false;
            }

            base.ProcessMouseUp(e);
        }

        public override void ProcessLostCapture()
        {
            base.ProcessLostCapture();

            // Losing capture clears the pressed state, so the button does not stay pressed when
            // the release happens elsewhere.
            IsPressed = false;
        }
    }
}
