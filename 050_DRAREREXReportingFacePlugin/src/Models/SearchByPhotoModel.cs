/*
 * Builds the view model for the photo search page from camera, server, sort, order and filter
 * lists supplied by the caller. The constructor turns each list into dropdown items and sets
 * defaults: current week, threshold 1, descending order and no filter. It also packs the period,
 * camera and server choices into AdditionalViewData, whose member names match the ViewDataKey
 * constants named by the property attributes. The default sort getters read the first projected
 * item, so those lists need at least one entry. VideoOptions and the navigator page count are left
 * for the caller to set.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using DRAREREX.Reporting.FacePlugin.Contract;
using DRAREREX.Reporting.FacePlugin.Models.Api;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using Api = DRAREREX.Reporting.FacePlugin.Models.Api;
using SortOrder = DRAREREX.Reporting.FacePlugin.Models.Api.SortOrder;
using DRAREREX.Reporting.Plugin;
using DateTimePeriod = DRAREREX.Intellect.DataTypes.DateTimePeriod;
using DatePeriodType = DRAREREX.Intellect.DataTypes.DatePeriodType;
using System.Web.Mvc;
#endregion

namespace DRAREREX.Reporting.FacePlugin.Models
	{
	/// <summary>
	/// Модель поиска по фотографии
	/// </summary>

	public class SearchByPhotoModel
		{
		#region Constructor

		/// <summary>
		/// Each value equals a member name of the anonymous AdditionalViewData object (Periods,
		/// Cameras, Servers), so renaming one side without the other breaks the match.
		/// </summary>
		private const string AVAILABLE_PERIODS_VIEWDATA_KEY = "Periods";
		private const string AVAILABLE_CAMERAS_VIEWDATA_KEY = "Cameras";
		private const string AVAILABLE_SERVERS_VIEWDATA_KEY = "Servers";

		/// <summary>
		/// A null argument throws during construction, because each of the six sequences is
		/// projected or filtered here. The Select projections stay deferred and re-run over the
		/// source sequence on every enumeration.
		/// </summary>
		public SearchByPhotoModel(
			IEnumerable<Api.Camera> cameras,
			IEnumerable<Api.Server> servers,
			IEnumerable<LocalizedConstParam> faceSortCriteria,
			IEnumerable<LocalizedConstParam> requestSortCriteria,
			IEnumerable<LocalizedConstParam> sortOrders,
			IEnumerable<TypedLocalizedConstParam> filters
			)
			{
			// The default selection is the current week, the same period type as the first entry
			// in availablePeriods.
			Period = new DateTimePeriod
					{
						CurrentPeriodType = DatePeriodType.CurrentWeek
					};

			AvailableCameras = cameras;
			SimilarityThreshold = 1;

			// Создаем период поиска "Всё время"
			var allPeriod = new DateTimePeriod
								{
									CurrentPeriodType = DatePeriodType.UserDefinedPeriod,
								};

			// The all-time period runs from 100 years before Clock.Now to the end-of-day value
			// DateTimeHelper gives for that same moment.
			var now = Clock.Now;
			allPeriod.SetFrom(now.AddYears(-100));
			allPeriod.SetTo(DateTimeHelper.GetEndOfDay(now));

			FaceSortCriteria = faceSortCriteria.Select(sortOption => new SelectListItem
															{
																Text = sortOption.LocalizedName,
																Value = sortOption.Name
															});

			RequestSortCriteria = requestSortCriteria.Select(sortOption => new SelectListItem
															{
																Text = sortOption.LocalizedName,
																Value = sortOption.Name
															});

			SortOrders = sortOrders.Select(order => new SelectListItem
															{
																Text = order.LocalizedName,
																Value = order.Name
															});

			// The first item is preselected and has an empty Value. It stands for no filter and
			// matches DefaultFilter's empty string.
			var filterItems = new List<SelectListItem>
								{
									new SelectListItem
										{
									Selected = true,
									Text = Resources.WithoutFilter,
									Value = string.Empty,
								}
							};

			// Only filters whose Type is exactly "Category" (a case-sensitive comparison) are
			// appended. For example, three filters with one Category among them give a two-item
			// list.
			filterItems.AddRange(filters
									.Where(f => f.Type == "Category")
									.Select(filter => new SelectListItem
									{
										Text = filter.LocalizedName,
										Value = filter.Name
									}));


			CategoryFilters = filterItems;

			// Собираем словарь с параметрами, доступными для поиска
			var availablePeriods = new[]
									{
										new DateTimePeriod { CurrentPeriodType = DatePeriodType.CurrentWeek },
										new DateTimePeriod { CurrentPeriodType = DatePeriodType.LastWeek },
										new DateTimePeriod { CurrentPeriodType = DatePeriodType.LastDay },
										new DateTimePeriod { CurrentPeriodType = DatePeriodType.CurrentDay },
										allPeriod
									};

			// Every camera and server item is created with Selected = true, so all start checked.
			// The all-time period is the last of the five period options.
			AdditionalViewData = new
			{
				Periods = availablePeriods,
				Cameras = cameras.Select(camera => new SelectListItem
				{
					Selected = true,
					Text = camera.Name,
					Value = camera.Id,
				}),
				Servers = servers.Select(server => new SelectListItem
				{
					Selected = true,
					Text = server.Name,
					Value = server.Id,
				})
			};
			}

		#endregion

		#region Request search criteria

		/// <summary>
		/// Интересующий пользователя период
		/// </summary>

		[PropertyEditor(ViewDataKey = AVAILABLE_PERIODS_VIEWDATA_KEY)]
		[LocalizedDisplayName("Period", ResourceType = typeof(Resources))]
		public DateTimePeriod Period { get; set; }

		/// <summary>
		/// Порог сходства
		/// </summary>
		[LocalizedDisplayName("SimilarityThreshold", ResourceType = typeof(Resources))]
		public double SimilarityThreshold { get; set; }

		/// <summary>
		/// Камеры, с которых производится поиск
		/// </summary>
		[CheckListBox(ViewDataKey = AVAILABLE_CAMERAS_VIEWDATA_KEY)]
		[LocalizedDisplayName("Cameras", ResourceType = typeof(Resources))]
		public IEnumerable<Api.Camera> Cameras { get; set; }

		/// <summary>
		/// Сервера архива, с которых производится поиск лиц
		/// </summary>
		[LocalizedDisplayName("Servers", ResourceType = typeof(Resources))]
		[CheckListBox(ViewDataKey = AVAILABLE_SERVERS_VIEWDATA_KEY)]
		public IEnumerable<Api.Server> Servers { get; set; }

		#endregion

		#region View data properties

		/// <summary>
		/// This holds an anonymous type, so its members can be reached only through reflection or
		/// dynamic access.
		/// </summary>
		public object AdditionalViewData { get; set; }

		public string RequestCriteriaWidgetId { get { return "requestCriteria"; } }
		public string RequestHistoryDialogId { get { return "requestHistoryDialog"; } }

		#endregion

		#region Bookmark editor view model properties

		public string BookmarkEditorId { get { return "bookmarkEditor"; } }

		#endregion

		#region Face search criteria

		/// <summary>
		/// Параметры сортировки лиц-агентов
		/// </summary>
		public IEnumerable<SelectListItem> FaceSortCriteria { get; private set; }

		/// <summary>
		/// Параметры сортировки истории запросов
		/// </summary>
		public IEnumerable<SelectListItem> RequestSortCriteria { get; private set; }

		/// <summary>
		/// Параметры фильтрации лиц-агентов
		/// </summary>
		public IEnumerable<SelectListItem> CategoryFilters { get; private set; }

		/// <summary>
		/// Порядок сортировки
		/// </summary>
		public IEnumerable<SelectListItem> SortOrders { get; private set; }

		/// <summary>
		/// Доступные камеры
		/// </summary>
		public IEnumerable<Api.Camera> AvailableCameras { get; private set; }

		#endregion

		/// <summary>
		/// First() throws InvalidOperationException if the caller passed an empty sort list.
		/// Otherwise it yields the Name of the first criterion in input order.
		/// </summary>
		public string DefaultFaceSortBy { get { return FaceSortCriteria.First().Value; } }
		public string DefaultRequestSortBy { get { return RequestSortCriteria.First().Value; } }
		public string DefaultFilter { get { return string.Empty; } }
		/// <summary>
		/// The sort-order strings are the enum member names from ToString, so they change if
		/// SortOrder members are renamed.
		/// </summary>
		public string DefaultSortOrder { get { return DescendingSortOrder; } }
		public string DescendingSortOrder { get { return SortOrder.Descending.ToString(); } }
		public string AscendingSortOrder { get { return SortOrder.Ascending.ToString(); } }
		public string RequestFilterByBookmark { get { return RequestFilterCriteria.Bookmark.ToString(); } }

		/// <summary>
		/// ScaffoldColumn(false) keeps this property and PageCountInNavigator out of scaffolded
		/// editors. The constructor sets neither of them.
		/// </summary>
		[ScaffoldColumn(false)]
		public VideoOptions VideoOptions { get; set; }

		// кол-во страниц в навигаторе
		[ScaffoldColumn(false)]
		public int PageCountInNavigator { get; set; }

		}

	/// <summary>
	/// A plain settings bag with no logic or validation. The model's VideoOptions stays null until
	/// it is assigned.
	/// </summary>
	public class VideoOptions
		{
		public int Compress { get; set; }
		public int JpegQuality { get; set; }
		public string IpAddress { get; set; }
		public string Login { get; set; }
		public string Password { get; set; }
		public string ArchPassword { get; set; }
		}
	}
