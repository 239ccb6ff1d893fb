/*
 * Describes the sources a macro condition can refer to and declares the rule objects that the rule
 * views edit. DetectorInfo wraps either a camera detector event or a ray belonging to a camera or
 * to a device without a camera. Enum walks a domain to list every such source, CreateCondition
 * turns one into a DetectorMacroCondition, and FromCondition maps a stored condition back by
 * matching its source and event type. NamedValue pairs a selected component with the name it was
 * shown under, and is used for the GuiSmsRule and GuiVoiceRule notifier fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using garvito.ngp.BusinessLayer;
using garvito.ngp.Common;
using garvito.ngp.BusinessLayer.Impl;
using garvito.ru.MMSS;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.BusinessLayer.Configuration;

using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using Norvivio.Bl.Logic;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class DetectorInfo
    {
        public IIpDevice Device { get; set; }
        public ICamera Camera { get; set; }
        public DRAREREX.BusinessLayer.Contracts.Domain.Component.IDetector Detector { get; set; }
        public IDetectorEvent Event { get; set; }
        public IRay Ray { get; set; }

        public DetectorInfo(ICamera cam, DRAREREX.BusinessLayer.Contracts.Domain.Component.IDetector detector, IDetectorEvent evt)
        {
            Camera = cam; Detector = detector; Event = evt;
        }
        /// <summary>
        /// The ray constructors leave Event null, which makes IsEvent false and sends
        /// ConditionSource and ConditionEventType to the ray branch.
        /// </summary>
        public DetectorInfo(ICamera cam, IRay ray) { Camera = cam; Ray = ray; }
        public DetectorInfo(IIpDevice dev, IRay ray) { Device = dev; Ray = ray; }

        /// <summary>
        /// The condition stores only the event type, the source name and the given state, so it
        /// carries no reference to the camera or device.
        /// </summary>
        public DetectorMacroCondition CreateCondition(Norvivio.Bl.Events.DetectorEvent.Types.AlertState state)
        {
            return new DetectorMacroCondition
            {
                EventType = ConditionEventType,
                SourceAp = ConditionSource,
                State = state
            };
        }

        public bool IsEvent { get { return Event != null; } }

        /// <summary>
        /// For rays this is the ray name, for events the event supplier name; FromCondition matches
        /// on this value together with ConditionEventType, so each event of one supplier resolves
        /// to itself.
        /// </summary>
        public string ConditionSource
        {
            get
            {
                if (!IsEvent)
                    return Ray.Name;
                return Event.EventSupplierName;
            }
        }
        public string ConditionEventType
        {
            get
            {
                // All rays share the literal event type "Ray", so rays are told apart only by
                // their names in ConditionSource.
                if (!IsEvent)
                    return "Ray";
                return Event.Name;
            }
        }

        /// <summary>
        /// Lazy, so each call walks the domain again. For each camera it yields an entry for every
        /// event of every detector in the traversed detector tree, then the rays from its IO device
        /// channels, followed by its own equipment rays. Devices without a camera contribute only
        /// rays.
        /// </summary>
        public static IEnumerable<DetectorInfo> Enum(IDomain domain)
        {
            foreach (var cam in domain.Cameras)
            {
            	foreach (var detector in cam.Detectors.Traverse())
            		foreach (var evt in detector.Events)
            			yield return new DetectorInfo(cam, detector, evt);
                foreach (var ray in cam.Equipment.IoDeviceChannels.SelectMany(ch => ch.Rays).Concat(cam.Equipment.Rays))
                    yield return new DetectorInfo(cam, ray);
            }
            foreach(var dev in domain.DevicesWithoutCamera())
                foreach (var ray in dev.Equipment.IoDeviceChannels.SelectMany(ch => ch.Rays).Concat(dev.Equipment.Rays))
                    yield return new DetectorInfo(dev, ray);
        }

        /// <summary>
        /// Returns null when no candidate has a matching source and event type.
        /// </summary>
        public static DetectorInfo FromCondition(IDomain domain, DetectorMacroCondition condition)
        {
            // Candidates are tested in Enum order, so if two share the same source and type, the
            // earliest one wins.
            return Enum(domain).FirstOrDefault(info => info.ConditionSource == condition.SourceAp && info.ConditionEventType == condition.EventType);
        }
    }

	public class GuiCancellableRule : ConditionsRule
	{
		[Caption("Rules_StopAfter")]
		public TimeSpan CancelTimeout;
		public bool TimeoutOrCondition;
	}

	public struct NamedValue<T> : INamed
	{
		public string Name;
		public T Value;

		public string GetName()
		{
			return Name;
		}
	}

	[Caption("AutomaticRule_SendSMS")]
	public class GuiSmsRule : GuiMacroRule
	{
		[Caption("AutomaticRule_SendSms_ModemNotifierFieldName")]
		public NamedValue<INotifier> Notifier;
		[Caption("AutomaticRule_SendSms_TextFieldName")]
		public string Text;
		public string Recipient;
	}
	
	[Caption("AutomaticRule_VoiceNotification")]
	public class GuiVoiceRule : GuiCancellableRule
	{
		[Caption("AutomaticRule_VoiceNotification_SpeakerNotifierFieldName")]
		public NamedValue<INamedComponent> Notifier;
		[Caption("SpeakerTypeDescriptor_FilterDescription")]
		public DRAREREX.BusinessLayer.Contracts.MediaSource.IMediaSource MediaSource;
	}
}
