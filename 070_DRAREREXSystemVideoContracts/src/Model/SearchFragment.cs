/*
 * Describes one search result: a required fragment position, an optional event id and alert, and a
 * bookmark, detector event data and tooltip text set later. SortBy starts as the position's ticks
 * but is a plain settable value, so it does not follow later changes to the fragment position. Max
 * and Min pick the later or earlier result by position.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using Norvivio.Bl.Bookmarks;

namespace DRAREREX.System.Video.Contracts.Model
{
	public sealed class SearchFragment
	{
		public FragmentPosition FragmentPosition { get; private set; }
		public Guid EventId { get; private set; }
		public IAlert Alert { get; private set; }
		public Bookmark Bookmark { get; set; }
		public long SortBy { get; set; }

		/// <summary>Full detector event data.</summary>
		/// <remarks>May be <see langword="null"/>.</remarks>
		public DetectorEventArgs DetectorEventArgs { get; set; }

		/// <summary>Имя детектора, создавшего запись.</summary>
		/// <remarks>Не показывается на форме.</remarks>
		public string Title { get; set; }
		/// <summary>Текст подсказки.</summary>
		public string ToolTipText { get; set; }
		/// <summary>Имя детектора.</summary>
		public string ToolTipTitle { get; set; }

		public SearchFragment(
			FragmentPosition fragmentPosition,
			Guid eventId = default,
			IAlert alert = null)
		{
			this.FragmentPosition = Guard.ArgumentNotNull(fragmentPosition, nameof(fragmentPosition));
			EventId = eventId;
			Alert = alert;
			SortBy = FragmentPosition.Position.Ticks;
		}

		/// <summary>
		/// A null argument yields the other one, and on equal positions first is returned.
		/// </summary>
		public static SearchFragment Max(SearchFragment first, SearchFragment second)
		{
			if (first is null)
				return second;
			if (second is null)
				return first;
			return second.FragmentPosition.Position > first.FragmentPosition.Position
				? second
				: first;
		}

		/// <summary>
		/// Uses the same null handling as Max, and ties also return first.
		/// </summary>
		public static SearchFragment Min(SearchFragment first, SearchFragment second)
		{
			if (first is null)
				return second;
			if (second is null)
				return first;
			return second.FragmentPosition.Position < first.FragmentPosition.Position
				? second
				: first;
		}
	}
}
