/*
 * Matches events whose localized text contains every search keyword, ignoring case, and reports
 * itself to search as a single SearchFilter that carries those keywords as texts. Equality and
 * hashing use only the query string, compared without case. Match recognises a keywords-only query
 * that has the same keyword set in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using Norvivio.Bl.Events;
using EEventType = Norvivio.Bl.Events.EEventType;
using DRAREREX.Framework.UI.Contracts.GraphicControls.BoardEventFilter;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters
{
	/// <summary>
	/// Фильтр на основе строки поиска.
	/// </summary>
	public sealed class KeywordSearchEventFilter : BaseEventFilter
	{
		///<inheritdoc cref="BaseEventFilter.Name"/>
		public override string Name { get; }

		/// <summary>
		/// Поисковые слова.
		/// </summary>
		public string[] Keywords { get; }

		///<inheritdoc cref="BaseEventFilter.SearchFilters"/>
		public override IEnumerable<SearchFilter> SearchFilters
		{
			get
			{
				var filter = new SearchFilter
					{
						Type = EEventType.Undefined
					};
				// With null Keywords the filter is returned without any texts.
				if (Keywords != null)
				{
					filter.Texts.AddRange(Keywords);
				}
				return new[] { filter };
			}
		}

		/// <summary>
		/// Конструктор класса <see cref="KeywordSearchEventFilter"/>.
		/// </summary>
		/// <param name="query"></param>
		public KeywordSearchEventFilter(EventFilterQuery query)
		{
			Name = query.QueryString;
			Keywords = query.Keywords;
		}

		///<inheritdoc cref="IEventFilter"/>
		public override bool Equals(IEventFilter other)
		{
			var otherAsKeywordSearchEventFilter = other as KeywordSearchEventFilter;
			// Keywords are not compared, so filters built from "Door Open" and "door open" are
			// equal. GetHashCode uses the same case-insensitive comparer, so it stays consistent
			// with this.
			return otherAsKeywordSearchEventFilter != null &&
			       string.Equals(otherAsKeywordSearchEventFilter.Name, Name, StringComparison.OrdinalIgnoreCase);
		}

		///<inheritdoc cref="IEventFilter"/>
		public override int GetHashCode()
		{
			return Name == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(Name);
		}

		///<inheritdoc cref="IEventFilter"/>
		public override bool Accept(ISystemEvent systemEvent)
		{
			if (!base.Accept(systemEvent))
			{
				return false;
			}
			var description = systemEvent.LocalizationText;
			// Empty or missing text rejects the event, and null Keywords accept any non-empty
			// text. For keywords ["door", "open"], the text "Door 3 opened" is accepted because
			// both are found, ignoring case.
			return !string.IsNullOrEmpty(description) &&
			       (Keywords == null || Keywords.All(keyword => description.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0));
		}

		/// <summary>
		/// Проверяет, полностью совпадают ли ключевые слова в фильтре и запросе.
		/// </summary>
		/// <param name="query"></param>
		public override bool Match(EventFilterQuery query)
		{
			// Null, empty or non-keywords-only queries never match.
			return
				(query == null || query.IsEmpty || !query.IsKeywordsOnlyQuery) ?
					false :
					CollectionHelper.CollectionEqualsWithoutOrder(query.Keywords, Keywords);
		}
	}
}
