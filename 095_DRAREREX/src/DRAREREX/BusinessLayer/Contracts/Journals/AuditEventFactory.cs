/*
 * Builds AuditEvent records for the audit journal. Each public Create method picks an operation
 * type and fills a string-keyed parameter map for the object acted on. That map usually starts
 * from a host entry and adds device, archive, detector, notifier or domain names, and setup
 * methods append a Setting as property, setting and value entries. createEvent then merges in the
 * current user's name, first role, and this machine's IPv4 and MAC address lists.
 * createEventWithoutCurrentUser turns the merged map into a timestamped event, and every key in
 * one event must be unique because both Add and ToDictionary reject duplicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Journals
{
	/// <summary>
	/// Holds no per-event state; its only field is the security manager, queried anew for each
	/// event, so one instance can serve many calls.
	/// </summary>
	public class AuditEventFactory
	{
		/// <summary>
		/// The security manager is kept and read on every createEvent call, so each event records
		/// whoever is the current user when the event is built, not when the factory was
		/// constructed.
		/// </summary>
		public AuditEventFactory(ISecurityManager securityManager)
		{
			_securityManager = securityManager.ArgumentNotNull("securityManager");
		}

		/// <summary>
		/// Login and logout carry only the host entry plus the user entries that createEvent
		/// appends.
		/// </summary>
		public AuditEvent CreateUserLoginEvent(string hostName)
		{
			return createEvent(AuditEvent.Types.EAuditEventType.AeUserLogin, createParametersWithHost(hostName));
		}
		public AuditEvent CreateUserLogoutEvent(string hostName)
		{
			return createEvent(AuditEvent.Types.EAuditEventType.AeUserLogout, createParametersWithHost(hostName));
		}
		/// <summary>
		/// The user recorded here is the name passed in, with an empty role, rather than the
		/// security manager's current user, so this event bypasses createEvent; the merged map
		/// holds host, user, role, ip_address and mac_address, none of which collide, so
		/// ToDictionary does not throw.
		/// </summary>
		public AuditEvent CreateUserLoginFailedEvent(string hostName, string userName)
		{
			var parameters = createParametersWithHost(hostName)
				.Concat(createParametersWithCurrentUser(userName, string.Empty))
				.ToDictionary(x => x.Key, y => y.Value);

			return createEventWithoutCurrentUser(AuditEvent.Types.EAuditEventType.AeUserLoginFailed, parameters);
		}
		/// <summary>
		/// Adds device and value to the archive's host and archive entries, with value holding the
		/// exported file name; Add throws on an existing key, so these keys must stay out of
		/// createParametersForArchive.
		/// </summary>
		public AuditEvent CreateExportEvent(string exportedFileName, string deviceName, string archiveName, string hostName)
		{
			var parameters = createParametersForArchive(archiveName, hostName);
			parameters.Add(DEVICE, deviceName);
			parameters.Add(VALUE, exportedFileName);

			return createEvent(AuditEvent.Types.EAuditEventType.AeMmexport, parameters);
		}
		public AuditEvent CreateArchiveEvent(string deviceName, string archiveName, string hostName)
		{
			var parameters = createParametersForArchive(archiveName, hostName);
			parameters.Add(DEVICE, deviceName);

			return createEvent(AuditEvent.Types.EAuditEventType.AeArchiveViewing, parameters);
		}
		public AuditEvent CreateCameraSelectionEvent(string deviceName, string hostName)
		{
			return createEvent(AuditEvent.Types.EAuditEventType.AeCameraViewing, createParametersForDevice(deviceName, hostName));
		}

		public AuditEvent CreatePTZControlEvent(string deviceName, string hostName)
		{
			return createEvent(AuditEvent.Types.EAuditEventType.AePtzControl, createParametersForDevice(deviceName, hostName));
		}

		/// <summary>
		/// Layout events carry no host entry, only the layout name plus the user entries added by
		/// createEvent; the four layout methods differ only in operation type.
		/// </summary>
		public AuditEvent CreateLayoutSelectionEvent(string layoutName)
		{
			var parameters = new Dictionary<string, string>();
			parameters.Add(LAYOUT, layoutName);

			return createEvent(AuditEvent.Types.EAuditEventType.AeLayoutViewing, parameters);
		}
		
		public AuditEvent CreateLayoutAddEvent(string layoutName)
		{
			var parameters = new Dictionary<string, string>();
			parameters.Add(LAYOUT, layoutName);

			return createEvent(AuditEvent.Types.EAuditEventType.AeLayoutAdd, parameters);
		}
		
		public AuditEvent CreateLayoutRemoveEvent(string layoutName)
		{
			var parameters = new Dictionary<string, string>();
			parameters.Add(LAYOUT, layoutName);

			return createEvent(AuditEvent.Types.EAuditEventType.AeLayoutRemove, parameters);
		}
		
		public AuditEvent CreateLayoutSetupEvent(string layoutName)
		{
			var parameters = new Dictionary<string, string>();
			parameters.Add(LAYOUT, layoutName);

			return createEvent(AuditEvent.Types.EAuditEventType.AeLayoutSetup, parameters);
		}

		/// <summary>
		/// start and end are stored exactly as given, under literal keys that have no matching
		/// constant.
		/// </summary>
		public AuditEvent CreateJournalExportEvent(string start, string end)
		{
			var parameters = new Dictionary<string, string>();
			parameters.Add("start", start);
			parameters.Add("end", end);

			return createEvent(AuditEvent.Types.EAuditEventType.AeJournalExport, parameters);
		}

		public AuditEvent CreateAlertRaiseEvent(string deviceName, string hostName)
		{
			return createEvent(AuditEvent.Types.EAuditEventType.AeAlertModeSetup, createParametersForDevice(deviceName, hostName));
		}
		public AuditEvent CreateAlertResolveEvent(AlertState.Types.ESeverity alert, string deviceName, string hostName)
		{
			// Alarm maps to Dangerous and Warning to Suspicious. Any other severity, including ones
			// added later, falls through to False.
			return createEvent(alert == AlertState.Types.ESeverity.SvAlarm
				? AuditEvent.Types.EAuditEventType.AeAlertDangerous
				: alert == AlertState.Types.ESeverity.SvWarning
					? AuditEvent.Types.EAuditEventType.AeAlertSuspicious
					: AuditEvent.Types.EAuditEventType.AeAlertFalse,
				createParametersForDevice(deviceName, hostName));
		}
		public AuditEvent CreateAlertTakenEvent(string deviceName, string hostName)
		{
			return createEvent(AuditEvent.Types.EAuditEventType.AeAlertTaking, createParametersForDevice(deviceName, hostName));
		}

		public AuditEvent CreateDomainAddEvent(string domain, string hostName)
		{
			return createEvent(AuditEvent.Types.EAuditEventType.AeNodeIncluded, createParametersForDomain(domain, hostName));
		}
		public AuditEvent CreateDomainRemoveEvent(string domain, string hostName)
		{
			return createEvent(AuditEvent.Types.EAuditEventType.AeNodeExcluded, createParametersForDomain(domain, hostName));
		}

		public AuditEvent CreateArmedEvent(string deviceName, string hostName)
		{
			return createEvent(AuditEvent.Types.EAuditEventType.AeZoneArmed, createParametersForDevice(deviceName, hostName));
		}
		public AuditEvent CreateDisarmedEvent(string deviceName, string hostName)
		{
			return createEvent(AuditEvent.Types.EAuditEventType.AeZoneDisarmed, createParametersForDevice(deviceName, hostName));
		}

		/// <summary>
		/// The account being changed goes under obj_user and obj_role, so it does not collide with
		/// the user and role keys that createEvent adds for the person making the change.
		/// </summary>
		public AuditEvent CreateUserAddEvent(string userName, string roleName)
		{
			return createEvent(AuditEvent.Types.EAuditEventType.AeUserAdd, createParametersWithUser(userName, roleName));
		}
		public AuditEvent CreateUserRemoveEvent(string userName, string roleName)
		{
			return createEvent(AuditEvent.Types.EAuditEventType.AeUserRemove, createParametersWithUser(userName, roleName));
		}
		/// <summary>
		/// setting must not be null, because addSetting reads its fields directly; the same holds
		/// for every Setup method that calls addSetting unconditionally.
		/// </summary>
		public AuditEvent CreateUserSetupEvent(Setting setting, string userName, string roleName)
		{
			var parameters = createParametersWithUser(userName, roleName);
			addSetting(parameters, setting);

			return createEvent(AuditEvent.Types.EAuditEventType.AeUserSetup, parameters);
		}
		public AuditEvent CreateRoleAddEvent(string roleName)
		{
			return createEvent(AuditEvent.Types.EAuditEventType.AeRoleAdd, createParametersWithRole(roleName));
		}
		public AuditEvent CreateRoleRemoveEvent(string roleName)
		{
			return createEvent(AuditEvent.Types.EAuditEventType.AeRoleRemove, createParametersWithRole(roleName));
		}
		public AuditEvent CreateRoleSetupEvent(Setting setting, string roleName)
		{
			var parameters = createParametersWithRole(roleName);
			addSetting(parameters, setting);

			return createEvent(AuditEvent.Types.EAuditEventType.AeRoleSetup, parameters);
		}

		public AuditEvent CreateDeviceAddEvent(string deviceName, string hostName)
		{
			return createEvent(AuditEvent.Types.EAuditEventType.AeDeviceAdd, createParametersForDevice(deviceName, hostName));
		}
		public AuditEvent CreateDeviceRemoveEvent(string deviceName, string hostName)
		{
			return createEvent(AuditEvent.Types.EAuditEventType.AeDeviceRemove, createParametersForDevice(deviceName, hostName));
		}
		public AuditEvent CreateDeviceSetupEvent(Setting setting, string deviceName, string hostName)
		{
			var parameters = createParametersForDevice(deviceName, hostName);
			addSetting(parameters, setting);

			return createEvent(AuditEvent.Types.EAuditEventType.AeDeviceSetup, parameters);
		}
		/// <summary>
		/// The camera name is used both as the device entry and as the component entry, with
		/// componentType set to camera.
		/// </summary>
		public AuditEvent CreateCameraSetupEvent(Setting setting, string deviceName, string hostName)
		{
			var parameters = createParametersForComponent(COMPONENT_CAMERA, deviceName, deviceName, hostName);
			addSetting(parameters, setting);

			return createEvent(AuditEvent.Types.EAuditEventType.AeDeviceSetup, parameters);
		}
		/// <summary>
		/// Relay, ray, telemetry, microphone and speaker setups all log AeDeviceSetup and differ
		/// only in componentType; relay "R1" on device "D" gives host, device=D,
		/// componentType=relay, component=R1, then property, setting and value.
		/// </summary>
		public AuditEvent CreateRelaySetupEvent(Setting setting, string relayName, string deviceName, string hostName)
		{
			var parameters = createParametersForComponent(COMPONENT_RELAY, relayName, deviceName, hostName);
			addSetting(parameters, setting);

			return createEvent(AuditEvent.Types.EAuditEventType.AeDeviceSetup, parameters);
		}
		public AuditEvent CreateRaySetupEvent(Setting setting, string rayName, string deviceName, string hostName)
		{
			var parameters = createParametersForComponent(COMPONENT_RAY, rayName, deviceName, hostName);
			addSetting(parameters, setting);

			return createEvent(AuditEvent.Types.EAuditEventType.AeDeviceSetup, parameters);
		}
		public AuditEvent CreateTelemetrySetupEvent(Setting setting, string telemetryName, string deviceName, string hostName)
		{
			var parameters = createParametersForComponent(COMPONENT_TELEMETRY, telemetryName, deviceName, hostName);
			addSetting(parameters, setting);

			return createEvent(AuditEvent.Types.EAuditEventType.AeDeviceSetup, parameters);
		}
		public AuditEvent CreateMicrophoneSetupEvent(Setting setting, string micName, string deviceName, string hostName)
		{
			var parameters = createParametersForComponent(COMPONENT_MICROPHONE, micName, deviceName, hostName);
			addSetting(parameters, setting);

			return createEvent(AuditEvent.Types.EAuditEventType.AeDeviceSetup, parameters);
		}
		public AuditEvent CreateSpeakerSetupEvent(Setting setting, string speakerName, string deviceName, string hostName)
		{
			var parameters = createParametersForComponent(COMPONENT_SPEAKER, speakerName, deviceName, hostName);
			addSetting(parameters, setting);

			return createEvent(AuditEvent.Types.EAuditEventType.AeDeviceSetup, parameters);
		}

		public AuditEvent CreateArchiveAddEvent(string archiveName, string hostName)
		{
			return createEvent(AuditEvent.Types.EAuditEventType.AeArchiveAdd, createParametersForArchive(archiveName, hostName));
		}
		public AuditEvent CreateArchiveRemoveEvent(string archiveName, string hostName)
		{
			return createEvent(AuditEvent.Types.EAuditEventType.AeArchiveRemove, createParametersForArchive(archiveName, hostName));
		}
		public AuditEvent CreateArchiveSetupEvent(string value, string archiveName, string hostName)
		{
			var parameters = createParametersForArchive(archiveName, hostName);
			parameters.Add(VALUE, value);

			return createEvent(AuditEvent.Types.EAuditEventType.AeArchiveSetup, parameters);
		}
		/// <summary>
		/// The camera goes under the device key beside the archive, then the setting is appended;
		/// host, archive, device, property, setting and value are all distinct keys.
		/// </summary>
		public AuditEvent CreateCameraToArchiveBindingSetupEvent(Setting setting, string cameraName, string archiveName, string hostName)
		{
			var parameters = createParametersForArchive(archiveName, hostName);
			parameters.Add(DEVICE, cameraName);
			addSetting(parameters, setting);

			return createEvent(AuditEvent.Types.EAuditEventType.AeArchiveBindingSetup, parameters);
		}

		public AuditEvent CreateDetectorAddEvent(string detectorName, string deviceName, string hostName)
		{
			return createEvent(AuditEvent.Types.EAuditEventType.AeDetectorAdd, createParametersForDetector(detectorName, deviceName, hostName));
		}
		public AuditEvent CreateDetectorRemoveEvent(string detectorName, string deviceName, string hostName)
		{
			return createEvent(AuditEvent.Types.EAuditEventType.AeDetectorRemove, createParametersForDetector(detectorName, deviceName, hostName));
		}
		public AuditEvent CreateDetectorSetupEvent(Setting setting, string detectorName, string deviceName, string hostName)
		{
			var parameters = createParametersForDetector(detectorName, deviceName, hostName);
			addSetting(parameters, setting);

			return createEvent(AuditEvent.Types.EAuditEventType.AeDetectorSetup, parameters);
		}

		/// <summary>
		/// info must not be null; the flags in it decide both the parameter base and whether a
		/// macro or rule operation is logged.
		/// </summary>
		public AuditEvent CreateMacroEvent(MacroInfo info, bool remove, Setting setting = null)
		{
			AuditEvent.Types.EAuditEventType operation;

			IDictionary<string, string> parameters;
			// With a macro name the event has no host, device or detector entries at all, only
			// macro plus whatever is added below.
			if (!string.IsNullOrEmpty(info.Macro))
			{
				parameters = new Dictionary<string, string>()
				{
					{ AuditEventFactory.MACRO, info.Macro }
				};
			}
			else
			{
				// createParametersForDetector turns a null Device or Host into an empty string,
				// but a null Detector is stored as null.
				parameters = createParametersForDetector(info.Detector, info.Device, info.Host);
			}

			// A non-empty Rule switches to rule operations; remove wins over setting, a non-null
			// setting means Setup, otherwise Add. Rule "r", Macro "m", remove false and a setting
			// give AeRuleSetup with macro=m, autoRule=r, modifier=macro, then property, setting
			// and value.
			if (!string.IsNullOrEmpty(info.Rule))
			{
				parameters.Add(AuditEventFactory.AUTO_RULE, info.Rule);
				operation = remove
					? AuditEvent.Types.EAuditEventType.AeRuleRemove
					: setting != null
						? AuditEvent.Types.EAuditEventType.AeRuleSetup
						: AuditEvent.Types.EAuditEventType.AeRuleAdd;
				// modifier is set to the literal "macro" to record that the rule came with a macro
				// name rather than with detector entries.
				if (!string.IsNullOrEmpty(info.Macro))
				{
					parameters.Add(AuditEventFactory.MODIFIER, MACRO);
				}
			}
			else
			{
				operation = remove
					? AuditEvent.Types.EAuditEventType.AeMacroRemove
					: setting != null
						? AuditEvent.Types.EAuditEventType.AeMacroSetup
						: AuditEvent.Types.EAuditEventType.AeMacroAdd;
			}

			// The setting is optional here and only appended when present, unlike the other setup
			// methods.
			if (setting != null)
			{
				addSetting(parameters, setting);
			}

			return createEvent(operation, parameters);
		}

		public AuditEvent CreateNotifierAddEvent(string notifierName, string hostName)
		{
			return createEvent(AuditEvent.Types.EAuditEventType.AeNotifierAdd, createParametersForNotifier(notifierName, hostName));
		}
		public AuditEvent CreateExportAgentAddEvent(string notifierName, string hostName)
		{
			return createEvent(AuditEvent.Types.EAuditEventType.AeMmexportagentAdd, createParametersForNotifier(notifierName, hostName));
		}
		public AuditEvent CreateExportAgentRemoveEvent(string notifierName, string hostName)
		{
			return createEvent(AuditEvent.Types.EAuditEventType.AeMmexportagentRemove, createParametersForNotifier(notifierName, hostName));
		}
		public AuditEvent CreateNotifierRemoveEvent(string notifierName, string hostName)
		{
			return createEvent(AuditEvent.Types.EAuditEventType.AeNotifierRemove, createParametersForNotifier(notifierName, hostName));
		}
		public AuditEvent CreateNotifierSetupEvent(Setting setting, string notifierName, string hostName)
		{
			var parameters = createParametersForNotifier(notifierName, hostName);
			addSetting(parameters, setting);

			return createEvent(AuditEvent.Types.EAuditEventType.AeNotifierSetup, parameters);
		}
		public AuditEvent CreateExportAgentSetupEvent(Setting setting, string notifierName, string hostName)
		{
			var parameters = createParametersForNotifier(notifierName, hostName);
			addSetting(parameters, setting);

			return createEvent(AuditEvent.Types.EAuditEventType.AeMmexportagentSetup, parameters);
		}

		/// <summary>
		/// General settings carry no object entries, so the event holds just property, setting,
		/// value and the current-user entries.
		/// </summary>
		public AuditEvent CreateGeneralSetupEvent(Setting setting)
		{
			var parameters = new Dictionary<string, string>();
			addSetting(parameters, setting);

			return createEvent(AuditEvent.Types.EAuditEventType.AeGeneralSetup, parameters);
		}

		/// <summary>
		/// Builds on the device map, so host and device come first and a null device name becomes
		/// an empty string.
		/// </summary>
		private IDictionary<string, string> createParametersForComponent(string componentType, string componentName, string deviceName, string hostName)
		{
			var parameters = createParametersForDevice(deviceName, hostName);
			parameters.Add(COMPONENT_TYPE, componentType);
			parameters.Add(COMPONENT, componentName);

			return parameters;
		}
		private IDictionary<string, string> createParametersForArchive(string archiveName, string hostName)
		{
			var parameters = createParametersWithHost(hostName);
			parameters.Add(ARCHIVE, archiveName);

			return parameters;
		}
		private IDictionary<string, string> createParametersForDetector(string detectorName, string deviceName, string hostName)
		{
			var parameters = createParametersForDevice(deviceName, hostName);
			parameters.Add(DETECTOR, detectorName);

			return parameters;
		}
		private IDictionary<string, string> createParametersForNotifier(string notifierName, string hostName)
		{
			var parameters = createParametersWithHost(hostName);
			parameters.Add(NOTIFIER, notifierName);

			return parameters;
		}
		/// <summary>
		/// Null device names become empty strings so the device entry always has a non-null value;
		/// component and detector maps inherit this.
		/// </summary>
		private IDictionary<string, string> createParametersForDevice(string deviceName, string hostName)
		{
			var parameters = createParametersWithHost(hostName);
			parameters.Add(DEVICE, deviceName ?? "");

			return parameters;
		}
		private IDictionary<string, string> createParametersForDomain(string domain, string hostName)
		{
			var parameters = createParametersWithHost(hostName);
			parameters.Add(DOMAIN, domain);

			return parameters;
		}
		/// <summary>
		/// Every host-based map starts here, with a null host turned into an empty string; a fresh
		/// dictionary is returned each time, so callers may Add to it.
		/// </summary>
		private IDictionary<string, string> createParametersWithHost(string hostName)
		{
			return new Dictionary<string, string> { { HOST, hostName ?? "" } };
		}

		/// <summary>
		/// Throws ArgumentException if the map already has property, setting or value, and
		/// NullReferenceException if setting is null; callers that add value themselves must not
		/// also add a setting.
		/// </summary>
		private void addSetting(IDictionary<string, string> parameters, Setting setting)
		{
			parameters.Add(PROPERTY, setting.Property);
			parameters.Add(SETTING, setting.Caption);
			parameters.Add(VALUE, setting.Value);
		}

		/// <summary>
		/// Shared by the failed-login event and createEvent; the network entries come from
		/// NetworkParametersProvider, which looks them up once per process and reuses them.
		/// </summary>
		private IDictionary<string, string> createParametersWithCurrentUser(string userName, string roleName)
		{
			return new Dictionary<string, string>
				{
					{ USER, userName },
					{ ROLE, roleName },
					{ IP_ADDRESS, NetworkParametersProvider.IPAddress },
					{ MAC_ADDRESS, NetworkParametersProvider.MACAddress }
				};
		}
		/// <summary>
		/// No current user gives empty user and role; a user with a null or empty role list gives
		/// an empty role, otherwise the first role's name, so roles [Operator, Admin] log
		/// role=Operator.
		/// </summary>
		private IDictionary<string, string> createParametersWithCurrentUser()
		{
			var user = _securityManager.CurrentUser;
			var userName = user == null ? string.Empty : user.Name;
			var roleName = user?.Roles == null || !user.Roles.Any() ? string.Empty : user.Roles.First().Name;

			return createParametersWithCurrentUser(userName, roleName);
		}
		private IDictionary<string, string> createParametersWithUser(string userName, string roleName)
		{
			return new Dictionary<string, string>
				{
					{ OBJ_USER, userName },
					{ OBJ_ROLE, roleName }
				};
		}
		private IDictionary<string, string> createParametersWithRole(string roleName)
		{
			return new Dictionary<string, string> { { OBJ_ROLE, roleName } };
		}

		/// <summary>
		/// Each map entry becomes one Parameter in Params, in the map's enumeration order, and the
		/// timestamp is taken from the clock at this moment.
		/// </summary>
		private AuditEvent createEventWithoutCurrentUser(AuditEvent.Types.EAuditEventType operation, IDictionary<string, string> parameters)
		{
			return new AuditEvent
			{
				Operation = operation,
				Timestamp = DateTime.Now.ToUtcTimestamp(),
				Params =
				{
					parameters
						.Select(p => new AuditEvent.Types.Parameter
						{
							Name = p.Key,
							Value = p.Value
						})
				}
			};
		}
		private AuditEvent createEvent(AuditEvent.Types.EAuditEventType operation, IDictionary<string, string> parameters)
		{
			// ToDictionary throws ArgumentException on duplicate keys, so caller maps must not
			// contain user, role, ip_address or mac_address; the caller's entries come before the
			// user entries.
			var newParameters = parameters.Concat(createParametersWithCurrentUser())
				.ToDictionary(x => x.Key, y => y.Value);

			return createEventWithoutCurrentUser(operation, newParameters);
		}

		/// <summary>
		/// Describes one changed setting: Property is stored under property, Caption under setting
		/// and Value under value.
		/// </summary>
		public class Setting
		{
			public Setting(string property, string caption, string value)
			{
				Property = property;
				Caption = caption;
				Value = value;
			}

			public string Property;
			public string Caption;
			public string Value;
		}

		/// <summary>
		/// Lazily caches this machine's IPv4 and MAC address lists in static fields shared by all
		/// factory instances.
		/// </summary>
		private class NetworkParametersProvider
		{
			public static string IPAddress
			{
				get
				{
					// Only null triggers the lookup, so an empty result is cached too and never
					// retried.
					if (_ipAddress == null)
					{
						_ipAddress = getIPAddresses();
					}
					return _ipAddress;
				}
			}
			public static string MACAddress
			{
				get
				{
					if (_macAddress == null)
					{
						_macAddress = getMacAddresses();
					}
					return _macAddress;
				}
			}

			private static string _ipAddress;
			private static string _macAddress;

			/// <summary>
			/// Dns.GetHostEntry with an empty name resolves the local host; IPv4 addresses are
			/// joined with ", ", so addresses A and B give "A, B" and none gives an empty string.
			/// </summary>
			private static string getIPAddresses()
			{
				var ipAddress = string.Empty;
				foreach (var ip in Dns.GetHostEntry(string.Empty).AddressList)
				{
					// IPv6 and other address families are skipped.
					if (ip.AddressFamily == AddressFamily.InterNetwork)
					{
						if(string.IsNullOrEmpty(ipAddress) == false)
							ipAddress += ", ";
						ipAddress += ip.ToString();
					}
				}
				return ipAddress;
			}
			/// <summary>
			/// Collects physical addresses of interfaces that are up, are not loopback and report a
			/// Speed above 100000, joined with ", "; PhysicalAddress.ToString yields hex digits
			/// without separators.
			/// </summary>
			private static string getMacAddresses()
			{
				var macAddress = string.Empty;
				foreach (var networkInterface in NetworkInterface.GetAllNetworkInterfaces())
				{
					if (networkInterface.OperationalStatus == OperationalStatus.Up
						&& networkInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback
						&& networkInterface.Speed > 100000)
					{
						if (string.IsNullOrEmpty(macAddress) == false)
							macAddress += ", ";
						macAddress += networkInterface.GetPhysicalAddress().ToString();
					}
				}
				return macAddress;
			}
		}

		/// <summary>
		/// Parameter key names written into events; code reading events back must use the same
		/// strings.
		/// </summary>
		public const string VALUE = "value";
		public const string HOST = "host";
		public const string DOMAIN = "domain";
		public const string IP_ADDRESS = "ip_address";
		public const string MAC_ADDRESS = "mac_address";
		public const string DEVICE = "device";
		public const string SEARCH = "search";
		public const string NOTIFIER = "notifier";
		public const string DETECTOR = "detector";
		public const string COMPONENT = "component";
		public const string COMPONENT_TYPE = "componentType";
		public const string PROPERTY = "property";
		public const string SETTING = "setting";
		public const string ARCHIVE = "archive";
		public const string AUTO_RULE = "autoRule";
		public const string ROLE = "role";
		public const string OBJ_ROLE = "obj_role";
		public const string USER = "user";
		public const string OBJ_USER = "obj_user";
		/// <summary>
		/// The COMPONENT_ values are stored as values of the componentType entry, not used as keys.
		/// </summary>
		public const string COMPONENT_MICROPHONE = "microphone";
		public const string COMPONENT_RELAY = "relay";
		public const string COMPONENT_RAY = "ray";
		public const string COMPONENT_SPEAKER = "speaker";
		public const string COMPONENT_TELEMETRY = "telemetry";
		public const string COMPONENT_CAMERA = "camera";
		/// <summary>
		/// MACRO serves both as a key and as the value of the modifier entry.
		/// </summary>
		public const string MACRO = "macro";
		public const string MODIFIER = "modifier";

		public const string ALERT_PENDING_MAXTIME_IN_SECONDS = "AlertPendingMaxTimeInSeconds";

		public const string LAYOUT = "layout";

		readonly ISecurityManager _securityManager;

		/// <summary>
		/// Input for CreateMacroEvent; which of Macro and Rule are non-empty decides the operation
		/// and the parameter set.
		/// </summary>
		public class MacroInfo
		{
			public string Detector;
			public string Rule;
			public string Device;
			public string Host;
			public string Macro;
		}
	}
}
