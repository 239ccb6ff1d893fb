using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using Norvivio.Bl.Events;
using EEventType = Norvivio.Bl.Events.EEventType;
using DRAREREX.BusinessLayer.Model.SystemEvents;
using DRAREREX.Framework.UI.Contracts.GraphicControls.BoardEventFilter;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters
{
	/// <summary>
	/// Представляет фильтр системных событий на базе переданных событий о состояния тревоги.
	/// </summary>
	public sealed class AlertSystemEventFilter : PredefinedEventFilter
	{
		private readonly Alert.Types.EInitiatorType _initiatorType;

		/// <summary>
		/// Конструктор класса <see cref="AlertSystemEventFilter"/>.
		/// </summary>
		/// <param name="subject">
		/// Источник системного события.
		/// <see cref="ComponentRef"/>
		/// </param>
		/// <param name="initiatorType">
		/// Тип инициатора тревоги.
		/// <see cref="Alert.Types.EInitiatorType"/>
		/// </param>
		public AlertSystemEventFilter(ComponentRef subject, Alert.Types.EInitiatorType initiatorType)
			: base(EEventType.Alert, subject)
		{
			_initiatorType = initiatorType;
		}

		/// <summary>
		/// Вернет True, когда переданное системное событие совпадает с условием фильтра, иначе false.
		/// </summary>
		/// <param name="systemEvent"></param>
		public override bool Accept(ISystemEvent systemEvent)
		{
			if (!base.Accept(systemEvent))
			{
				return false;
			}

			var alert = systemEvent as AlertSystemEvent;

			// Events that are not AlertSystemEvent are rejected even after passing the base type
			// and subject checks.
			return alert != null && alert.InitiatorType == _initiatorType;
		}

		///<inheritdoc cref="IEventFilter"/>
		public override bool Equals(IEventFilter other)
		{
			return base.Equals(other) && equals(other as AlertSystemEventFilter);
		}

		private bool equals(AlertSystemEventFilter other)
		{
			return other != null && _initiatorType == other._initiatorType;
		}

		///<inheritdoc cref="IEventFilter"/>
		public override int GetHashCode()
		{
			return HashCodeUtility.GetHashForObjects(EventType, Subject.AccessPoint, _initiatorType);
		}

		///<inheritdoc cref="BaseEventFilter"/>
		protected override string GetLocalizedName()
		{
			string result = null;
			// Only Operator and Rule initiators have names; other initiators give null.
			switch (_initiatorType)
			{
				case Alert.Types.EInitiatorType.Operator:
					result = GetLocalizationString("UserAlertDetectedOnReview");
					break;
				case Alert.Types.EInitiatorType.Rule:
					result = GetLocalizationString("MacroRuleAlertDetected");
					break;
			}
			return result?.Replace("{ObjectFriendlyName}", Quotes(Subject.FriendlyName));
		}

		///<inheritdoc cref="BaseEventFilter"/>
		protected override List<KeyValuePair<string, string>> GetFilterParameters()
		{
			return new List<KeyValuePair<string, string>>
			{
				this.CreateETypeFilterParameter(PARAMETER_NAME_INITIATOR_TYPE, _initiatorType)
			};
		}
	}
}
