/*
 * Wraps one JSON event object as an ISystemEvent, exposing its identity, type, time, subjects,
 * localized text and an optional link to a camera. The constructor copies "body" and "subjects"
 * out of the JSON and builds the Meta record, taking the id from "body.guid" or a fresh Guid.
 * Derived classes read fields from EventBody through the protected GetComponentRef, GetEnum and
 * Convert* helpers, and override GetObjectName and GetLocalization. GetCamera resolves the camera
 * lazily through an IBusinessLayerProvider and caches it in Camera. Equality, sorting and disposal
 * are built on Meta and on the shared JSON fields, which Clean nulls out.
 */
using System;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Contracts.WFAbstractors;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using Newtonsoft.Json.Linq;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Impl;
using garvito.ngp.Common;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
	public class SystemEvent : ISystemEvent, IComparable<ISystemEvent>, IEquatable<ISystemEvent>, IDisposable
	{
		/// <summary>
		/// Nullable so that "not computed yet" differs from a computed value; Dispose resets it to
		/// null.
		/// </summary>
		private EventLocalization? _localization;

		protected JObject JsonEvent;
		protected JObject EventBody;
		protected bool IsDisposed;

		/// <summary>
		/// EventBody must be assigned before Meta, because getGuid reads EventBody["guid"].
		/// </summary>
		protected SystemEvent(JObject jsonEvent, EEventType eventType, DateTime eventTime, IDomain domain)
		{
			JsonEvent = jsonEvent.ArgumentNotNull(nameof(jsonEvent));
			Domain = domain.ArgumentNotNull(nameof(domain));

			EventBody = JsonEvent["body"].As<JObject>();
			// Subjects stays null when the JSON has no "subjects" key, rather than becoming an
			// empty array.
			Subjects = JsonEvent["subjects"]?.Values<string>().ToArray();
			// Priority is 1 and severity Info for every event; derived classes may change
			// JournalSeverity through its protected setter.
			Meta = new EventMeta(getGuid(), eventType, eventTime);
			JournalSeverity = EJournalSeverity.Info;
			Priority = 1;
			LinkedEvents = new List<ISystemEvent>();
		}

		public List<ISystemEvent> LinkedEvents { get; set; }
		public ComponentRef CameraId { get; protected set; }
		public Guid Id => Meta.Id;
		public EEventType EventType => Meta.EventType;
		public DateTime EventTime => Meta.EventTime;
		public IEventMeta Meta { get; }
		public IDomain Domain { get; }
		public string[] Subjects { get; }
		public virtual EJournalSeverity JournalSeverity { get; protected set; }
		public virtual DateTime ArchiveTime => EventTime;
		protected ICameraAdapter Camera { get; set; }

		public EventLocalization Localization
		{
			get
			{
				// The first read calls the virtual GetLocalization and later reads reuse the
				// cached value.
				if (!_localization.HasValue)
				{
					_localization = GetLocalization();
				}

				return _localization.Value;
			}
		}

		public int Priority { get; }

		/// <summary>
		/// Получить камеру, с которой связано событие (не все события можно идентифицировать с камерами). 
		/// </summary>
		public virtual ICameraAdapter GetCamera(IBusinessLayerProvider businessLayerProvider)
		{
			// Only a non-null camera is cached, so a failed lookup is repeated on the next call.
			if (Camera != null) return Camera;

			string cameraName = CameraId.AccessPoint;
			if (!string.IsNullOrEmpty(cameraName))
			{
				Camera = getCameraFromCameraId(cameraName, businessLayerProvider);
			}
			else
			{
				// Without a camera access point, the name from GetObjectName is tried first as a
				// camera id and then matched against the scene's cameras and their channels,
				// telemetries, device, microphones, relays and rays.
				cameraName = GetObjectName();
				if (!string.IsNullOrEmpty(cameraName))
				{
					Camera = getCameraFromCameraId(cameraName, businessLayerProvider) ??
					         getCameraByObjectName(cameraName, businessLayerProvider);
				}
			}
			return Camera;
		}

		public virtual bool Match(string[] keywords, string userName)
		{
			// With no keywords every event matches; otherwise each keyword must occur in the raw
			// JSON text, and userName is not used here.
			if (keywords == null || keywords.Length == 0) return true;
			string eventText = JsonEvent.ToString();

			return keywords.All(keyword =>
			{
				return eventText.IndexOf(keyword) >= 0;
			});
		}

		/// <summary>
		/// В наследниках нужно возвращать имя объекта, 
		/// соответствующее названию, назначенному при конфигурации
		/// </summary>
		protected virtual string GetObjectName()
		{
			return null;
		}

		protected virtual EventLocalization GetLocalization()
		{
			// A missing "localization" object or "text" value yields an empty string, not null.
			return new EventLocalization
			{
				Text = JsonEvent["localization"]?.Value<string>("text") ?? string.Empty,
			};
		}

		protected virtual void Clean()
		{
			JsonEvent = null;
			EventBody = null;
		}

		protected virtual ComponentRef GetObjectId(string token = "objectIdExt")
		{
			return this.GetComponentRef(token);
		}

		protected virtual ComponentRef GetCameraId(string token = "camera")
		{
			return this.GetComponentRef(token);
		}

		/// <summary>
		/// Example: an access point parsed by ObjectName gets its access point part replaced with
		/// "MultimediaStorage" before being returned; an empty access point is returned unchanged.
		/// </summary>
		protected virtual ComponentRef GetStorageId(string token = "archive")
		{
			ComponentRef storageRef = this.GetComponentRef(token);
			if (!string.IsNullOrEmpty(storageRef.AccessPoint))
			{
				ObjectName name = ObjectName.Parse(storageRef.AccessPoint);
				storageRef.AccessPoint = name.ReplaceAccessPoint("MultimediaStorage").ToString();
			}
			return storageRef;
		}

		protected ComponentRef GetComponentRef(string token)
		{
			return GetComponentRef(EventBody[token]);
		}

		/// <summary>
		/// A null token yields a ComponentRef with both names null instead of throwing.
		/// </summary>
		protected static ComponentRef GetComponentRef(JToken token)
		{
			return new ComponentRef
			{
				AccessPoint = token?.Value<string>("accessPoint"),
				FriendlyName = token?.Value<string>("friendlyName"),
			};
		}

		protected TEnum GetEnum<TEnum>(JToken token, TEnum defaultValue) where TEnum : struct
		{
			string value = token?.Value<string>();
			TEnum enumValue;

			// Enum.TryParse here is case-sensitive, so "Alarm" parses but "alarm" falls back to
			// defaultValue, as do null and empty strings.
			if (string.IsNullOrEmpty(value) || !Enum.TryParse(value, out enumValue)) enumValue = defaultValue;
			return enumValue;
		}

		protected TEnum GetEnum<TEnum>(string token, TEnum defaultValue) where TEnum : struct
		{
			return GetEnum(EventBody[token], defaultValue);
		}

		protected static string ConvertAlertStateParam(string state)
		{
			// A null state is treated as "ST_NONE" and, like any unknown state, maps to an empty
			// string.
			switch (state ?? "ST_NONE")
			{
				case "ST_WANT_PROCESSING":
					return EAlarmState.OnReview.ToString();
				case "ST_WANT_REACTION":
					return EAlarmState.Pending.ToString();
				case "ST_CLOSED":
					return EAlarmState.Closed.ToString();
				default:
					return "";
			}
		}

		protected static string ConvertAlertSeverityParam(string severity)
		{

			// SV_NOTICE and SV_WARNING both map to Warning; null or any unknown value maps to
			// Undetermined.
			switch (severity ?? "SV_UNCLASSIFIED")
			{
				case "SV_FALSE":
					return EAlarmSeverity.False.ToString();
				case "SV_NOTICE":
					return EAlarmSeverity.Warning.ToString();
				case "SV_WARNING":
					return EAlarmSeverity.Warning.ToString();
				case "SV_ALARM":
					return EAlarmSeverity.Alarm.ToString();
				default:
					return EAlarmSeverity.Undetermined.ToString();
			}
		}

		private Guid getGuid()
		{
			Guid guid;
			// A missing or unparsable "guid" gives the event a new random id, so two wrappers of
			// such JSON get different ids.
			if (!Guid.TryParse(EventBody["guid"]?.Value<string>(), out guid))
			{
				guid = Guid.NewGuid();
			}
			return guid;
		}

		private ICameraAdapter getCameraFromCameraId(string cameraName, IBusinessLayerProvider businessProvider)
		{
			return businessProvider.GetCameraAdapter(cameraName);
		}

		private ICameraAdapter getCameraByObjectName(string objectName, IBusinessLayerProvider businessProvider)
		{
			// Returns the first scene camera that owns the named object, or null if none matches.
			return businessProvider.MainScene.CameraAdapters
				.FirstOrDefault(cameraAdapter => isBelongToCamera(cameraAdapter, objectName)
												 || isBelongToCameraRelays(cameraAdapter, objectName)
												 || isBelongToCameraRays(cameraAdapter, objectName));
		}

		private bool isBelongToCamera(ICameraAdapter camera, string objectName)
		{
			if (isHighQualityStream(camera, objectName)) return true;
			if (isLowQualityStream(camera, objectName)) return true;
			if (camera.Telemetries.Any(t => t.Name == objectName)) return true;
			if (camera.Camera.IpDevice?.Name == objectName) return true;
			if (camera.Microphones.Any(t => t.Name == objectName)) return true;

			return false;
		}

		private bool isLowQualityStream(ICameraAdapter camera, string objectName)
		{
			return camera.LowQualityVideoChannel?.ChannelAccessPoint == objectName;
		}

		private bool isHighQualityStream(ICameraAdapter camera, string objectName)
		{
			return camera.Name == objectName;
		}

		private bool isBelongToCameraRelays(ICameraAdapter camera, string objectName)
		{
			return camera.Relays.Any(r => r.Name == objectName);
		}

		private bool isBelongToCameraRays(ICameraAdapter camera, string objectName)
		{
			return camera.Rays.Any(r => r.Name == objectName);
		}

		#region Методы реализующие IEquatable и IComparable а также их операторы.

		public static bool operator !=(SystemEvent first, SystemEvent second)
		{
			return !Equals(first, second);
		}

		public static bool operator ==(SystemEvent first, SystemEvent second)
		{
			return Equals(first, second);
		}

		/// <summary>
		/// The hash uses only EventType, which every pair of events matched by type and time in
		/// Equals has in common.
		/// </summary>
		public override int GetHashCode()
		{
			return HashCodeUtility.GetHashForObjects(EventType);
		}

		public override bool Equals(object obj)
		{
			ISystemEvent asEvent;
			if ((asEvent = obj as ISystemEvent) != null)
				return Equals(asEvent);
			return false;
		}

		public virtual bool Equals(ISystemEvent obj)
		{
			// Null есть сам по себе null
			if (obj == null)
				return false;
			// Если Id равно, то события равны
			if (obj.Id == Id)
				return true;
			// Events with different ids are still equal when both type and time coincide exactly.
			return obj.EventType == EventType && obj.EventTime == EventTime;
		}

		public int CompareTo(ISystemEvent other)
		{
			// The arguments are reversed, so sorting puts newer events first: this at 10:00 and
			// other at 11:00 returns 1, placing this after other.
			return other.EventTime.CompareTo(EventTime);
		}

		#endregion

		public override string ToString()
		{
			string cameraName = Camera == null ? string.Empty : Camera.DisplayIdWithName;
			// Uses the cached field directly, so the description is empty unless Localization was
			// read before.
			return $"{{ EventType : {EventType}; EventTime: {EventTime}; Camera: {cameraName}; Description: {_localization}}}";

		}

		#region IDisposable members

		protected virtual void Dispose(bool disposing)
		{
			// Repeated calls do nothing once IsDisposed is set; Clean lets derived classes release
			// their own data too.
			if (disposing && !IsDisposed)
			{
				Clean();
				_localization = null;
				IsDisposed = true;
			}
		}



		public void Dispose()
		{
			Dispose(true);
			// Suppresses finalization, since all cleanup has already run through Dispose(true).
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
