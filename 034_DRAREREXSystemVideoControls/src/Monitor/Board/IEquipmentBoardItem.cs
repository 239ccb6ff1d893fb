/*
 * Adapts two kinds of equipment, an ACFA device and an IO ray or relay component, to one
 * IEquipmentBoardItem shape of names, status text, filter states, icons and popup menu. Names are
 * fixed in each constructor, while states, status text and icons are read from the wrapped objects
 * each time they are asked for. Attach subscribes to the source's change events and re-raises them
 * as StatesChanged and IconsChanged with the board item as sender; Detach removes the same
 * handlers, so the two calls belong in pairs. For ACFA items, icons come from per-state materials
 * that EnsureStatusIconsAsync loads, and TryGetStatusIcons yields nothing until every state has
 * one. IO items build a map icon resource name from on/off, arm and activation state and render it
 * synchronously.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

using Norvivio.Bl.Acfa;
using UiContracts = DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.System.Video.Controls.Monitor.Board
{
	/// <summary>
	/// Immutable pair of a state id and name, used as one entry of an item's FilterStates; neither
	/// value is checked for null.
	/// </summary>
	public sealed class EquipmentBoardStateKey
	{
		public EquipmentBoardStateKey(string id, string name)
		{
			Id = id;
			Name = name;
		}

		public string Id { get; }

		public string Name { get; }
	}

	/// <summary>
	/// Wraps one IDevice; only the constructor's arguments and the device's type data are copied,
	/// everything state-related is read live from the device.
	/// </summary>
	public sealed class AcfaEquipmentBoardItem : IEquipmentBoardItem
	{
		private static readonly DRAREREX.Framework.BaseUtils.Logging.ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<AcfaEquipmentBoardItem>();

		private readonly IDevice _device;
		private readonly IReadOnlyList<EquipmentBoardStateKey> _filterStates;

		public AcfaEquipmentBoardItem(
			IDevice device,
			string vendorName,
			string vendorDisplayName,
			string headDeviceAccessPoint,
			string componentTypeDisplayName,
			IEnumerable<State> allTypeStates)
		{
			_device = Guard.ArgumentNotNull(device, "device");
			VendorName = vendorName ?? string.Empty;
			// Display name falls back to the plain vendor name and then to empty, e.g. (null, "V")
			// gives "V".
			VendorDisplayName = vendorDisplayName ?? vendorName ?? string.Empty;
			HeadDeviceAccessPoint = headDeviceAccessPoint ?? string.Empty;
			ComponentTypeName = device.Component?.ObjectType?.Name ?? string.Empty;
			// ComponentTypeName has already been defaulted to empty, so this and
			// ComponentTypeDisplayName are never null.
			ComponentTypeDisplayName = componentTypeDisplayName ?? ComponentTypeName;
			ModelName = device.DeviceType?.Name ?? string.Empty;
			ModelDisplayName = device.DeviceType?.DisplayName ?? ModelName;
			// The type's states are snapshotted into a list once; a null sequence gives an empty
			// list, and later changes to the source are not seen.
			_filterStates = (allTypeStates ?? Enumerable.Empty<State>())
				.Select(state => new EquipmentBoardStateKey(state.Id, state.Name))
				.ToList();
		}

		public IDevice Device => _device;

		public IComponentIdentity Identity => _device.Identity;

		public string DisplayName => _device.Identity?.DisplayIdWithName ?? string.Empty;

		public string NodeName => _device.NodeName ?? string.Empty;

		public string VendorName { get; }

		public string VendorDisplayName { get; }

		public string ModelName { get; }

		public string ModelDisplayName { get; }

		public string ComponentTypeName { get; }

		public string ComponentTypeDisplayName { get; }

		public string HeadDeviceAccessPoint { get; }

		public bool StatesLoaded => _device.StatesLoaded;

		public string StatusText
		{
			get
			{
				// Empty until the device reports its states loaded; then the state display names
				// are sorted and passed to JoinToString with a ", " separator.
				return _device.StatesLoaded
					? (_device.States ?? Enumerable.Empty<DRAREREX.BusinessLayer.Contracts.Visualization.IStateInfo>())
						.OrderBy(state => state.DisplayName)
						.Select(state => state.DisplayName)
						.JoinToString(", ", false)
					: string.Empty;
			}
		}

		public IReadOnlyList<EquipmentBoardStateKey> FilterStates => _filterStates;

		public event EventHandler StatesChanged;
		public event EventHandler IconsChanged;

		public object DragDropData => _device;

		/// <summary>
		/// Each call adds handlers again, so attaching twice without Detach raises each event
		/// twice.
		/// </summary>
		public void Attach()
		{
			_device.StatesChanged += device_StatesChanged;
			_device.VisualizationChanged += device_VisualizationChanged;
		}

		public void Detach()
		{
			_device.StatesChanged -= device_StatesChanged;
			_device.VisualizationChanged -= device_VisualizationChanged;
		}

		/// <summary>
		/// Matches selected ids against the device states' Name, not DisplayName; non-string
		/// entries are dropped, and an empty or all non-string selection returns false.
		/// </summary>
		public bool HasAnySelectedState(IEnumerable<object> selectedStateIds)
		{
			if (!_device.StatesLoaded || _device.States == null || selectedStateIds == null)
			{
				return false;
			}

			string[] selected = selectedStateIds.OfType<string>().ToArray();
			if (selected.Length == 0)
			{
				return false;
			}

			return _device.States.Any(state => state.Name.In(selected));
		}

		public bool IsOnMap(IEnumerable<IMap> maps)
		{
			return _device.IsOnMap(maps);
		}

		public Task<IEnumerable<UiContracts.IItem>> GetPopupMenuAsync(CancellationToken token)
		{
			return _device.GetPopupMenuAsync(null, token);
		}

		/// <summary>
		/// All or nothing: one entry per state, in the same display-name order as StatusText, and
		/// if any state has no material the whole result is false. For example, three states with
		/// two materials give false, and zero states give false too.
		/// </summary>
		public bool TryGetStatusIcons(out IEnumerable<object> icons)
		{
			if (!_device.StatesLoaded)
			{
				icons = null;
				return false;
			}

			var images = _device.States
				.OrderBy(state => state.DisplayName)
				.Select(state => (object)(_device.TryGetMaterial(state, out string iconResourceName)
					? new WidgetResourceImage(iconResourceName, true, false)
					: null))
				.ToList();

			if (images.Count > 0 && images.All(image => image != null))
			{
				icons = images;
				return true;
			}

			icons = null;
			return false;
		}

		/// <summary>
		/// Sets up visualization, then loads each state's material in turn; IconsChanged is raised
		/// only after the loop completes without cancellation, so listeners can call
		/// TryGetStatusIcons again. Because of ConfigureAwait(false), the event may be raised on a
		/// thread-pool thread.
		/// </summary>
		public async Task EnsureStatusIconsAsync(CancellationToken token)
		{
			if (!_device.StatesLoaded)
			{
				return;
			}

			try
			{
				await _device.SetupVisualizationAsync(token).ConfigureAwait(false);
				// Cancellation here and inside the loop ends the method silently, with no event
				// raised.
				if (token.IsCancellationRequested || !_device.VisualizationLoaded)
				{
					return;
				}

				foreach (var state in _device.States)
				{
					if (token.IsCancellationRequested)
					{
						return;
					}

					await _device.LoadMaterialAsync(state, token).ConfigureAwait(false);
				}

				IconsChanged?.Invoke(this, EventArgs.Empty);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Can't update ACFA status icons");
			}
		}

		/// <summary>
		/// Re-raised with this item as sender, so subscribers see the board item rather than the
		/// device.
		/// </summary>
		private void device_StatesChanged(object sender, EventArgs e)
		{
			StatesChanged?.Invoke(this, EventArgs.Empty);
		}

		private void device_VisualizationChanged(object sender, EventArgs e)
		{
			IconsChanged?.Invoke(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Wraps a ray (sensor) or relay component. When the component implements both, _isRelay is
	/// true, so it is handled as a relay everywhere.
	/// </summary>
	public sealed class IoEquipmentBoardItem : IEquipmentBoardItem
	{
		private static readonly DRAREREX.Framework.BaseUtils.Logging.ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<IoEquipmentBoardItem>();

		private const int STATUS_ICON_SIZE = 24;
		private const string STATE_ON_ID = "On";
		private const string STATE_OFF_ID = "Off";
		private const string MAP_STATE_UNPINNED = "Unpinned";
		private const string MAP_STATE_NORMAL = "Normal";
		private const string MAP_STATE_INACTIVE = "Inactive";
		private const string MAP_STATE_TRIGGERED = "Triggered";
		private const string MAP_STATE_NOT_TRIGGERED = "NotTriggered";
		private const string MAP_STATE_ARMED = "Armed";
		private const string MAP_STATE_DISARMED = "Disarmed";
		private const string MAP_RELAY_ON = "Relay_On";
		private const string MAP_RELAY_OFF = "Relay_Off";

		/// <summary>
		/// Shared by all IO items; the ids "On" and "Off" are exactly what HasAnySelectedState
		/// compares against.
		/// </summary>
		private static readonly IReadOnlyList<EquipmentBoardStateKey> IO_FILTER_STATES = new List<EquipmentBoardStateKey>
		{
			new EquipmentBoardStateKey(STATE_ON_ID, StringResources.EquipmentPanel_IoState_On),
			new EquipmentBoardStateKey(STATE_OFF_ID, StringResources.EquipmentPanel_IoState_Off)
		};

		private readonly IEquipmentComponent _component;
		private readonly ICameraAdapter _cameraParent;
		private readonly IRay _ray;
		private readonly IRelay _relay;
		private readonly bool _isRelay;

		public IoEquipmentBoardItem(IEquipmentComponent component, IComponentAdapter parent)
		{
			_component = Guard.ArgumentNotNull(component, "component");
			Guard.ArgumentNotNull(parent, "parent");
			// A parent that is not a camera adapter leaves this null, which isArmed treats as
			// armed and Attach skips.
			_cameraParent = parent as ICameraAdapter;
			_ray = component as IRay;
			_relay = component as IRelay;
			_isRelay = _relay != null;

			if (_ray == null && _relay == null)
			{
				throw new ArgumentException("Component must be IRay or IRelay.", "component");
			}

			Identity = component.Identity;
			DisplayName = component.Identity?.DisplayIdWithName ?? ((IFriendlyNamedComponent)component).DisplayName ?? string.Empty;
			NodeName = parent.NodeName ?? string.Empty;
			// Parent name plus a trailing slash, e.g. "Cam1" gives "Cam1/", and a null name gives
			// "/".
			HeadDeviceAccessPoint = (parent.Name ?? string.Empty) + "/";

			var deviceIdentity = parent.Identity as IDeviceIdentity;
			// Uses the identity's Vendor only when the parent identity is an IDeviceIdentity with
			// a non-empty vendor; otherwise it falls back to the parent's name.
			VendorName = string.IsNullOrEmpty(deviceIdentity?.Vendor) ? parent.Name ?? string.Empty : deviceIdentity.Vendor;
			VendorDisplayName = VendorName;
			// Same pattern for the model, falling back to the parent's display name, then its
			// name, then empty.
			ModelName = string.IsNullOrEmpty(deviceIdentity?.Model) ? parent.DisplayName ?? parent.Name ?? string.Empty : deviceIdentity.Model;
			ModelDisplayName = ModelName;
			if (_isRelay)
			{
				ComponentTypeName = (string)UnitType.Relay;
				ComponentTypeDisplayName = StringResources.NGPObject_Relay_DefaultDisplayName;
			}
			else
			{
				ComponentTypeName = (string)UnitType.Ray;
				ComponentTypeDisplayName = StringResources.NGPObject_Sensor_DefaultDisplayName;
			}
		}

		public IComponentIdentity Identity { get; }

		public string DisplayName { get; }

		public string NodeName { get; }

		public string VendorName { get; }

		public string VendorDisplayName { get; }

		public string ModelName { get; }

		public string ModelDisplayName { get; }

		public string ComponentTypeName { get; }

		public string ComponentTypeDisplayName { get; }

		public string HeadDeviceAccessPoint { get; }

		/// <summary>
		/// IO state is read synchronously from the component, so there is nothing to wait for.
		/// </summary>
		public bool StatesLoaded => true;

		public string StatusText => isOn() ? StringResources.EquipmentPanel_IoState_On : StringResources.EquipmentPanel_IoState_Off;

		public IReadOnlyList<EquipmentBoardStateKey> FilterStates => IO_FILTER_STATES;

		public event EventHandler StatesChanged;
		public event EventHandler IconsChanged;

		public object DragDropData => _component;

		/// <summary>
		/// Relays only need their own switch events; rays also listen to the camera's arm state
		/// because it changes the sensor icon.
		/// </summary>
		public void Attach()
		{
			if (_isRelay)
			{
				_relay.StateChanged += component_StateChanged;
				return;
			}

			_ray.StateChanged += component_StateChanged;
			if (_cameraParent != null)
			{
				_cameraParent.ArmStateChanged += parent_ArmStateChanged;
			}
		}

		public void Detach()
		{
			if (_isRelay)
			{
				_relay.StateChanged -= component_StateChanged;
				return;
			}

			_ray.StateChanged -= component_StateChanged;
			if (_cameraParent != null)
			{
				_cameraParent.ArmStateChanged -= parent_ArmStateChanged;
			}
		}

		/// <summary>
		/// Maps the live on/off value to "On" or "Off" and checks it against the string entries,
		/// e.g. a switched-on relay with selection {"On"} returns true.
		/// </summary>
		public bool HasAnySelectedState(IEnumerable<object> selectedStateIds)
		{
			if (selectedStateIds == null)
			{
				return false;
			}

			string currentStateId = isOn() ? STATE_ON_ID : STATE_OFF_ID;
			return currentStateId.In(selectedStateIds.OfType<string>().ToArray());
		}

		public bool IsOnMap(IEnumerable<IMap> maps)
		{
			return MapHelper.IsOnMap(_component.Name, maps);
		}

		/// <summary>
		/// The menu is built synchronously. The empty ItemDescription is added only when the
		/// show-on-map item precedes the relay toggle.
		/// </summary>
		public Task<IEnumerable<UiContracts.IItem>> GetPopupMenuAsync(CancellationToken token)
		{
			var menu = new List<UiContracts.IItem>();
			if (MapHelper.TryCreateShowOnMapMenuItem(_component.Name, null, out var showItem))
			{
				menu.Add(showItem);
			}

			if (_isRelay)
			{
				if (menu.Count > 0)
				{
					menu.Add(new ItemDescription());
				}

				// The title reflects the switch state when the menu is built, not when the action
				// runs.
				string title = _relay.GetCurrentSwitch() ? StringResources.MenuItem_TurnOffRelay : StringResources.MenuItem_TurnOnRelay;
				menu.Add(new ItemDescription(title, new MenuDescription
				{
					Action = async () =>
					{
						try
						{
							await _relay.SwitchStateAsync().ConfigureAwait(false);
						}
						catch (Exception ex)
						{
							Log.Error(ex, "Failed to switch relay " + _relay.Name);
						}
					}
				}));
			}

			return Task.FromResult<IEnumerable<UiContracts.IItem>>(menu);
		}

		/// <summary>
		/// Renders the resource named by getMapIconResourceName at 24x24 through the located
		/// IResourceManager; a missing manager or an empty image gives false.
		/// </summary>
		public bool TryGetStatusIcons(out IEnumerable<object> icons)
		{
			icons = null;
			var resourceManager = ServiceLocator.GetInstance<IResourceManager>();
			if (resourceManager == null)
			{
				return false;
			}

			var image = resourceManager.GetSvgResource(STATUS_ICON_SIZE, STATUS_ICON_SIZE, getMapIconResourceName(), null);
			if (image == null || UiContracts.BitmapWrapperExtensions.IsNullOrEmpty(image))
			{
				return false;
			}

			icons = new object[]
			{
				new WidgetBitmap(image, false)
			};
			return true;
		}

		/// <summary>
		/// Icons are rendered on demand in TryGetStatusIcons, so nothing is preloaded.
		/// </summary>
		public Task EnsureStatusIconsAsync(CancellationToken token)
		{
			return Task.CompletedTask;
		}

		private bool isOn()
		{
			return _isRelay ? _relay.GetCurrentSwitch() : _ray.GetCurrentState();
		}

		private bool isArmed()
		{
			// With no camera parent, the sensor counts as armed.
			return _cameraParent == null || _cameraParent.IsArmed;
		}

		private string getActiveStateSuffix()
		{
			return ((IActivatedComponent)_component).IsActivated ? MAP_STATE_NORMAL : MAP_STATE_INACTIVE;
		}

		/// <summary>
		/// For example, an activated relay that is on gives
		/// "Map.Entities.Relay.Unpinned_Relay_On_Normal", and an inactive, triggered sensor without
		/// a camera parent gives "Map.Entities.Sensor.Armed_Triggered_Unpinned_Inactive".
		/// </summary>
		private string getMapIconResourceName()
		{
			if (_isRelay)
			{
				string relayState = isOn() ? MAP_RELAY_ON : MAP_RELAY_OFF;
				return string.Concat("Map.Entities.Relay.Unpinned_", relayState, "_", getActiveStateSuffix());
			}

			string armed = isArmed() ? MAP_STATE_ARMED : MAP_STATE_DISARMED;
			string triggered = isOn() ? MAP_STATE_TRIGGERED : MAP_STATE_NOT_TRIGGERED;
			return string.Concat(
				"Map.Entities.Sensor.",
				armed,
				"_",
				triggered,
				"_Unpinned_",
				getActiveStateSuffix());
		}

		/// <summary>
		/// On/off drives both the status text and the icon name, so both events fire.
		/// </summary>
		private void component_StateChanged(object sender, StateChangeEventArgs e)
		{
			StatesChanged?.Invoke(this, EventArgs.Empty);
			IconsChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Arm state changes only the icon name, but StatesChanged is raised as well.
		/// </summary>
		private void parent_ArmStateChanged(object sender, EventArgs e)
		{
			IconsChanged?.Invoke(this, EventArgs.Empty);
			StatesChanged?.Invoke(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Common contract of board entries; Attach and Detach bracket event delivery, and
	/// EnsureStatusIconsAsync may be needed before TryGetStatusIcons succeeds.
	/// </summary>
	public interface IEquipmentBoardItem
	{
		IComponentIdentity Identity { get; }

		string DisplayName { get; }

		string NodeName { get; }

		string VendorName { get; }

		string VendorDisplayName { get; }

		string ModelName { get; }

		string ModelDisplayName { get; }

		string ComponentTypeName { get; }

		string ComponentTypeDisplayName { get; }

		string HeadDeviceAccessPoint { get; }

		bool StatesLoaded { get; }

		string StatusText { get; }

		IReadOnlyList<EquipmentBoardStateKey> FilterStates { get; }

		event EventHandler StatesChanged;

		event EventHandler IconsChanged;

		object DragDropData { get; }

		void Attach();

		void Detach();

		bool HasAnySelectedState(IEnumerable<object> selectedStateIds);

		bool IsOnMap(IEnumerable<IMap> maps);

		Task<IEnumerable<UiContracts.IItem>> GetPopupMenuAsync(CancellationToken token);

		bool TryGetStatusIcons(out IEnumerable<object> icons);

		Task EnsureStatusIconsAsync(CancellationToken token);
	}
}
