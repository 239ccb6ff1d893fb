using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Events
{
  // The enums below are those of the descriptor (Events.g.cs leaves them to this file), with the further
  // names the system-event and layout classes use for the same values.
  public sealed partial class IpDeviceStateChangedEvent
  {
    public static partial class Types
    {
      public enum State {
        [pbr::OriginalName("IPDS_CONNECTED")] IpdsConnected = 0,
        [pbr::OriginalName("IPDS_IPINT_INTERNAL_FAILURE")] IpdsIpintInternalFailure = 1,
        [pbr::OriginalName("IPDS_DISCONNECTED")] IpdsDisconnected = 2,
        [pbr::OriginalName("IPDS_SIGNAL_RESTORED")] IpdsSignalRestored = 3,
        [pbr::OriginalName("IPDS_SIGNAL_LOST")] IpdsSignalLost = 4,
        [pbr::OriginalName("IPDS_AUTHORIZATION_FAILED")] IpdsAuthorizationFailed = 5,
        [pbr::OriginalName("IPDS_ACCEPT_SETTINGS_FAILURE")] IpdsAcceptSettingsFailure = 6,
        [pbr::OriginalName("IPDS_REBOOTED")] IpdsRebooted = 7,
        [pbr::OriginalName("IPDS_NETWORK_FAILURE")] IpdsNetworkFailure = 8,
        [pbr::OriginalName("IPDS_CONNECTION_ERROR")] IpdsConnectionError = 9,
        [pbr::OriginalName("IPDS_SERIAL_NUMBER_VALIDATION_FAILED")] IpdsSerialNumberValidationFailed = 10,
        [pbr::OriginalName("IPDS_DEVICE_CONFIGURATION_CHANGED")] IpdsDeviceConfigurationChanged = 11,
        [pbr::OriginalName("IPDS_ALL_CONSUMERS_DISCONNECTED")] IpdsAllConsumersDisconnected = 12,
        [pbr::OriginalName("IPDS_NOT_ENOUGH_BANDWIDTH")] IpdsNotEnoughBandwidth = 13,
        [pbr::OriginalName("IPDS_CONNECTED", PreferredAlias = false)] Online = 0,
        [pbr::OriginalName("IPDS_DISCONNECTED", PreferredAlias = false)] Offline = 2,
        [pbr::OriginalName("IPDS_AUTHORIZATION_FAILED", PreferredAlias = false)] Unauthorized = 5,
        [pbr::OriginalName("IPDS_CONNECTED", PreferredAlias = false)] Connected = 0,
        [pbr::OriginalName("IPDS_DISCONNECTED", PreferredAlias = false)] Disconnected = 2,
        [pbr::OriginalName("IPDS_IPINT_INTERNAL_FAILURE", PreferredAlias = false)] InternalFailure = 1,
        [pbr::OriginalName("IPDS_SIGNAL_RESTORED", PreferredAlias = false)] SignalRestored = 3,
        [pbr::OriginalName("IPDS_SIGNAL_LOST", PreferredAlias = false)] SignalLost = 4,
        [pbr::OriginalName("IPDS_AUTHORIZATION_FAILED", PreferredAlias = false)] AuthorizationFailed = 5,
        [pbr::OriginalName("IPDS_ACCEPT_SETTINGS_FAILURE", PreferredAlias = false)] AcceptSettingsFailure = 6,
        [pbr::OriginalName("IPDS_REBOOTED", PreferredAlias = false)] Rebooted = 7,
        [pbr::OriginalName("IPDS_NETWORK_FAILURE", PreferredAlias = false)] NetworkFailure = 8,
        [pbr::OriginalName("IPDS_SERIAL_NUMBER_VALIDATION_FAILED", PreferredAlias = false)] SerialNumberValidationFailed = 10,
        // The event board's name (119 IpDeviceStateChangedSystemEventFilter) for a connection error
        [pbr::OriginalName("IPDS_CONNECTION_ERROR", PreferredAlias = false)] Unknown = 9,
        // older contract's names, for its callers (038 IpDeviceStateChangedSystemEvent.cs)
        [pbr::OriginalName("IPDS_FAN_FAILURE")] FanFailure = 14,
        [pbr::OriginalName("IPDS_FAN_RESTORED")] FanRestored = 15,
        [pbr::OriginalName("IPDS_TEMPERATURE_WARNING")] TemperatureWarning = 16,
        [pbr::OriginalName("IPDS_TEMPERATURE_WARNING_RESTORED")] TemperatureWarningRestored = 17,
        [pbr::OriginalName("IPDS_TEMPERATURE_CRITICAL")] TemperatureCritical = 18,
        [pbr::OriginalName("IPDS_TEMPERATURE_CRITICAL_RESTORED")] TemperatureCriticalRestored = 19,
      }
    }
  }

  public sealed partial class PTZEvent
  {
    public static partial class Types
    {
      public enum Reason {
        [pbr::OriginalName("PER_ENTERED_PRESET")] PerEnteredPreset = 0,
        [pbr::OriginalName("PER_MANUAL_CONTROL")] PerManualControl = 1,
        [pbr::OriginalName("PER_CANNOT_ENTER_PRESET")] PerCannotEnterPreset = 2,
        [pbr::OriginalName("PER_CANNOT_ENTER_PRESET", PreferredAlias = false)] Fail = 2,
        [pbr::OriginalName("PER_ENTERED_PRESET", PreferredAlias = false)] PresetMoved = 0,
        [pbr::OriginalName("PER_MANUAL_CONTROL", PreferredAlias = false)] ManualMoved = 1,
        [pbr::OriginalName("PER_CANNOT_ENTER_PRESET", PreferredAlias = false)] PresetError = 2,
      }
    }
  }

  public sealed partial class LayoutsChangedEvent
  {
    public static partial class Types
    {
      public enum ChangeAction {
        [pbr::OriginalName("CHANGE_ACTION_UNSPECIFIED")] Unspecified = 0,
        [pbr::OriginalName("CHANGED")] Changed = 1,
        [pbr::OriginalName("REMOVED")] Removed = 2,
        [pbr::OriginalName("SHARING_STOPPED")] SharingStopped = 6,
        [pbr::OriginalName("ORDER")] Order = 3,
        [pbr::OriginalName("IMAGE_CHANGED")] ImageChanged = 4,
        [pbr::OriginalName("IMAGE_REMOVED")] ImageRemoved = 5,
        [pbr::OriginalName("CHANGED", PreferredAlias = false)] Modified = 1,
        [pbr::OriginalName("REMOVED", PreferredAlias = false)] Deleted = 2,
        [pbr::OriginalName("ORDER", PreferredAlias = false)] Reorder = 3,
        [pbr::OriginalName("SHARING_STOPPED", PreferredAlias = false)] Unshare = 6,
        [pbr::OriginalName("REMOVED", PreferredAlias = false)] LayoutRemoved = 2,
        // older contract's name, for its callers (038 DomainComponentCollections.ComponentChangesLayoutsAndMaps.cs)
        [pbr::OriginalName("RESET_ALL")] Resetall = 7,
      }
    }
  }

  public sealed partial class CommonDeviceChangedEvent
  {
    public static partial class Types
    {
      public enum ChangeAction {
        [pbr::OriginalName("CHANGE_ACTION_UNSPECIFIED")] Unspecified = 0,
        [pbr::OriginalName("ADDED")] Added = 1,
        [pbr::OriginalName("REMOVED")] Removed = 2,
        [pbr::OriginalName("CHANGED")] Changed = 3,
        [pbr::OriginalName("REMOVED", PreferredAlias = false)] Delete = 2,
      }
    }
  }

  public sealed partial class AcfaComponentChangedEvent
  {
    public static partial class Types
    {
      public enum ChangeAction {
        [pbr::OriginalName("CHANGE_ACTION_UNSPECIFIED")] Unspecified = 0,
        [pbr::OriginalName("ADDED")] Added = 1,
        [pbr::OriginalName("REMOVED")] Removed = 2,
        [pbr::OriginalName("CHANGED")] Changed = 3,
        [pbr::OriginalName("REMOVED", PreferredAlias = false)] Remove = 2,
        [pbr::OriginalName("CHANGED", PreferredAlias = false)] Updated = 3,
      }
    }
  }

  public sealed partial class IntegrityEvent
  {
    public static partial class Types
    {
      public enum EState {
        [pbr::OriginalName("SI_UNKNOWN")] SiUnknown = 0,
        [pbr::OriginalName("SI_COMPROMISED")] SiCompromised = 1,
        [pbr::OriginalName("SI_TRUSTED")] SiTrusted = 2,
        [pbr::OriginalName("SI_COMPROMISED", PreferredAlias = false)] Compromised = 1,
        [pbr::OriginalName("SI_TRUSTED", PreferredAlias = false)] Trusted = 2,
      }
    }
  }

  public sealed partial class CameraArmStateEvent
  {
    public static partial class Types
    {
      public enum ECameraArmState {
        [pbr::OriginalName("CS_Disarm")] CsDisarm = 0,
        [pbr::OriginalName("CS_Arm")] CsArm = 1,
        [pbr::OriginalName("CS_ArmPrivate")] CsArmPrivate = 2,
        [pbr::OriginalName("CS_Disarm", PreferredAlias = false)] Disarm = 0,
        [pbr::OriginalName("CS_Arm", PreferredAlias = false)] Arm = 1,
        [pbr::OriginalName("CS_ArmPrivate", PreferredAlias = false)] ArmPrivate = 2,
        [pbr::OriginalName("CS_Disarm", PreferredAlias = false)] Disarmed = 0,
        [pbr::OriginalName("CS_Arm", PreferredAlias = false)] Armed = 1,
        [pbr::OriginalName("CS_ArmPrivate", PreferredAlias = false)] Private = 2,
      }
    }
  }

  public sealed partial class StateControlStateChangeEvent
  {
    public static partial class Types
    {
      public enum SCSwitch {
        [pbr::OriginalName("ON")] On = 0,
        [pbr::OriginalName("OFF")] Off = 1,
        [pbr::OriginalName("ON", PreferredAlias = false)] Switch1 = 0,
        [pbr::OriginalName("OFF", PreferredAlias = false)] Switch2 = 1,
      }
    }
  }
  public sealed partial class CameraChangedEvent
  {
    public static partial class Types
    {
      public enum ChangeAction {
        [pbr::OriginalName("CHANGE_ACTION_UNSPECIFIED")] Unspecified = 0,
        [pbr::OriginalName("ADDED")] Added = 1,
        [pbr::OriginalName("REMOVED")] Removed = 2,
        [pbr::OriginalName("CHANGED")] Changed = 3,
        [pbr::OriginalName("CHANGED", PreferredAlias = false)] Updated = 3,
      }
    }
  }

  public sealed partial class ComponentChangedEvent
  {
    public static partial class Types
    {
      public enum ChangeAction {
        [pbr::OriginalName("CHANGE_ACTION_UNSPECIFIED")] Unspecified = 0,
        [pbr::OriginalName("ADDED")] Added = 1,
        [pbr::OriginalName("REMOVED")] Removed = 2,
        [pbr::OriginalName("CHANGED")] Changed = 3,
        [pbr::OriginalName("CHANGED", PreferredAlias = false)] Modified = 3,
      }
    }
  }

  public sealed partial class HostStatus
  {
    public static partial class Types
    {
      public enum EHostState {
        [pbr::OriginalName("HOST_STARTED")] HostStarted = 0,
        [pbr::OriginalName("HOST_STOPPED")] HostStopped = 1,
        [pbr::OriginalName("HOST_CRASHED")] HostCrashed = 2,
        [pbr::OriginalName("HOST_ALIEN")] HostAlien = 3,
        [pbr::OriginalName("HOST_FORBIDDEN")] HostForbidden = 4,
        [pbr::OriginalName("HOST_UNKNOWN_STATE")] HostUnknownState = 5,
        [pbr::OriginalName("HOST_STARTED", PreferredAlias = false)] On = 0,
        [pbr::OriginalName("HOST_STOPPED", PreferredAlias = false)] Off = 1,
        // older contract's name, for its callers (111 Devices/DomainDeviceTreeBuilder.cs: the signal on which the
        // devices tab reloads the domain's unattached hosts)
        [pbr::OriginalName("HOST_SIGNAL")] Signal = 6,
        // 017 ConfigurationServiceProxy.ChangeProcessing.cs: a node that has started (alias), and one still starting (older contract's name)
        [pbr::OriginalName("HOST_STARTED", PreferredAlias = false)] Started = 0,
        [pbr::OriginalName("HOST_STARTING")] Starting = 7,
      }
    }
  }
}
