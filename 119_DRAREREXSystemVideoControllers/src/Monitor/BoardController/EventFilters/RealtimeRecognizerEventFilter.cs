/*
 * Narrows a detector event filter to recognitions tied to one list, identified by a Guid and shown
 * by name. The constructor adds the list id to Subjects. AcceptDetector requires a matching state
 * and event type, plus at least one EListedFaceDetectedInfo or EListedLPRDetectedInfo detail with
 * that id. Equals and GetHashCode add the list id to the base identity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Model.SystemEvents;
using DRAREREX.Framework.UI.Contracts.GraphicControls.BoardEventFilter;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters
{
	/// <summary>
	/// Фильтр событий Распознаватель в реальном времени.
	/// </summary>
	public sealed class RealtimeRecognizerEventFilter : DetectorSystemEventFilter
	{
		private readonly Guid _listId;
		private readonly string _listName;

		/// <summary>
		/// Конструктор класс фильтра событий Распознаватель в реальном времени.
		/// </summary>
		/// <param name="subject"><see cref="ComponentRef"/></param>
		/// <param name="state"><see cref="DetectorEvent.Types.AlertState"/></param>
		/// <param name="detector"><see cref="ComponentRef"/></param>
		/// <param name="detectorEventType"><see cref="KeyValuePair{TKey,TValue}"/></param>
		/// <param name="listId">Идентификатор списка.</param>
		/// <param name="listName">Название списка.</param>
		public RealtimeRecognizerEventFilter(
			ComponentRef subject,
			DetectorEvent.Types.AlertState state,
			ComponentRef detector,
			KeyValuePair<string, string> detectorEventType,
			Guid listId,
			string listName)
			: base(subject, state, detector, detectorEventType)
		{
			_listId = listId;
			_listName = listName;

			// Appends the string form of the list id to the inherited Subjects, and Distinct keeps
			// it from appearing twice.
			Subjects = Subjects.Concat(_listId.ToString()).Distinct().ToArray();
		}

		/// <summary>
		/// Определяет принадлежит ли системное событие события типа распознавания в реальном времени.
		/// </summary>
		/// <param name="detectorSystemEvent"></param>
		protected override bool AcceptDetector(DetectorSystemEvent detectorSystemEvent)
		{
			// Since && binds before ||, this reads: the states are equal, or the filter state is
			// Undefined and the event state is One. An Undefined filter therefore accepts only
			// events in state One.
			if (detectorSystemEvent.State == State ||
			    State == DetectorEvent.Types.AlertState.Undefined &&
			    detectorSystemEvent.State == DetectorEvent.Types.AlertState.One)
			{
				if (detectorSystemEvent.DetectorEventType == DetectorEventType.Key)
				{
					// A detail counts if it is either listed type and its ListId equals _listId,
					// and other detail types are skipped.
					return detectorSystemEvent.Details.Details.Any(
						detail =>
							{
								var faceDetail = detail as EListedFaceDetectedInfo;
								if (faceDetail == null || faceDetail.ListId != _listId)
								{
									var lprDetail = detail as EListedLPRDetectedInfo;
									return lprDetail != null && lprDetail.ListId == _listId;
								}
								return true;
							});
				}
			}
			return false;
		}

		///<inheritdoc cref="IEventFilter"/>
		public override bool Equals(IEventFilter other)
		{
			if (!base.Equals(other))
			{
				return false;
			}

			var otherAsRealtimeRecognizerEventFilter = other as RealtimeRecognizerEventFilter;

			// _listName is not compared, so two filters for the same list id under different names
			// are equal.
			return otherAsRealtimeRecognizerEventFilter != null &&
			       otherAsRealtimeRecognizerEventFilter._listId == _listId;
		}

		/// <inheritdoc cref="BaseEventFilter.GetHashCode"/>
		public override int GetHashCode()
		{
			return HashCodeUtility.GetHashForObjects(EventType, Subject.AccessPoint, _listId);
		}

		/// <inheritdoc cref="BaseEventFilter"/>
		protected override string GetLocalizedName()
		{
			var baseName = base.GetLocalizedName();
			if (baseName == null)
			{
				return null;
			}

			// A Guid.Empty list id appends the raw list name, and any other id appends the name
			// through the RealtimeRecognizerEventFilter_ListFormat resource.
			return baseName + " " +
			       (_listId == Guid.Empty ? _listName : StringResources.RealtimeRecognizerEventFilter_ListFormat(_listName));
		}
	}
}
