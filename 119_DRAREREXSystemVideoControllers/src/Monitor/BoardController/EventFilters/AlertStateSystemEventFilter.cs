/*
 * Filters alert-state system events by a required state and by an optional severity and reviewer
 * type, once the checks of PredefinedEventFilter pass. Accept, Equals and GetHashCode all use the
 * same three fields, so two filters that compare equal also hash alike. GetFilterParameters always
 * exports the state and passes the two optional values through the not-required helper.
 * GetLocalizedName builds a display text only for the OnReview and Closed states.
 */
using System.Collections.Generic;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Model.SystemEvents;
using DRAREREX.Framework.UI.Contracts.GraphicControls.BoardEventFilter;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters
{
	/// <summary>
	/// Представляет фильтр системных событий состояния детектирования.
	/// </summary>
	public sealed class AlertStateSystemEventFilter : PredefinedEventFilter
	{
		private readonly AlertState.Types.EState _state;
		/// <summary>
		/// Null means Accept does not check the severity, and no severity text goes into the Closed
		/// name.
		/// </summary>
		private readonly AlertState.Types.ESeverity? _severity;

		/// <summary>
		/// Null means any reviewer type is accepted, and GetLocalizedName treats null the same as a
		/// non-operator reviewer.
		/// </summary>
		private readonly AlertState.Types.EReviewerType? _reviewerType;

		/// <summary>
		/// Конструктор класса <see cref="AlertStateSystemEventFilter"/>.
		/// </summary>
		/// <param name="subject">
		/// Источник системного события.
		/// <see cref="ComponentRef"/>
		/// </param>
		/// <param name="state">
		/// Состояние детектирования.
		/// <see cref="AlertState.Types.EState"/>
		/// </param>
		/// <param name="reviewerType">
		/// Тип проверяющего состояние детектирования.
		/// <see cref="AlertState.Types.EReviewerType"/>
		/// </param>
		/// <param name="severity">
		/// Тип серьезности состояния детектирования.
		/// <see cref="AlertState.Types.ESeverity"/>
		/// </param>
		public AlertStateSystemEventFilter(
			ComponentRef subject,
			AlertState.Types.EState state,
			AlertState.Types.EReviewerType? reviewerType = null,
			AlertState.Types.ESeverity? severity = null)
			: base(EEventType.AlertState, subject)
		{
			_state = state;
			_severity = severity;
			_reviewerType = reviewerType;
		}

		/// <summary>
		/// Вернет True, когда переданное системное событие совпадает с условием фильтра, иначе false.
		/// </summary>
		/// <param name="systemEvent"></param>
		public override bool Accept(DRAREREX.BusinessLayer.Contracts.SystemEvents.ISystemEvent systemEvent)
		{
			// The base check runs first, so events rejected by PredefinedEventFilter never reach
			// the alert-specific tests.
			if (!base.Accept(systemEvent))
			{
				return false;
			}

			var alert = systemEvent as AlertStateSystemEvent;

			// The state must match exactly, but severity and reviewer type are compared only when
			// set. For example, a filter for Closed with no severity accepts Closed events of any
			// severity.
			return alert != null && alert.State == _state &&
			       (!_severity.HasValue || alert.Severity == _severity.Value) &&
			       (!_reviewerType.HasValue || alert.ReviewerType == _reviewerType.Value);
		}

		///<inheritdoc cref="IEventFilter"/>
		public override bool Equals(IEventFilter other)
		{
			return base.Equals(other) && equals(other as AlertStateSystemEventFilter);
		}

		private bool equals(AlertStateSystemEventFilter other)
		{
			// Two nullable fields compare equal when both are null, but a null never equals a set
			// value.
			return other != null && _state == other._state && _severity == other._severity && _reviewerType == other._reviewerType;
		}

		///<inheritdoc cref="IEventFilter"/>
		public override int GetHashCode()
		{
			return HashCodeUtility.GetHashForObjects(EventType, Subject.AccessPoint, _state, _severity, _reviewerType);
		}

		///<inheritdoc cref="BaseEventFilter"/>
		protected override List<KeyValuePair<string, string>> GetFilterParameters()
		{
			return new List<KeyValuePair<string, string>>
			{
				this.CreateETypeFilterParameter(PARAMETER_NAME_STATE, _state),
				this.CreateETypeFilterParameterNotRequired(PARAMETER_NAME_REVIEWER_TYPE, _reviewerType),
				this.CreateETypeFilterParameterNotRequired(PARAMETER_NAME_SEVERITY, _severity)
			};
		}

		///<inheritdoc cref="BaseEventFilter"/>
		protected override string GetLocalizedName()
		{
			string result = null;
			// States other than OnReview and Closed leave result null, and the null-conditional
			// Replace below then returns null as the name.
			switch (_state)
			{
				case AlertState.Types.EState.OnReview:
					result = GetLocalizationString("AlertStateOnReview");
					break;
				case AlertState.Types.EState.Closed:
					// Only an Operator reviewer picks the AlertStateClosed template, and any other
					// reviewer type, or none, picks UserAlertDetectedClosed.
					result = GetLocalizationString(_reviewerType == AlertState.Types.EReviewerType.Operator ? "AlertStateClosed" : "UserAlertDetectedClosed");
					// The {ResolutionType} placeholder becomes the severity label, or is removed
					// when no severity was given.
					result = result.Replace("{ResolutionType}", _severity.HasValue ? getLocalizedSeverity(_severity.Value) : "");
					break;
			}
			return result?.Replace("{ObjectFriendlyName}", Quotes(Subject.FriendlyName));
		}

		private string getLocalizedSeverity(AlertState.Types.ESeverity severity)
		{
			// Severities outside the four listed values map to an empty string.
			switch (severity)
			{
				case AlertState.Types.ESeverity.Alert:
					return Framework.UI.LocalizableResources.StringResources.ArchivePanel_AlertMessage;
				case AlertState.Types.ESeverity.Warning:
					return Framework.UI.LocalizableResources.StringResources.ArchivePanel_WarningMessage;
				case AlertState.Types.ESeverity.False:
					return Framework.UI.LocalizableResources.StringResources.ArchivePanel_FalseMessage;
				case AlertState.Types.ESeverity.Unclassified:
					return Framework.UI.LocalizableResources.StringResources.ArchivePanel_Unclassified;
				default:
					return string.Empty;
			}
		}
	}
}
