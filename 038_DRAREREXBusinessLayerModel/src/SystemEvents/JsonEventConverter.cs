/*
 * Converts JSON event text into ISystemEvent objects for a domain. TryParseJsonEvent parses an
 * envelope holding an eventType name and a body with a POSIX timestamp, converts that time to
 * local time, and dispatches on the parsed EEventType to one private factory per type.
 * TryParseTextJsonEvent wraps a bare JSON object into the same envelope shape, tagged as
 * TextEvent, and builds a TextSourceSystemEvent. Each factory hands the whole envelope, not just
 * the body, to the event constructor. Both entry points log parse and lookup failures and report
 * success only through a non-null result.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.Framework.BaseUtils.Logging;
using Newtonsoft.Json.Linq;
using garvito.ngp.BusinessLayer;
using garvito.ngp.Common;
using ObjectName = garvito.ngp.Common.ObjectName;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
	public static class JsonEventConverter
	{
		/// <summary>
		/// Returns true only when systemEvent was set, so on a false result the out value is null.
		/// </summary>
		public static bool TryParseJsonEvent(string jsonEventText, IDomain domain, out ISystemEvent systemEvent)
		{
			systemEvent = null;

			JObject eventBody;

			try
			{
				// Text that is not valid JSON, or whose top-level token is not an object, fails
				// here and ends the call with false.
				eventBody = JObject.Parse(jsonEventText);
			}
			catch (Newtonsoft.Json.JsonReaderException e)
			{
				Log.Error(e, "[JsonEventConverter] Cannot parse json event.");
				return false;
			}

			// A missing eventType key yields null here instead of throwing, and Enum.TryParse then
			// fails on null, so the call returns false.
			string eventTypeString = eventBody["eventType"]?.Value<string>();

			try
			{
				EEventType eventType;
				// Names must match an EEventType member exactly, including case. A numeric string
				// also parses, but a value with no case in the switch below leaves systemEvent
				// null.
				if (!Enum.TryParse(eventTypeString, out eventType))
				{
					Log.Error("[JsonEventConverter] Can't parse message type " + eventTypeString);
					return false;
				}

				// Reading the timestamp before the switch means every event type needs
				// body.timestamp. If body or timestamp is absent this line throws, the general
				// catch logs it, and the method returns false.
				var eventTime = Utils.ParsePosixTime(eventBody["body"]["timestamp"].Value<string>()).ToLocalTime();

				// EEventType members not listed here fall through with systemEvent still null, so
				// they are reported as unparsed.
				switch (eventType)
				{
					case EEventType.OnIpDeviceStateChaged:
						systemEvent = createIpDeviceStateChangedEvent(eventBody, domain, eventTime);
						break;
					case EEventType.ObjectActivated:
						systemEvent = createObjectActivatedEvent(eventBody, domain, eventTime);
						break;
					case EEventType.StateControlStateChanged:
						systemEvent = createStateControlStateChangedEvent(eventBody, domain, eventTime);
						break;
					case EEventType.DetectorEvent:
						systemEvent = createDetectorEvent(eventBody, domain, eventTime);
						break;
					case EEventType.MacroEvent:
						systemEvent = createMacroEvent(eventBody, domain, eventTime);
						break;
					case EEventType.StorageVolumeHealth:
						systemEvent = createStorageVolumeHealth(eventBody, domain, eventTime);
						break;
					case EEventType.IntegrityEvent:
						systemEvent = createIntegrityEvent(eventBody, domain, eventTime);
						break;
					case EEventType.TextEvent:
						systemEvent = createTextEvent(eventBody, domain, eventTime);
						break;
					case EEventType.AuditEvent:
						systemEvent = createAuditEvent(eventBody, domain, eventTime);
						break;
					case EEventType.CameraArmState:
						systemEvent = createCameraArmStateEvent(eventBody, domain, eventTime);
						break;
					case EEventType.NotificationToExternal:
						systemEvent = createNotificationExternal(eventBody, domain, eventTime);
						break;
					case EEventType.PTZEvent:
						systemEvent = createPTZEvent(eventBody, domain, eventTime);
						break;
					case EEventType.AlertEvent:
						systemEvent = createAlertEvent(eventBody, domain, eventTime);
						break;
					case EEventType.AlertState:
						systemEvent = createAlertState(eventBody, domain, eventTime);
						break;
					case EEventType.BookmarkEvent:
						systemEvent = createBookmark(eventBody, domain, eventTime);
						break;
				}
			}
			catch (KeyNotFoundException e)
			{
				Log.Error(e, "[JsonEventConverter] Can't find some key for message type: " + eventTypeString);
			}
			catch (Exception e)
			{
				Log.Error(e, "[JsonEventConverter] Can't parse message type " + eventTypeString);
			}

			// A false result covers unlisted types, events a factory filtered out by returning
			// null, and any exception caught above.
			return systemEvent != null;
		}

		public static bool TryParseTextJsonEvent(string jsonEventText, IDomain domain, out ISystemEvent systemEvent)
		{
			systemEvent = null;

			JObject eventBody = new JObject();
			// Builds the same envelope shape TryParseJsonEvent works with, so the event
			// constructor receives eventType and body as it would from a full message.
			eventBody["eventType"] = EEventType.TextEvent.ToString();

			JObject parsedJsonEventText;

			try
			{
				parsedJsonEventText = JObject.Parse(jsonEventText);
			}
			catch (Newtonsoft.Json.JsonReaderException e)
			{
				Log.Error(e, "[JsonEventConverter] Cannot parse json event.");
				return false;
			}

			eventBody["body"] = parsedJsonEventText;
			// This is always TextEvent at this point and serves only the log messages below.
			string eventTypeString = eventBody["eventType"]?.Value<string>();

			try
			{
				// The timestamp comes from the raw object itself, which is the envelope's body.
				var eventTime = Utils.ParsePosixTime(parsedJsonEventText["timestamp"].Value<string>()).ToLocalTime();

				systemEvent = createTextSourceEvent(eventBody, domain, eventTime);
			}
			catch (KeyNotFoundException e)
			{
				Log.Error(e, "[JsonEventConverter] Can't find some key for message type: " + eventTypeString);
			}
			catch (Exception e)
			{
				Log.Error(e, "[JsonEventConverter] Can't parse message type " + eventTypeString);
			}

			return systemEvent != null;
		}

		private static ISystemEvent createIpDeviceStateChangedEvent(JObject jsonEvent, IDomain domain, DateTime eventTime)
		{
			// Events whose access point is non-empty and does not contain "video" in any letter
			// case are dropped as null, while an empty access point passes. For example,
			// "SourceEndpoint.VIDEO:0" keeps the event, but "SourceEndpoint.audio:0" yields null,
			// which the caller reports as false.
			string objectAccessPoint = ObjectName.Parse(jsonEvent["body"]["objectIdExt"].Value<string>("accessPoint")).AccessPoint;
			if (!String.IsNullOrEmpty(objectAccessPoint) && objectAccessPoint.IndexOf("video", StringComparison.OrdinalIgnoreCase) < 0)
				return null;

			return new IpDeviceStateChangedSystemEvent(jsonEvent, eventTime, domain);
		}

		private static ISystemEvent createObjectActivatedEvent(JObject jsonEvent, IDomain domain, DateTime eventTime)
		{
			return new ObjectActivatedSystemEvent(jsonEvent, eventTime, domain);
		}

		private static ISystemEvent createBookmark(JObject jsonEvent, IDomain domain, DateTime eventTime)
		{
			return new BookmarkSystemEvent(jsonEvent, eventTime, domain);
		}

		private static ISystemEvent createAlertState(JObject jsonEvent, IDomain domain, DateTime eventTime)
		{
			return new AlertStateSystemEvent(jsonEvent, eventTime, domain);
		}

		private static ISystemEvent createAlertEvent(JObject jsonEvent, IDomain domain, DateTime eventTime)
		{
			return new AlertSystemEvent(jsonEvent, eventTime, domain);
		}

		private static ISystemEvent createPTZEvent(JObject jsonEvent, IDomain domain, DateTime eventTime)
		{
			return new PtzSystemEvent(jsonEvent, eventTime, domain);
		}

		private static ISystemEvent createNotificationExternal(JObject jsonEvent, IDomain domain, DateTime eventTime)
		{
			return new NotificationExternalSystemEvent(jsonEvent, eventTime, domain);
		}

		private static ISystemEvent createCameraArmStateEvent(JObject jsonEvent, IDomain domain, DateTime eventTime)
		{
			return new CameraArmStateSystemEvent(jsonEvent, eventTime, domain);
		}

		private static ISystemEvent createAuditEvent(JObject jsonEvent, IDomain domain, DateTime eventTime)
		{
			return new AuditSystemEvent(jsonEvent, eventTime, domain);
		}

		private static ISystemEvent createTextEvent(JObject jsonEvent, IDomain domain, DateTime eventTime)
		{
			return new TextSystemEvent(jsonEvent, eventTime, domain);
		}

		private static ISystemEvent createTextSourceEvent(JObject jsonEvent, IDomain domain, DateTime eventTime)
		{
			return new TextSourceSystemEvent(jsonEvent, eventTime, domain);
		}

		private static ISystemEvent createIntegrityEvent(JObject jsonEvent, IDomain domain, DateTime eventTime)
		{
			return new IntegritySystemEvent(jsonEvent, eventTime, domain);
		}

		private static ISystemEvent createStorageVolumeHealth(JObject jsonEvent, IDomain domain, DateTime eventTime)
		{
			return new StorageVolumeHealthSystemEvent(jsonEvent, eventTime, domain);
		}

		private static ISystemEvent createMacroEvent(JObject jsonEvent, IDomain domain, DateTime eventTime)
		{
			return new MacroSystemEvent(jsonEvent, eventTime, domain);
		}

		private static ISystemEvent createDetectorEvent(JObject jsonEvent, IDomain domain, DateTime eventTime)
		{
			return new DetectorSystemEvent(jsonEvent, eventTime, domain);
		}

		private static ISystemEvent createStateControlStateChangedEvent(JObject jsonEvent, IDomain domain, DateTime eventTime)
		{
			// The event is constructed first because the filter below reads its parsed Media and
			// StorageId.
			StateControlStateChangedSystemEvent systemEvent = new StateControlStateChangedSystemEvent(jsonEvent, eventTime, domain);

            // The event is discarded only when media is Undefined and the storage access point is
            // also empty; either value being set keeps it.
            if(systemEvent.Media == EMediaImplementor.Undefined && String.IsNullOrEmpty(systemEvent.StorageId.AccessPoint))
                return null;

			return systemEvent;
		}
	}
}
