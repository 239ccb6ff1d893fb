using DRAREREX.BusinessLayer.Contracts;

using System.Collections.Generic;
using System.Drawing;

namespace DRAREREX.System.Video.Controllers.Archive.SearchFragments
{
	/// <summary>
	/// Выполняет пересылку запросов поиска по архиву.
	/// </summary>
	public interface ISearchRequestForwarder
	{
		/// <summary>
		/// Пересылает запрос поиска по событиям.
		/// </summary>
		/// <param name="eventFilter">Фильтр событий.</param>
		void ForwarAlertRequest(SearchFragmentEventFilter eventFilter);

		/// <summary>
		/// Пересылает запрос поиска по Moment Quest.
		/// </summary>
		/// <param name="query">
		/// Фильтр Moment Quest.
		/// </param>
		/// <param name="bounds">Область поиска.</param>
		void ForwardMqRequest(string query, RectangleF bounds);

		/// <summary>
		/// Пересылает запрос поиска по временным отрезкам.
		/// </summary>
		void ForwardTimeRequest();

		/// <summary>
		/// Возвращает кличество найденых элементов к предыдущему запросу поиска
		/// </summary>
		int ResultItemCount
		{
			// Holds the item count for the previous search request only.
			get;
		}

		/// <summary>
		/// Возвращает историю параметров модели и шагов в ней к предыдущему запросу поиска.
		/// </summary>
		IEnumerable<FragmentSearchHistoryBaseStep> HistorySteps
		{
			// Holds the model parameters and their steps for the previous search request, so each
			// new request replaces them.
			get;
		}
	}
}
