/*
 * Draws a device on the map scene as a main icon image, one overlay segment per device state, and
 * an optional polyline. When the device's connection is broken or its visualization isn't loaded,
 * it draws a billboard hosting a widget instead. UpdateState reads the device's states, sorts them
 * and arms a timer whose ticks run onUpdateIcon, which moves two counters and calls Update. Update
 * then either hides the marker for one blink phase while an error state is active, or refreshes
 * the material, segments and line for the state the counter picks. The steps share _deviceStates,
 * _currentIcons and the counters, and Update draws nothing until setup has finished.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.BusinessLayer.Contracts.Visualization;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.System.Map.AxiomRenderFramework.Entities.MarkerEntityWidgets;
using DRAREREX.System.Map.Contracts.Entities.IpDeviceEquipment;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using Point = System.Drawing.Point;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    internal sealed class DeviceNodeMarkerEntity : IpDeviceEquipmentMarkerEntity, IDeviceNodeMarkerEntity
    {
        #region Constants

        /// <summary>
        /// Upper bound for the main icon; Width and Height fall back to it while no image exists,
        /// as in the billboard mode.
        /// </summary>
        public static SizeF IMAGE_MAX_SIZE = new SizeF(64, 64);
        /// <summary>
        /// Tick period while no error state is active; each tick moves on to the next state.
        /// </summary>
        private static readonly TimeSpan COUNTER_INTERVAL = TimeSpan.FromSeconds(2);
        /// <summary>
        /// Faster tick while an error state is active: tick parity alternates the hidden and shown
        /// phases, and states advance only on even ticks.
        /// </summary>
        private static readonly TimeSpan ALARM_COUNTER_INTERVAL = TimeSpan.FromMilliseconds(500);

        #endregion

        #region Fields

        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<DeviceNodeMarkerEntity>();
        private readonly CancellationDisposable _cancellationToken = new CancellationDisposable();
        private ImageBase _image;
        private Line _line;
        /// <summary>
        /// Set at the end of setup; until then Update stops after the enabled check, so the
        /// billboard mode never reaches the image code.
        /// </summary>
        private bool _isSetupCompleted;
        /// <summary>
        /// False during the hidden half of an alarm blink; the IsVisible setter ANDs it in, so
        /// assigning true cannot show the marker then.
        /// </summary>
        private bool _isVisibleAlarmStateOn = true;

        private readonly IDevice _device;

        /// <summary>
        /// Drives the main icon's texture alpha; created only in setup, so it stays null in the
        /// billboard mode, where updateSegments is never reached.
        /// </summary>
        private AnimatedProperty<double> _alpha;
        /// <summary>
        /// Icon scale read from the map; each change is pushed to every segment through
        /// scaleChanged.
        /// </summary>
        private readonly AnimatedProperty<double> _scale;
        /// <summary>
        /// Advanced by timer ticks; taken modulo the state count, it picks the displayed state.
        /// </summary>
        private int _counterForChangeStates;
        /// <summary>
        /// Last counter value passed by the timer; its parity selects the blink phase.
        /// </summary>
        private int _counterForChangeVisibility;
        /// <summary>
        /// Device states sorted by processing type descending, then by name; null until states have
        /// loaded.
        /// </summary>
        private List<IStateInfo> _deviceStates;

        /// <summary>
        /// Icon set last applied; compared by reference to notice that the device returned a
        /// different set.
        /// </summary>
        private IVisualization<IIconVisualization> _currentIcons;

        //Current entity material. 
        private string _currentMaterial;

        private DeviceNodeMarkerSegmentEntity[] _segments = new DeviceNodeMarkerSegmentEntity[0];
        /// <summary>
        /// Hosted by _billboard in the billboard mode; Update also refreshes it whenever the device
        /// is disabled.
        /// </summary>
        private readonly DisconnectedDeviceNodeMarkerEntityWidget _widget;
        private readonly ControlBillboard _billboard;
        /// <summary>
        /// Token of the latest popup menu request; replaced on each request and disposed with the
        /// entity.
        /// </summary>
        private CancellationDisposable _popupMenuToken;

        #endregion

        #region Constructors

        public DeviceNodeMarkerEntity(MapScene scene, IDeviceNodeMarker marker, IDevice device)
            : base(scene, marker)
        {
            TypedMarker.Updated += marker_Updated;
            IsSelectable = true;
            _device = device;
            _widget = new DisconnectedDeviceNodeMarkerEntityWidget(this);
            _scale = new AnimatedProperty<double>(scaleChanged);
            // Only a connected device with loaded visualization gets the image, segments and
            // timer; otherwise the widget billboard is shown, plus a line if a polyline exists for
            // the keys.
            if (!device.IsConnectionBroken && device.VisualizationLoaded)
            {
                Link.CreateEntity();
                setup(device);
            }
            else
            {
                _billboard = new ControlBillboard(Scene, _widget, default, true);
                Link.SetBillboard(_billboard);
                // No states are known yet here, so the polyline is looked up with a null state.
                updateLine();
            }
        }

        #endregion
        
        #region Properties

        public DeviceNodeMarker TypedMarker => Marker as DeviceNodeMarker;
        public override double Width => _image?.Width ?? IMAGE_MAX_SIZE.Width;
        public override double Height => _image?.Height ?? IMAGE_MAX_SIZE.Height;
        public override bool IsVisible
        {
            get => base.IsVisible;
            // A true value takes effect only while the blink phase is a shown one.
            set => base.IsVisible = value && _isVisibleAlarmStateOn;
        }

        private bool isAlarmStateOn
        {
            get
            {
                // Editable markers never count as alarming, even with an error state.
                return !IsEditable 
                       && _deviceStates?.Any(s => s.ProcessingType == ProcessingTypes.Error) == true;
            }
        }

        #endregion

        #region Methods

        public void UpdateState()
        {
            if (_device is { StatesLoaded: true })
            {
                // Same ordering as the segments, so SequenceEqual compares lists built the same
                // way.
                var states = _device.States
                    .OrderByDescending(s => s.ProcessingType).ThenBy(s => s.Name)
                    .ToList();

                //Update visual states if changed. 
                //It is neccessary to stop build-in device state timer if nothing changed.
                if (_deviceStates == null || !_deviceStates.SequenceEqual(states))
                {
                    _deviceStates = states;

                    // An error state gets the fast blink timer; otherwise the slow timer is set
                    // with a flag that is true only when there are several states to rotate
                    // through.
                    if (isAlarmStateOn)
                    {
                        SetTimer(onUpdateIcon, ALARM_COUNTER_INTERVAL);
                    }
                    else
                    {
                        SetTimer(onUpdateIcon, COUNTER_INTERVAL, _deviceStates.Count > 1);
                    }

                    Update();
                }
            }
            else
            {
                Update();
            }

            // Checked on every call, even when states are unchanged; SetValue runs only when the
            // map's scale really differs.
            double scale = Scene.MapPlane.MapImage.Map.IconScale;
            if (_scale.Value.DoubleEqual(scale))
            {
                return;
            }

            _scale.SetValue(scale, true);
        }

        public override void Update()
        {
            base.Update();

            // A disabled device only refreshes the widget.
            if (!_device.Enabled)
            {
                _widget.Update();
                return;
            }

            // Also returns in the billboard mode, where setup never ran.
            if(!_device.StatesLoaded || !_isSetupCompleted)
            {
                return;
            }
            //If Disconnect state and not process movement
            if (isAlarmStateOn && IsEvenCounterValue() && !_isMenuDisplayed)
            {
                // Blink-off phase: the marker is hidden only if the cursor is over neither it nor
                // its child controls.
                bool isHovered = IsHovered;
                if (!isHovered) //Check, if cursor is over DeviceEquipment.
                {
                    // Hit-tests the root pane at the mouse position and looks for the children
                    // holder among the targeted controls.
                    var rootPane = Scene.SearchRootPane();
                    if (rootPane != null)
                    {
                        isHovered = rootPane.GetTargetControls(rootPane.MousePosition).Contains(ChildrenHolder as Framework.UI.Contracts.GraphicControls.IMouseSupport);
                    }                
                }
                
                if (!isHovered)
                {
                    _isVisibleAlarmStateOn = false;
                    updateSegments();
                }
            }
            else
            {
                // reload is computed before updateImage replaces _currentIcons, so a new icon set
                // from the device makes updateSegments dispose and rebuild every segment.
                _isVisibleAlarmStateOn = true;
                var icons = _device.GetIcons(TypedMarker.VisualKeys);
                bool reload = !ReferenceEquals(_currentIcons, icons);
                updateImage(_device, false);
                updateSegments(reload);
                updateLine();
            }

            // Runs on every path past the early returns, including the blink-off one.
            Scene.UpdateMarkerVisibility(this);
        }

        #endregion

        #region Setup

        private void setup(IDevice device)
        {
            // Runs first so the visual keys are valid and _currentMaterial is loaded before the
            // image entity is built from it.
            correctVisualKeys(device);

            //Create main image representing device icon.
            _image = new ImageBase(Scene)
            {
                LocationOffset = new PointF(-0.5f, 0),// - small correction to visually return center of nodes in map(only for icons)
                MaximumSize = IMAGE_MAX_SIZE
            };
            _image.CreateEntity(_currentMaterial);
            // The icon starts fully transparent; _alpha fades it in later when no segment covers
            // the displayed state.
            Axiom.Graphics.MaterialManager.Instance.SetTextureAlpha(_image.Material, 0);

            // If the entity is attached only later, OnAttached attaches the image instead.
            if (IsAttached)
            {
                _image.AttachTo(ChildrenHolder);
            }

            // Must exist before UpdateState and Update below, which reach updateSegments and set
            // its target.
            _alpha = new AnimatedProperty<double>(() => Axiom.Graphics.MaterialManager.Instance.SetTextureAlpha(_image.Material, _alpha.Value));

            SetControlPanelCtor(() => new DeviceNodeSettingsWidget(device, this));
            // Set before the calls below, otherwise Update would return early.
            _isSetupCompleted = true;
            UpdateState();
            Update();
        }

        private void correctVisualKeys(IDevice device)
        {
            // && binds tighter than ||, so keys are replaced when empty, or when they match
            // neither an icon set nor a polyline; the first icon name wins over the first polyline
            // name, and with neither the keys become empty.
            if (TypedMarker.VisualKeys.IsNullOrEmpty() || device.GetIcons(TypedMarker.VisualKeys) == null &&
                device.GetPolyline(default, TypedMarker.VisualKeys) == null)
            {
                string icons = device.Visualization.Icons.FirstOrDefault()?.Name ??
                               device.Visualization.Polylines.FirstOrDefault()?.Name;

                string key = icons;

                TypedMarker.ChangeVisualKeys(!string.IsNullOrEmpty(key) ? new[] { key } : Array.Empty<string>());
            }

            // force loads the material even if the icon set reference is unchanged or the image
            // would be hidden.
            updateImage(device, true);
        }

        #endregion

        #region Overriden

        protected override void OnAttached()
        {
            base.OnAttached();
            _image?.AttachTo(ChildrenHolder);
            // Segments hang off the image, so the image is attached first.
            _segments.ForEach(s => s.AttachTo(_image));
            checkLineAttached();
        }

        private void checkLineAttached()
        {
            if (_line != null && IsAttached)
            {
                _line.AttachTo(this);
                // The line is drawn three priority steps above the image plane.
                _line.SetPriority(ImagePlane.Priority + 3);
            }
        }

        private Line getLine()
        {
            if (_line == null)
            {
                // Created lazily the first time a polyline style is found, and attached at once if
                // the entity already is.
                _line = new Line(Scene, TypedMarker) { ParentPriorityOffset = int.MinValue };
                checkLineAttached();
            }
            return _line;
        }

        private DeviceNodeMarkerSegmentEntity createSegment(IStateInfo state)
        {
            try
            {
                var segment = new DeviceNodeMarkerSegmentEntity(Scene, _device, state, _currentIcons, "Map.Entities.VideoCamera.NoImage")
                    { CombineHoverWithParent = true, Scale = _scale.Value };
                
                // Segments built while unattached are attached later by OnAttached.
                if (IsAttached)
                {
                    segment.AttachTo(_image);
                }
                
                return segment;
            }
            catch (Exception e)
            {
                // Returning null lets createSegments drop this state instead of failing the whole
                // refresh.
                Log.Error(e, "Can't create segment for device:" + _device.Identity.Name + ", state: " + state.Name);
            }
            
            return null;
        }

        private void createSegments(bool reload = false)
        {
            if (reload)
            {
                _segments.ForEach(s => s.Dispose());

                // _segments becomes empty here if _deviceStates is null.
                _segments = _deviceStates?
                    .Select(createSegment)
                    .Where(segment => segment != null)
                    .OrderByDescending(s => s.Info.ProcessingType).ThenBy(s => s.Info.Name)
                    .ToArray() ?? new DeviceNodeMarkerSegmentEntity[0];
            }
            else
            {
                // Incremental path: only states with no segment whose Info is the same instance
                // get a new one; existing segments are kept.
                var newSegments = _deviceStates?
                    .Where(state => !_segments.Any(segment => ReferenceEquals(segment.Info, state)))
                    .Select(createSegment)
                    .Where(segment => segment != null)
                    .ToArray();
                if (newSegments?.Any() == true)
                {
                    // Re-sorted by the same keys as _deviceStates.
                    _segments = _segments.Concat(newSegments)
                        .OrderByDescending(s => s.Info.ProcessingType).ThenBy(s => s.Info.Name)
                        .ToArray();
                }
            }
        }

        protected override void dispose(bool disposeManagedResources)
        {
            if (!IsDisposed)
            {
                if (disposeManagedResources)
                {
                    // Managed cleanup runs once, only on the managed path; the tokens and
                    // billboard below are disposed on every call.
                    TypedMarker.Updated -= marker_Updated;

                    _segments.ForEach(s => s.Dispose());

                    _line?.Dispose();
                    _image?.Dispose();
                }
            }
            _cancellationToken.Dispose();
            _popupMenuToken?.Dispose();
            _billboard?.Dispose();

            base.dispose(disposeManagedResources);
        }

        #endregion
        
        public override HelpText HelpText
        {
            get
            {
                // Diagnostic values; the null-conditional reads keep it working before states,
                // segments or the line exist.
                HelpText helpText = base.HelpText;
                
                helpText.AddValue("ComponentType", _device.Component.ObjectType.Name);
                helpText.AddValue("ComponentInternalType", _device.Component.InternalType.Name);
                helpText.AddValue("Enabled", _device.Enabled);
                helpText.AddValue("State", _deviceStates?.Select(state => state.HelpText).ToArray());
                helpText.AddValue("VisualKeys", TypedMarker.VisualKeys?.JoinToString(";"));
                helpText.AddValue("Segments", _segments?.Select(segment => segment.HelpText));
                helpText.AddValue("Line", _line?.HelpText);

                return helpText;
            }
        }

        #region Events

        protected override void OnHoveredChanged()
        {
            base.OnHoveredChanged();
            // While alarming, re-runs Update so a hover change is applied without waiting for the
            // next tick.
            if (isAlarmStateOn)
            {
                Update();
            }
        }

        private void scaleChanged()
        {
            _segments.ForEach(s => s.Scale = _scale.Value);
        }

        private void updateSegments(bool reload = false)
        {
            // Segments of a disabled device are left as they are.
            if (!_device.Enabled)
            {
                return;
            }
            if (isImageVisible)
            {
                createSegments(reload);
                var state = getStateForDisplay();
                _segments.ForEach(segment => setupSegment(segment, ReferenceEquals(segment.Info, state)));
                // Example: states [Error A, Normal B] with B displayed: B's segment shows and the
                // icon fades to 0; if B's segment failed to build, nothing matches and the icon
                // fades to 1.
                _alpha.TargetValue = !_segments.Any(s => ReferenceEquals(s.Info, state)) ? 1 : 0;
            }
            else
            {
                // No icon set resolved for the keys: every segment and the main icon fade out.
                _segments.ForEach(s => setupSegment(s, false));
                _alpha.TargetValue = 0;
            }
        }
        /// <summary>
        /// True when icons were resolved, or when there are no keys to resolve.
        /// </summary>
        private bool isImageVisible => _currentIcons != null || !TypedMarker.VisualKeys.Any();

        private void setupSegment(DeviceNodeMarkerSegmentEntity segment, bool segmentVisible)
        {
            bool visible = segmentVisible && isImageVisible;

            // Example: an image 64 high puts the segment at (0, 32, 0).
            var position = Axiom.Math.Vector3.UnitY * (_image.Height / 2);
            // A zero target marks a segment not yet positioned, so it snaps into place; later
            // moves are animated.
            if (segment.AnimatedPosition.TargetValue == Axiom.Math.Vector3.Zero)
            {
                segment.AnimatedPosition.Value = position;
            }
            else
            {
                segment.AnimatedPosition.TargetValue = position;
            }
            // isImageVisible can still force 0 for the displayed state's segment.
            segment.Transparency.TargetValue = visible ? 1 : 0;
        }

        /// <summary>
        /// Updates image material and visibility.
        /// </summary>
        private void updateImage(IDevice device, bool force)
        {
            if (device == null)
            {
                return;
            }
            
            var currentIcons = device.GetIcons(TypedMarker.VisualKeys);

            // Runs when the icon set reference changed, or when setup forces it.
            if (!ReferenceEquals(_currentIcons, currentIcons) || force)
            {
                // Update image if necessary.
                if (isImageVisible || force)
                {
                    string name = "Map.Entities.VideoCamera.NoImage";
                    // The no-image material stays in use when no material is found for the
                    // device's current state.
                    if (DeviceNodeExtensions.TryGetMaterial(device, device.CurrentState, currentIcons, out string imageName, out _))
                    {
                        name = imageName;
                    }

                    try
                    {
                        Axiom.Graphics.MaterialManager.Instance.GetTexturedMaterial(ref _currentMaterial, name);
                        _segments.ForEach(x => x.SetCurrentIcons(device, currentIcons));
                        // Recorded only after the material loads; on failure the old value stays,
                        // so the next call sees a difference and tries again.
                        _currentIcons = currentIcons;
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "Can't create segment for device:" + device.Identity.Name);
                    }
                }
                else
                {
                    // Hidden image: the icon set is recorded without loading any material.
                    _currentIcons = currentIcons;
                }
            }
        }

        private void updateLine()
        {
            // The line follows the displayed state, so its style rotates together with the
            // segments.
            var style = _device.GetPolyline(getStateForDisplay(), TypedMarker.VisualKeys);

            if (style != null)
            {
                var line = getLine();
                if (line != null)
                {
                    line.IsVisible = true;
                    // Line editing is enabled only on a selected marker in edit mode.
                    line.IsEditable = IsEditable && IsSelected;
                    line.Style = style;
                    return;
                }
            }

            if (_line != null)
            {
                // Hidden rather than disposed, so a later style reuses it.
                _line.IsVisible = false;
            }
        }

        private void marker_Updated(object sender, EventArgs eventArgs)
        {
            Update();
        }

        #endregion

        #region Timer

        private void onUpdateIcon(int counter)
        {
            // Example with an error state and counters 1, 2, 3, 4: ticks 2 and 4 advance the state
            // and open a blink-off phase, ticks 1 and 3 show the marker; without an error every
            // tick advances.
            _counterForChangeVisibility = counter;

            if (!isAlarmStateOn || IsEvenCounterValue())
            {
                _counterForChangeStates++;
            }

            // The redraw is skipped until both the entity and the link's billboard have entities.
            if (Entity != null && Link.Billboard.Entity != null)
            {
                Update();
            }
        }

        private bool IsEvenCounterValue()
        {
            return _counterForChangeVisibility % 2 == 0;
        }

        private IStateInfo getStateForDisplay()
        {
            // Example: 3 states with _counterForChangeStates 7 give index 1; with no states it
            // returns null.
            return _deviceStates?.Count() > 0 ? _deviceStates[_counterForChangeStates % _deviceStates.Count()] : null;
        }

        #endregion

        #region Mouse

        /// <summary>
        /// True while this marker's popup is open; Update does not start a blink-off phase then.
        /// </summary>
        private bool _isMenuDisplayed;

        /// <summary>
        /// async void, so nothing awaits it; exceptions are caught and logged below.
        /// </summary>
        protected override async void OnRequestToShowContextMenu(Point location)
        {
            if (_device == null)
            {
                return;
            }
            // Disposing the previous CancellationDisposable cancels its token, so an earlier
            // request still in flight is asked to stop.
            _popupMenuToken?.Dispose();
            _popupMenuToken = new CancellationDisposable();
            try
            {
                // The device's items come first, then this entity's own items.
                var items = (await _device.GetPopupMenuAsync(null, _popupMenuToken.Token)).Concat(GetPopupMenu());
                if (items.Any())
                {
                    // A 1x1 rectangle anchors the menu at the clicked point in parent coordinates.
                    var popup = new PopupMenu(items, new Rectangle(Scene.ClientPointToParent(location), new Size(1, 1)));
                    Size locationSize = Scene.SearchRootPane().ClientSize;  // Determined, for correct calculation MaximumSize.
                    popup.MaximumSize = locationSize;
                    popup.VisibleChanged += menu_VisibleChanged;
                    popup.ToggleShow(Scene, ContentAlignment.BottomLeft);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "Error occurred while show popup menu for device");
            }
        }

        /// <summary>
        /// The entity's own popup items, after the device's: in edit mode the removal of the marker from the map, as
        /// its delete button asks.
        /// </summary>
        private IEnumerable<IItem> GetPopupMenu()
        {
            if (!IsEditable)
                yield break;
            yield return new ItemDescription(StringResources.MenuItem_RemoveMarkerFromMap, new MenuDescription { Action = OnRequestToRemove }, "");
        }

        private void menu_VisibleChanged(object sender, EventArgs e)
        {
            if (!(sender is PopupMenu popupMenu))
            {
                return;
            }
            _isMenuDisplayed = popupMenu.IsVisible;
            if (!popupMenu.IsVisible)
            {
                // Unsubscribed once hidden, so each menu is tracked only while it is open.
                popupMenu.VisibleChanged -= menu_VisibleChanged;
            }
        }

        #endregion
    }
}
