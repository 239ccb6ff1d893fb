/*
 * Holds one alert event for the monitor board filters: its time, archive position, camera and
 * description, all set once in the constructor. Equality compares all four values, and the == and
 * != operators go through object.Equals. Ordering uses only the event time, so a sort puts earlier
 * events first. The string methods format the event time with localized date and time patterns,
 * and the tooltip title puts the description before that date-time.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board.EventFilters;
using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters
{
	/// <summary>
	/// Event (from alert) class
	/// </summary>
	public class Event : IEvent, IComparable<IEvent>
	{
		/// <summary>
		/// Время
		/// </summary>
		public DateTime EventTime { get; private set; }

		/// <summary>
		/// Место в архиве
		/// </summary>
		public DateTime EventPlaceInArchive { get; private set; }

		/// <summary>
		/// Камера
		/// </summary>
		public ICameraAdapter Camera { get; private set; }

		/// <summary>
		/// Описание
		/// </summary>
		public string Description { get; private set; }

		/// <summary>
		/// The archive position is stored separately from the event time, and neither value is
		/// checked against the other.
		/// </summary>
		public Event(DateTime time, ICameraAdapter camera, string description, DateTime eventPlaceInArchive)
		{
			EventTime = time;
			Camera = camera;
			Description = description;
			EventPlaceInArchive = eventPlaceInArchive;
		}

		public static bool operator !=(Event first, Event second)
		{
			// The static object.Equals returns true for two nulls and false when only one side is
			// null; otherwise it calls first.Equals(object).
			return !Equals(first, second);
		}

		public static bool operator ==(Event first, Event second)
		{
			return Equals(first, second);
		}

        public override int GetHashCode()
        {
            // Hashes the camera's name rather than the camera itself. Events judged equal share
            // the same camera reference, so they also produce the same hash.
            return HashCodeUtility.GetHashForObjects(new object[]
            {
                Camera.Name,
                Description,
                EventPlaceInArchive,
                EventTime
            });
        }

		public override bool Equals(object obj)
		{
			// Anything that is not an IEvent is unequal.
			if (obj == null || !(obj is IEvent))
				return false;

			return Equals(obj as IEvent);
		}

		public bool Equals(IEvent obj)
		{
			// The camera is compared by reference, since == on interface types does not call a
			// custom Equals.
			return (obj.Camera == Camera && obj.Description == Description && obj.EventPlaceInArchive == EventPlaceInArchive && obj.EventTime == EventTime);
		}

		public int CompareTo(IEvent other)
		{
			// Two events with the same time compare as 0 even when their other values differ.
			return EventTime.CompareTo(other.EventTime);
		}

		public string GetTooltipTitle()
		{
            // Produces, for example, "Motion, 12.05.2020 10:15:00" when the description is
            // "Motion" and the formats are day.month.year and hours:minutes:seconds.
            return String.Format("{0}, {1}", Description, GetEventDateTimeString());
		}

        public string GetEventDateTimeString()
	    {
            // Joins the localized date and time patterns with a space, so both parts appear in a
            // single string.
            return EventTime.ToString(StringResources.Global_DateFormat + " " + StringResources.Global_TimeFormat);
	    }

        public string GetEventTimeString()
        {
            return EventTime.ToString(StringResources.Global_TimeFormat);
        }

        public string GetEventDateString()
        {
            return EventTime.ToString(StringResources.Global_DateFormat);
        }
	}
}
