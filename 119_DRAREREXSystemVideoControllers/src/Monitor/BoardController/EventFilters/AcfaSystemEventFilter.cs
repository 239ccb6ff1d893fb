using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using Norvivio.Bl.Events;
using EEventType = Norvivio.Bl.Events.EEventType;
using DRAREREX.BusinessLayer.Model.SystemEvents;
using DRAREREX.Framework.UI.Contracts.GraphicControls.BoardEventFilter;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters
{
	/// <summary>
	/// Представляет фильтр системных событий на базе переданных событий АЦФА.
	/// </summary>
	public sealed class AcfaSystemEventFilter : PredefinedEventFilter
	{
		private readonly ComponentRef _deviceEvent;

		/// <summary>
		/// Конструктор класса <see cref="AcfaSystemEventFilter"/>.
		/// </summary>
		/// <param name="device">
		/// Источник системного события (устройство).
		/// <see cref="ComponentRef"/>
		/// </param>
		/// <param name="deviceEvent">
		/// Системное событие АЦФА устройства.
		/// <see cref="ComponentRef"/>
		/// </param>
		public AcfaSystemEventFilter(ComponentRef device, ComponentRef deviceEvent)
			: base(EEventType.Acfa, device)
		{
			_deviceEvent = deviceEvent;
		}

		/// <summary>
		/// Вернет True, когда переданное системное событие совпадает с условием фильтра, иначе false.
		/// </summary>
		public override bool Accept(ISystemEvent systemEvent)
		{
			// The base filter checks the event type and subject first; the AccessPoint check below
			// runs only for events that pass it.
			if (!base.Accept(systemEvent))
			{
				return false;
			}

			// An Undefined filter type accepts any event type; a subject must begin with this
			// filter's access point, so events from child components also match.
			if ((EventType == EEventType.Undefined || systemEvent.EventType == EventType) &&
			    systemEvent.Subjects.Any(subject => subject.StartsWith(Subject.AccessPoint)))
			{
				var acfaEvent = systemEvent as AcfaSystemEvent;
				if (acfaEvent != null)
				{
					// Matches on the event id against the device event access point; events that
					// are not AcfaSystemEvent are rejected even when type and subject match.
					return acfaEvent.EventId == _deviceEvent.AccessPoint;
				}
			}

			return false;
		}

		///<inheritdoc cref="IEventFilter"/>
		public override bool Equals(IEventFilter other)
		{
			// Equality adds the device event access point to the base rule, and GetHashCode uses
			// the same fields so equal filters hash the same.
			return base.Equals(other) && equals(other as AcfaSystemEventFilter);
		}

		private bool equals(AcfaSystemEventFilter other)
		{
			return other != null && _deviceEvent.AccessPoint == other._deviceEvent.AccessPoint;
		}

		///<inheritdoc cref="IEventFilter"/>
		public override int GetHashCode()
		{
			return HashCodeUtility.GetHashForObjects(EventType, Subject.AccessPoint, _deviceEvent.AccessPoint);
		}

		///<inheritdoc cref="BaseEventFilter"/>
		protected override string GetLocalizedName()
		{
			// A null friendly name for the device event is shown as empty quotes instead of
			// passing null to the format.
			return
				FormatLocalizationString(
					GetLocalizationString("AcfaWorked"),
					new Dictionary<string, string>
						{
							{"ObjectFriendlyName", Quotes(Subject.FriendlyName)},
							{"EventId", Quotes(_deviceEvent.FriendlyName ?? "")}
						});
		}

		///<inheritdoc cref="BaseEventFilter"/>
		protected override List<KeyValuePair<string, string>> GetFilterParameters()
		{
			return new List<KeyValuePair<string, string>>
			{
				this.CreateETypeFilterParameter(PARAMETER_NAME_PHASE, ACFAEvent.Types.EEventPhase.EventOccureFinish),
				new KeyValuePair<string, string>("EventAccessPoint", _deviceEvent.AccessPoint)
			};
		}
	}
}
