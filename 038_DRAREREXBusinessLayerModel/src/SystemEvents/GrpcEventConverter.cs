using System;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.Framework.BaseUtils.Logging;
using EEventType = Norvivio.Bl.Events.EEventType;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
	/// <summary>
	/// Turns server events of the gRPC event stream into typed system events, as JsonEventConverter
	/// does for the JSON ones; every failure is logged and reported through a false return.
	/// </summary>
	public static class GrpcEventConverter
	{
		/// <summary>
		/// Returns false for an event type no system event stands for, or when the body can't be read.
		/// </summary>
		public static bool TryConvertGrpcEvent(Event blEvent, string domain, out ISystemEvent systemEvent)
		{
			systemEvent = null;
			try
			{
				switch (blEvent.EventType)
				{
					case EEventType.EtDetectorEvent: systemEvent = new DetectorSystemEvent(blEvent, domain); break;
					case EEventType.EtStateControlStateChangeEvent: systemEvent = new StateControlStateChangedSystemEvent(blEvent, domain); break;
					case EEventType.EtIpDeviceStateChangedEvent: systemEvent = new IpDeviceStateChangedSystemEvent(blEvent, domain); break;
					case EEventType.EtArchiveReplicationProgressEvent: systemEvent = new ArchiveReplicationProgressSystemEvent(blEvent, domain); break;
					case EEventType.EtMacroEvent: systemEvent = new MacroSystemEvent(blEvent, domain); break;
					case EEventType.EtStorageVolumeHealth: systemEvent = new StorageVolumeHealthSystemEvent(blEvent, domain); break;
					case EEventType.EtNotificationExternal: systemEvent = new NotificationExternalSystemEvent(blEvent, domain); break;
					case EEventType.EtPtzevent: systemEvent = new PtzSystemEvent(blEvent, domain); break;
					case EEventType.EtAlert: systemEvent = new AlertSystemEvent(blEvent, domain); break;
					case EEventType.EtAlertState: systemEvent = new AlertStateSystemEvent(blEvent, domain); break;
					case EEventType.EtCameraArmStateEvent: systemEvent = new CameraArmStateSystemEvent(blEvent, domain); break;
					case EEventType.EtObjectActivatedEvent: systemEvent = new ObjectActivatedSystemEvent(blEvent, domain); break;
					case EEventType.EtAcfaevent: systemEvent = new AcfaSystemEvent(blEvent, domain); break;
					case EEventType.EtTextEvent: systemEvent = new TextSystemEvent(blEvent, domain); break;
					case EEventType.EtHidEvent: systemEvent = new HidSystemEvent(blEvent, domain); break;
					case EEventType.EtIntegrityEvent: systemEvent = new IntegritySystemEvent(blEvent, domain); break;
					case EEventType.EtAudit: systemEvent = new AuditSystemEvent(blEvent, domain); break;
					case EEventType.EtUserLockedEvent: systemEvent = new UserLockedSystemEvent(blEvent, domain); break;
					case EEventType.EtExportEvent: systemEvent = new ExportEvent(blEvent, domain); break;
					case EEventType.EtLdapsynchronizationStateChangedEvent: systemEvent = new LdapSynchronizationStateChangedSystemEvent(blEvent, domain); break;
				}
			}
			catch (Exception e)
			{
				Log.Error(e, "[GrpcEventConverter] Can't convert event of type " + blEvent?.EventType);
			}

			return systemEvent != null;
		}
	}
}
