/*
 * Drives the equipment overlay of a video channel: sensor, relay and link controllers are built by
 * the factory and placed in three vertical containers inside the channel's equipment monitoring
 * widget. Start wires every view, channel, container and camera event and records the matching
 * unsubscriptions in one composite disposable, which Stop or Dispose runs. Visibility is kept as a
 * flag set, and each change, resize or parent change recomputes the spring-layout constraints and
 * container heights. Stored positions live in the current EquipmentInfo: SetEquipmentInfo and
 * AddLink change it, and GetEquipmentInfo reads positions back from the live views. Camera
 * component changes are batched through a sampled subject into at most one rebuild per 500 ms.
 */
namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.EquipmentMonitor
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Drawing;
	using global::System.Linq;
	using global::System.Reactive;
	using global::System.Reactive.Disposables;
	using global::System.Reactive.Linq;
	using global::System.Reactive.Subjects;

	using Framework.BaseUtils;
	using Framework.UI.Contracts.GraphicControls;
	using Framework.UI.Contracts.GraphicControls.Container;
	using Framework.UI.Contracts.GraphicControls.VideoChannel;
	using Framework.UI.Contracts.GraphicControls.VideoChannel.EquipmentMonitor;
	using Framework.UI.Contracts.GraphicControls.Widget;
	using Framework.UI.Contracts.LayoutManager;
	using Framework.UI.Layouts;
	using Framework.Utility;

	using DRAREREX.BusinessLayer.Contracts;
	using DRAREREX.BusinessLayer.Contracts.Domain;
	using DRAREREX.BusinessLayer.Contracts.Domain.Component;
	using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
	using DRAREREX.BusinessLayer.Utility;

	/// <summary>
	/// Owns the three containers passed in and disposes them in Dispose; the equipment view it
	/// drives belongs to the channel.
	/// </summary>
	public class EquipmentMonitorController : IEquipmentMonitorController
	{
		#region Инициализация

		/// <summary>
		/// Only stores dependencies and builds the managers; nothing is subscribed or shown until
		/// Start.
		/// </summary>
		public EquipmentMonitorController(
			EquipmentMonitorFactory equipmentMonitorFactory,
			IVideoChannel videoChannel,
			IVerticalContainer sensorContainer,
			IVerticalContainer relayContainer,
			IVerticalContainer linksContainer)
		{
			_channel = Guard.ArgumentNotNull(videoChannel, "videoChannel");
			_sensorContainer = Guard.ArgumentNotNull(sensorContainer, "sensorContainer");
			_relayContainer = Guard.ArgumentNotNull(relayContainer, "relayContainer");
			_linksContainer = Guard.ArgumentNotNull(linksContainer, "linksContainer");
			_equipmentMonitorFactory = Guard.ArgumentNotNull(equipmentMonitorFactory, "equipmentMonitorFactory");
			// The equipment view is read once here, so later calls use this instance even if the
			// channel's view hierarchy changes.
			_equipmentView = _channel.View.Elements.View.EquipmentView;
			_sensorControllers = new SensorControllersManager(_equipmentView, _sensorContainer);
			_relayControllers = new RelayControllersManager(_equipmentView, _relayContainer);
			_linksControllers = new LinkControllersManager(_equipmentView, _linksContainer);
			// Starting from Empty rather than null lets the factories and position updates run
			// before any SetEquipmentInfo call.
			_currentEquipmentInfo = EquipmentInfo.Empty;
			_onRefillEquipmentContainer = new Subject<Unit>();
		}

		#endregion

		#region Открытые члены

		/// <summary>
		/// Raised only when the sensor flag changes, whether through IsSensorsVisible or
		/// EquipmentVisibility; relay and link flags raise no event.
		/// </summary>
		public event EventHandler SensorsVisibleChanged;

		/// <summary>
		/// Read only when controllers are rebuilt, so changing it alone does not alter existing
		/// controllers.
		/// </summary>
		public bool IsEditingMode { get; set; }

		public bool IsSensorsVisible
		{
			get { return (_equipmentVisibility & EquipmentVisibility.Sensors) != 0; }
			set
			{
				// Returning on an unchanged value skips a needless layout pass and a duplicate
				// SensorsVisibleChanged.
				if (IsSensorsVisible == value)
				{
					return;
				}

				saveEquipmentVisibility(value, EquipmentVisibility.Sensors);
				setVisibilityAndSize();
				onIsSensorsVisibleChanged();
			}
		}

		public bool IsRelaysVisible
		{
			get { return (_equipmentVisibility & EquipmentVisibility.Relays) != 0; }
			set
			{
				if (IsRelaysVisible == value)
				{
					return;
				}

				saveEquipmentVisibility(value, EquipmentVisibility.Relays);
				setVisibilityAndSize();
			}
		}

		public bool IsLinksVisible
		{
			get { return (_equipmentVisibility & EquipmentVisibility.Links) != 0; }
			set
			{
				if (IsLinksVisible == value)
				{
					return;
				}

				saveEquipmentVisibility(value, EquipmentVisibility.Links);
				setVisibilityAndSize();
			}
		}

		/// <summary>
		/// Replaces all flags at once; for example going from Sensors|Relays to Relays clears the
		/// sensor bit, so the event fires once after the layout update.
		/// </summary>
		public EquipmentVisibility EquipmentVisibility
		{
			get { return _equipmentVisibility; }
			set
			{
				if (_equipmentVisibility == value)
				{
					return;
				}

				bool curSensorsVisible = IsSensorsVisible;
				_equipmentVisibility = value;
				setVisibilityAndSize();

				if (curSensorsVisible != IsSensorsVisible)
				{
					onIsSensorsVisibleChanged();
				}
			}
		}

		/// <summary>
		/// A second Start while running is ignored; a stopped controller can be started again.
		/// </summary>
		public void Start(bool isEquipmentMovingEnabled)
		{
			if (_isStarted)
			{
				return;
			}

			_isStarted = true;
			// Stop leaves the old composite disposed, and a disposed CompositeDisposable disposes
			// anything added to it at once, so a fresh one is needed before subscriptions are
			// recorded.
			_cleanup.Dispose();
			_cleanup = new CompositeDisposable();

			attachEquipmentView(_relayContainer, _sensorContainer, _linksContainer, isEquipmentMovingEnabled);
			// The widget and its parent are fetched on every Start, so a widget replaced between
			// runs is picked up.
			_equipmentMonitorView = _channel.View.Elements.EquipmentMonitoringContainer;
			_equipmentViewParent = _equipmentMonitorView.Parent;

			_equipmentMonitorView.MaximumSizeChanged += equipmentMonitorView_MaximumSizeChanged;
			// Subscribes to the current parent; the ParentChanged handler then moves that
			// subscription whenever the widget is re-parented.
			subscribeOnParentEvents();
			_equipmentMonitorView.ParentChanged += equipmentMonitorView_ParentChanged;
			// Must precede any visibility recompute, because it creates the spring layout that
			// setContainerConstraints uses.
			initializeEquipmentMonitoringContainer();

			_channel.VideoSourceChanged += channel_VideoSourceChanged;
			_channel.View.ClientSizeChanged += channel_BoundsChanged;
			_channel.View.LocationChanged += channel_BoundsChanged;
			_channel.View.SelectedChanged += channel_SelectedChanged;
			// Adds its own entries to _cleanup, so it has to run after the new composite is
			// created.
			subscribeToBusinessLayerProvider();

			_sensorContainer.MaxHeightChanged += controlsContainer_MaxSizeChanged;
			_relayContainer.MaxHeightChanged += controlsContainer_MaxSizeChanged;
			_linksContainer.MaxHeightChanged += controlsContainer_MaxSizeChanged;

			_sensorControllers.DeleteLinkRequested += onDeleteLinkRequested;
			_linksControllers.DeleteLinkRequested += onDeleteLinkRequested;

			// Undoes the subscriptions made above, hides and empties the widget and stops every
			// controller so a later Start rebuilds from scratch.
			_cleanup.Add(Disposable.Create(() =>
			{
				detachEquipmentView();
				_equipmentMonitorView.MaximumSizeChanged -= equipmentMonitorView_MaximumSizeChanged;
				_equipmentMonitorView.ParentChanged -= equipmentMonitorView_ParentChanged;

				_channel.VideoSourceChanged -= channel_VideoSourceChanged;
				_channel.View.SelectedChanged -= channel_SelectedChanged;
				_channel.View.ClientSizeChanged -= channel_BoundsChanged;
				_channel.View.LocationChanged -= channel_BoundsChanged;

				_sensorContainer.MaxHeightChanged -= controlsContainer_MaxSizeChanged;
				_relayContainer.MaxHeightChanged -= controlsContainer_MaxSizeChanged;
				_linksContainer.MaxHeightChanged -= controlsContainer_MaxSizeChanged;

				unsubscribeFromParentEvents();
				_equipmentMonitorView.IsVisible = false;
				_equipmentMonitorView.Controls.Clear();

				_sensorControllers.DeleteLinkRequested -= onDeleteLinkRequested;
				_linksControllers.DeleteLinkRequested -= onDeleteLinkRequested;

				_sensorControllers.StopEquipmentControllers();
				_relayControllers.StopEquipmentControllers();
				_linksControllers.StopEquipmentControllers();
			}));

			// Positions are applied after the containers were refilled, so freshly created
			// controllers get their stored locations.
			updateEquipmentPosition();
			_equipmentView.UpdateLocations();
		}

		/// <summary>
		/// Removes the link stored under the controller's name, rebuilds all three containers, then
		/// reapplies stored positions to the new controllers.
		/// </summary>
		private void onDeleteLinkRequested(IEquipmentController controller)
		{
			deleteLink(controller.Name);
			refillEquipmentContainer();
			_equipmentView.UpdateLocations();

			updateEquipmentPosition();
		}

		/// <summary>
		/// Teardown happens only when started, so calling Stop twice is harmless.
		/// </summary>
		public void Stop()
		{
			if (!_isStarted)
			{
				return;
			}

			_cleanup.Dispose();
			_isStarted = false;
		}

		/// <summary>
		/// Does not reset _isStarted; the containers are disposed here even though they were
		/// supplied from outside.
		/// </summary>
		public void Dispose()
		{
			_sensorContainer.Dispose();
			_relayContainer.Dispose();
			_linksContainer.Dispose();
			_cleanup.Dispose();
		}

		/// <summary>
		/// Sensors and links are read as LinkInfo through ILinksView, relays as plain points,
		/// matching the two setEquipmentPositions overloads.
		/// </summary>
		public EquipmentInfo GetEquipmentInfo()
		{
			var equipmentInfo = EquipmentInfo.Empty;
			equipmentInfo.SensorsPositions = getLinksPositions(_sensorControllers);
			equipmentInfo.RelaysPositions = getEquipmentPositions(_relayControllers);
			equipmentInfo.LinksPositions = getLinksPositions(_linksControllers);

			return equipmentInfo;
		}

		/// <summary>
		/// Only links and sensors are rebuilt because relay controllers are created from the camera
		/// alone, not from EquipmentInfo.
		/// </summary>
		public void SetEquipmentInfo(EquipmentInfo equipmentInfo)
		{
			_currentEquipmentInfo = equipmentInfo;

			refillLinksContainer();
			refillSensorContainer();

			_equipmentView.UpdateLocations();
			updateEquipmentPosition();
			// Reapplies the last frame size to the views just created, since new views do not have
			// it yet.
			UpdateFrameSize(_frameSize);
		}

		public void UpdateFrameSize(Size size)
		{
			// Stored so that later rebuilds can pass the same size to newly created views.
			_frameSize = size;

			_linksControllers.ForEach(o =>
			{
				(o.View as ILinksView).UpdateFrameSize(_frameSize);
			});

			_sensorControllers.ForEach(o =>
			{
				(o.View as ILinksView).UpdateFrameSize(_frameSize);
			});

			_equipmentView.UpdateLocations();
		}

		/// <summary>
		/// Deleting first keeps at most one link entry per camera name, so re-adding a camera moves
		/// its link instead of duplicating it.
		/// </summary>
		public void AddLink(string camera, PointF position)
		{
			deleteLink(camera);
			_currentEquipmentInfo.LinksPositions.Add(new Pair<string, LinkInfo>(camera, new LinkInfo(position, false)));
			refillLinksContainer();
			_linksControllers.ForEach(o =>
			{
				(o.View as ILinksView).UpdateFrameSize(_frameSize);
			});

			_equipmentView.UpdateLocations();
			updateEquipmentPosition();
		}

		#endregion

		#region Закрытые члены

		private void deleteLink(string camera)
		{
			// Finds the first entry whose name matches; when no entry matches, IndexOf returns -1
			// and the list is left unchanged.
			int index = _currentEquipmentInfo.LinksPositions.Select(o => o.First).ToList().IndexOf(camera);

			if (index >= 0)
			{
				_currentEquipmentInfo.LinksPositions.Remove(_currentEquipmentInfo.LinksPositions[index]);
			}
		}

		/// <summary>
		/// Sets or clears one flag and keeps the others; for example clearing Links from
		/// Sensors|Links leaves Sensors.
		/// </summary>
		private void saveEquipmentVisibility(bool visible, EquipmentVisibility equipment)
		{
			if (visible)
			{
				_equipmentVisibility |= equipment;
			}
			else
			{
				_equipmentVisibility &= ~equipment;
			}
		}

		/// <summary>
		/// Установка позиций всех оборудований (датчиков, реле и ссылок) из информации о редактируемом оборудовании
		/// </summary>
		private void updateEquipmentPosition()
		{
			// Guards against a null EquipmentInfo passed to SetEquipmentInfo.
			if (_currentEquipmentInfo == null)
			{
				return;
			}

			setEquipmentPositions(_sensorControllers, _currentEquipmentInfo.SensorsPositions);
			setEquipmentPositions(_relayControllers, _currentEquipmentInfo.RelaysPositions);
			setEquipmentPositions(_linksControllers, _currentEquipmentInfo.LinksPositions);
		}

		/// <summary>
		/// Установка позиций датчиков или реле
		/// </summary>
		private void setEquipmentPositions(
			IEnumerable<IEquipmentController> equipmentControllers,
			List<Pair<string, PointF>> equipmentPositions)
		{
			// Stored names with no matching controller are skipped, and controllers without a
			// stored entry keep their current location.
			if (equipmentPositions == null)
			{
				return;
			}

			foreach (var position in equipmentPositions)
			{
				var controller = equipmentControllers.Where(
					c => c.Name == position.First).FirstOrDefault();

				if (controller != null)
				{
					controller.View.RelativeLocation = position.Second;
				}
			}
		}

		/// <summary>
		/// Установка позиций соединительных линий
		/// </summary>
		private void setEquipmentPositions(
			IEnumerable<IEquipmentController> equipmentControllers,
			List<Pair<string, LinkInfo>> equipmentPositions)
		{
			// Same matching as the point overload; only the Location of each LinkInfo is applied.
			if (equipmentPositions == null)
			{
				return;
			}

			foreach (var position in equipmentPositions)
			{
				var controller = equipmentControllers.Where(
					c => c.Name == position.First).FirstOrDefault();

				if (controller != null)
				{
					controller.View.RelativeLocation = position.Second.Location;
				}
			}
		}

		/// <summary>
		/// Takes a snapshot of each controller's current relative location, so positions dragged in
		/// the view are included.
		/// </summary>
		private List<Pair<string, PointF>> getEquipmentPositions(IEnumerable<IEquipmentController> equipmentControllers)
		{
			return equipmentControllers.Select(
				controller =>
					new Pair<string, PointF>(
						controller.Name,
						controller.View.RelativeLocation)).ToList();
		}

		/// <summary>
		/// Each view here is expected to implement ILinksView.
		/// </summary>
		private List<Pair<string, LinkInfo>> getLinksPositions(IEnumerable<IEquipmentController> equipmentControllers)
		{
			return equipmentControllers.Select(
				controller =>
					new Pair<string, LinkInfo>(
						controller.Name,
						(controller.View as ILinksView).LinkInfo)).ToList();
		}

		/// <summary>
		/// A Size.Empty frame size means none has been set yet, so it is not pushed to the new
		/// views.
		/// </summary>
		private void refillEquipmentContainer()
		{
			refillSensorContainer();
			refillRelayContainer();
			refillLinksContainer();

			if (_frameSize != Size.Empty)
			{
				UpdateFrameSize(_frameSize);
			}
		}

		/// <summary>
		/// Containers share the widget's layer, and each Start installs a new SpringLayout before
		/// constraints are set and controllers are built.
		/// </summary>
		private void initializeEquipmentMonitoringContainer()
		{
			_equipmentMonitorView.Controls.Add(_sensorContainer);
			_equipmentMonitorView.Controls.Add(_relayContainer);
			_equipmentMonitorView.Controls.Add(_linksContainer);

			_sensorContainer.Layer = _equipmentMonitorView.Layer;
			_relayContainer.Layer = _equipmentMonitorView.Layer;
			_linksContainer.Layer = _equipmentMonitorView.Layer;

			_equipmentMonitorViewLayout = new SpringLayout();
			_equipmentMonitorView.Layout = _equipmentMonitorViewLayout;

			setContainerConstraints();
			refillEquipmentContainer();
		}

		private void onIsSensorsVisibleChanged()
		{
			this.Call(SensorsVisibleChanged);
		}

		/// <summary>
		/// Central recompute for every visibility, bounds and size event; before Start the widget
		/// fields are not set, so it does nothing.
		/// </summary>
		private void setVisibilityAndSize()
		{
			if (!_isStarted)
			{
				return;
			}

			// The widget shows when any flag is set; the links container's own visibility and size
			// are not touched here, only the equipment view's link flag.
			_equipmentMonitorView.IsVisible = IsSensorsVisible || IsRelaysVisible || IsLinksVisible;
			_sensorContainer.IsVisible = IsSensorsVisible;
			_relayContainer.IsVisible = IsRelaysVisible;

			_equipmentView.SetSensorsVisibility(IsSensorsVisible);
			_equipmentView.SetRelaysVisibility(IsRelaysVisible);
			_equipmentView.SetLinksVisibility(IsLinksVisible);

			// Constraints are rebuilt before sizing because the relay container's top edge depends
			// on whether sensors are visible.
			setContainerConstraints();
			if (_relayContainer.IsVisible && _sensorContainer.IsVisible)
			{
				setInternalContainersHeightIfContainersVisible();
				setEquipmentMonitorViewSize();
			}
			else if (_relayContainer.IsVisible || _sensorContainer.IsVisible)
			{
				// With a single visible panel, the hidden one is zeroed and the visible one gets
				// the widget width and its content height capped at the widget's maximum height.
				_relayContainer.Size = Size.Empty;
				_sensorContainer.Size = Size.Empty;

				var visibleContainer = _relayContainer.IsVisible ? _relayContainer : _sensorContainer;
				visibleContainer.Size =
					new Size(
						_equipmentMonitorView.Width,
						Math.Min(
							_equipmentMonitorView.MaximumSize.Height,
							visibleContainer.GetControlsContainerMaxHeight()));

				_equipmentMonitorView.InvalidateLayout();
				setEquipmentMonitorViewSize();
			}
		}

		/// <summary>
		/// Does nothing when the channel has no view; the container order passed on is relay,
		/// sensor, links.
		/// </summary>
		private void attachEquipmentView(
			IVerticalContainer relayContainer,
			IVerticalContainer sensorContainer,
			IVerticalContainer linksContainer,
			bool isMovingEnabled)
		{
			if (_channel.View == null)
			{
				return;
			}

			_channel.View.Elements.View.AttachEquipmentView();

			_equipmentView.DockContainerResizeRequested += equipmentView_DockContainerResizeRequested;
			_equipmentView.SetContainers(relayContainer, sensorContainer, linksContainer);
			_equipmentView.IsMovingEnabled = isMovingEnabled;
		}

		/// <summary>
		/// The null checks let teardown run safely even if attaching was skipped.
		/// </summary>
		private void detachEquipmentView()
		{
			if (_channel?.View == null || _equipmentView == null)
			{
				return;
			}

			_channel.View.Elements.View.DetachEquipmentView();

			_equipmentView.DockContainerResizeRequested -= equipmentView_DockContainerResizeRequested;
			_equipmentView.ResetView();
		}

		private void equipmentView_DockContainerResizeRequested(object sender, EventArgs e)
		{
			setVisibilityAndSize();
		}

		private void subscribeOnParentEvents()
		{
			if (_equipmentViewParent != null)
			{
				_equipmentViewParent.VisibleChanged += viewParent_VisibleChanged;
			}
		}

		private void unsubscribeFromParentEvents()
		{
			if (_equipmentViewParent != null)
			{
				_equipmentViewParent.VisibleChanged -= viewParent_VisibleChanged;
			}
		}

		/// <summary>
		/// Previous constraints are dropped first, then sensors are pinned to the widget top,
		/// relays either below sensors or to the top, and both stretch across the widget width.
		/// </summary>
		private void setContainerConstraints()
		{
			_equipmentMonitorViewLayout.DiscardConstraints();
			if (_sensorContainer.IsVisible)
			{
				_equipmentMonitorViewLayout.SetConstraint(
					Edge.Top,
					_sensorContainer,
					0,
					Edge.Top,
					_equipmentMonitorView);

				setSideConstraints(_sensorContainer);
			}

			if (_relayContainer.IsVisible)
			{
				if (_sensorContainer.IsVisible)
				{
					_equipmentMonitorViewLayout.SetConstraint(
						Edge.Top,
						_relayContainer,
						0,
						Edge.Bottom,
						_sensorContainer);
				}
				else
				{
					_equipmentMonitorViewLayout.SetConstraint(
						Edge.Top,
						_relayContainer,
						0,
						Edge.Top,
						_equipmentMonitorView);
				}

				setSideConstraints(_relayContainer);
			}
		}

		private void setSideConstraints(IGraphicControl control)
		{
			_equipmentMonitorViewLayout.SetConstraint(
				Edge.Right,
				control,
				0,
				Edge.Right,
				_equipmentMonitorView);

			_equipmentMonitorViewLayout.SetConstraint(
				Edge.Left,
				control,
				0,
				Edge.Left,
				_equipmentMonitorView);
		}

		/// <summary>
		/// Moves the VisibleChanged subscription to the new parent, so teardown unsubscribes from
		/// the parent that is actually attached.
		/// </summary>
		private void equipmentMonitorView_ParentChanged(object sender, EventArgs e)
		{
			unsubscribeFromParentEvents();
			_equipmentViewParent = _equipmentMonitorView.Parent;
			subscribeOnParentEvents();
		}

		private void viewParent_VisibleChanged(object sender, EventArgs e)
		{
			setVisibilityAndSize();
		}

		private void equipmentMonitorView_MaximumSizeChanged(object sender, EventArgs e)
		{
			setVisibilityAndSize();
		}

		/// <summary>
		/// Uses the editing mode and stored positions as they are at rebuild time.
		/// </summary>
		private void refillSensorContainer()
		{
			// create sensor controllers
			_sensorControllers.SetEquipmentControllers(_equipmentMonitorFactory.CreateSensorControllers(
				_channel.Camera,
				_channel.VideoData,
				_currentEquipmentInfo,
				IsEditingMode));
		}

		/// <summary>
		/// Link controllers also depend on the channel state; each new view gets the current frame
		/// size right away.
		/// </summary>
		private void refillLinksContainer()
		{
			_linksControllers.SetEquipmentControllers(
				_equipmentMonitorFactory.CreateLinksControllers(_currentEquipmentInfo, IsEditingMode, _channel.State));

			_linksControllers.ForEach(lc =>
			{
				(lc.View as LinksView).UpdateFrameSize(_frameSize);
			});
		}

		/// <summary>
		/// Relay controllers depend only on the camera.
		/// </summary>
		private void refillRelayContainer()
		{
			_relayControllers.SetEquipmentControllers(_equipmentMonitorFactory.CreateRelayControllers(_channel.Camera));
		}

		/// <summary>
		/// Widget height is both panel heights plus vertical padding; with padding 10, sensors 40
		/// and relays 0 it becomes 50 and stays visible, while sensors 8 would hide it because 8 is
		/// not above 10.
		/// </summary>
		private void setEquipmentMonitorViewSize()
		{
			_equipmentMonitorView.IsVisible = _relayContainer.Height + _sensorContainer.Height
				> _equipmentMonitorView.Padding.Vertical;

			_equipmentMonitorView.Size =
				new Size(
					_equipmentMonitorView.Width,
					_relayContainer.Height +
					_sensorContainer.Height +
					_equipmentMonitorView.Padding.Vertical);
		}

		private void setInternalContainersHeightIfContainersVisible()
		{
			// Splits the usable height in half with integer division: max 210 and padding 10 give
			// half 100; sensors 60 and relays 80 keep content heights; sensors 60 and relays 300
			// give relays min(140, 300) = 140; both above 100 get 100 each.
			int sensorsMaxHeight = _sensorContainer.GetControlsContainerMaxHeight();
			int relaysMaxHeight = _relayContainer.GetControlsContainerMaxHeight();
			int widthContainer = _equipmentMonitorView.Width;
			int halfHeightContainer = (_equipmentMonitorView.MaximumSize.Height - _equipmentMonitorView.Padding.Vertical) / 2;

			if (sensorsMaxHeight <= halfHeightContainer && relaysMaxHeight <= halfHeightContainer)
			{
				// устанавливаем по высоте контента 
				_sensorContainer.Size = new Size(widthContainer, sensorsMaxHeight);
				_relayContainer.Size = new Size(widthContainer, relaysMaxHeight);

				return;
			}

			if (sensorsMaxHeight > halfHeightContainer && relaysMaxHeight > halfHeightContainer)
			{
				// обе панели большие поэтому устанавливаем по половинке высоты от вью
				_sensorContainer.Size = new Size(widthContainer, halfHeightContainer);
				_relayContainer.Size = new Size(widthContainer, halfHeightContainer);

				return;
			}

			// Exactly one panel exceeds the half. The small one gets its full height and the large
			// one the rest of the usable height, capped at its own maximum.
			if (sensorsMaxHeight <= halfHeightContainer)
			{
				// обе панели не помещаются но сенсоры меньше половины высоты вью, поэтому ставим равным максимальному
				_sensorContainer.Size = new Size(widthContainer, sensorsMaxHeight);

				// а в реле ставим высоту равную оставшемуся месту в равьюший
				_relayContainer.Size =
					new Size(
						widthContainer,
						Math.Min(_equipmentMonitorView.MaximumSize.Height - _equipmentMonitorView.Padding.Vertical - sensorsMaxHeight, relaysMaxHeight));

				return;
			}

			if (relaysMaxHeight <= halfHeightContainer)
			{
				// обе панели не помещаются но реле меньше половины высоты вью, поэтому в сенсоры ставим высоту равную оставшемуся месту
				_sensorContainer.Size =
					new Size(
						widthContainer,
						Math.Min(_equipmentMonitorView.MaximumSize.Height - _equipmentMonitorView.Padding.Vertical - relaysMaxHeight, sensorsMaxHeight));

				// а высоту реле ставим равной максимальной
				_relayContainer.Size = new Size(widthContainer, relaysMaxHeight);

				return;
			}
		}

		/// <summary>
		/// A video source change rebuilds everything immediately, not through the sampled subject.
		/// </summary>
		private void channel_VideoSourceChanged(object sender, EventArgs e)
		{
			refillEquipmentContainer();
		}

		private void channel_SelectedChanged(object sender, EventArgs e)
		{
			setVisibilityAndSize();
		}

		/// <summary>
		/// An empty camera gets no subscriptions, including the sampled rebuild, for this Start.
		/// </summary>
		private void subscribeToBusinessLayerProvider()
		{
			var camera = _channel.Camera;
			if (camera.IsEmpty)
			{
				return;
			}

			camera.ComponentChanged += camera_ComponentChanged;
			// The list is built only once and reused across restarts; camera_ComponentChanged
			// keeps it current.
			if (_components == null)
			{
				_components = getComponents(camera);
			}

			_components.ForEach(component => component.IsActivatedChanged += component_IsActivatedChanged);
			_cleanup.Add(Disposable.Create(() =>
			{
				camera.ComponentChanged -= camera_ComponentChanged;
				_components.ForEach(component =>
					component.IsActivatedChanged -= component_IsActivatedChanged);
			}));
			// Sample emits the latest notification at most once per 500 ms, so a burst of
			// component changes causes a single rebuild on the main observer.
			_cleanup.Add(
				_onRefillEquipmentContainer
					.Sample(TimeSpan.FromMilliseconds(500))
					.ObserveOnMain()
					.Subscribe(_ => { refillEquipmentContainer(); }));
		}

		/// <summary>
		/// Relays, rays and detectors, the latter passed through Traverse, are combined into one
		/// list in that order.
		/// </summary>
		private List<IBaseComponent> getComponents(ICameraAdapter camera)
		{
			return (camera.Relays.OfType<IBaseComponent>())
				.Concat(camera.Rays.OfType<IBaseComponent>())
				.Concat(camera.Camera.Detectors.Traverse().OfType<IBaseComponent>())
				.ToList();
		}

		private void camera_ComponentChanged(object sender, EventArgs e)
		{
			var camera = sender as ICameraAdapter;
			if (camera == null || camera.IsEmpty)
			{
				return;
			}

			// Only components not already in the previous list are subscribed, so existing ones
			// are not subscribed twice before the list is replaced.
			var newComponents = getComponents(camera);
			newComponents.Except(_components)
				.ToList()
				.ForEach(component =>
					component.IsActivatedChanged += component_IsActivatedChanged);
			_components = newComponents;
			_onRefillEquipmentContainer.OnNext(Unit.Default);
		}

		/// <summary>
		/// Queues a rebuild through the sampled subject instead of rebuilding on every activation
		/// change.
		/// </summary>
		private void component_IsActivatedChanged(object sender, EventArgs e)
		{
			_onRefillEquipmentContainer.OnNext(Unit.Default);
		}

		private void channel_BoundsChanged(object sender, EventArgs e)
		{
			setVisibilityAndSize();
		}

		private void controlsContainer_MaxSizeChanged(object sender, EventArgs e)
		{
			setVisibilityAndSize();
		}

		#endregion

		#region Закрытые поля

		private readonly SensorControllersManager _sensorControllers;
		private readonly RelayControllersManager _relayControllers;
		private readonly LinkControllersManager _linksControllers;
		private readonly IVideoChannel _channel;
		private readonly IVerticalContainer _sensorContainer;
		private readonly IVerticalContainer _linksContainer;
		private readonly IVerticalContainer _relayContainer;
		private readonly EquipmentMonitorFactory _equipmentMonitorFactory;
		private readonly Subject<Unit> _onRefillEquipmentContainer;
		private readonly IEquipmentView _equipmentView;

		/// <summary>
		/// Tracks the widget's current parent so its VisibleChanged subscription can be moved or
		/// removed.
		/// </summary>
		private IGraphicControl _equipmentViewParent;
		private EquipmentInfo _currentEquipmentInfo;
		/// <summary>
		/// Defaults to no flags, so nothing is shown until visibility is set.
		/// </summary>
		private EquipmentVisibility _equipmentVisibility;
		private IWidget _equipmentMonitorView;
		private SpringLayout _equipmentMonitorViewLayout;
		private bool _isStarted;
		/// <summary>
		/// Kept across Stop and Start; teardown unsubscribes from whatever list is current at that
		/// moment.
		/// </summary>
		private List<IBaseComponent> _components;
		/// <summary>
		/// Stays Size.Empty until UpdateFrameSize is first called.
		/// </summary>
		private Size _frameSize;

		/// <summary>
		/// Replaced on each Start and disposed by Stop and Dispose.
		/// </summary>
		private CompositeDisposable _cleanup = new CompositeDisposable();

		#endregion
	}
}
