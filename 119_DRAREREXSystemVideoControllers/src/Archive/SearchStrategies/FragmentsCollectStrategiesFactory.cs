/*
 * Builds search strategies for archive fragment collection, one static method per kind of search.
 * Each method creates a new strategy instance on every call, passes its arguments through
 * unchanged in the same order, and returns it as ICollectFragmentStrategy, so callers depend only
 * on that interface. No state is kept between calls, and argument checking is left entirely to the
 * constructors of the created strategies.
 */
using System;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.OpenGL;

namespace DRAREREX.System.Video.Controllers.Archive.SearchStrategies
{
    /// <summary>
    /// Stateless, so its methods can be called from any caller without setup or ordering
    /// requirements between them.
    /// </summary>
    public static class FragmentsCollectStrategiesFactory
    {
        /// <summary>
        ///     Стратегия поиска тревог.
        /// </summary>
        public static ICollectFragmentStrategy CreateAlertCollectStrategy(IArchiveModel model, IArchiveController archiveController, Guid trackId, SearchFragmentEventFilter filter, TimeRange range, bool isHeatMap)
        {
            // isHeatMap reaches the alert strategy, which copies it into the track's detector
            // updater part when the search starts and resets it to false on Dispose.
            return new AlertFragmentsCollectStrategy(model, archiveController, trackId, filter, range, isHeatMap);
        }

        /// <summary>
        ///     Стратегия поиска движения.
        /// </summary>
        public static ICollectFragmentStrategy CreateMqCollectStrategy(IArchiveModel model, IArchiveController archiveController, Guid trackId, IVmdaSource vmdaSource, IMqQuery query, TimeRange range, bool isHeatMap)
        {
            // Besides the usual model, controller, track and range, this strategy also takes a
            // VMDA source and a query, plus its own heat-map flag.
            return new MqFragmentsCollectStrategy(model, archiveController, trackId, vmdaSource, query, range, isHeatMap);
        }

        /// <summary>
        ///     Стратегия поиска слайсов.
        /// </summary>
        public static ICollectFragmentStrategy CreateSliceCollectStrategy(IArchiveModel model, IArchiveController archiveController, Guid trackId, int count, TimeSpan interval, TimeRange range)
        {
            // Receives a count and a time interval instead of a filter; both are forwarded as
            // given.
            return new SliceFragmentsCollectStrategy(model, archiveController, trackId, count, interval, range);
        }

        /// <summary>
        ///     Стратегия поиска внешних событий.
        /// </summary>
        public static ICollectFragmentStrategy CreateExternalEventsCollectStrategy(IArchiveModel model, IArchiveController archiveController, Guid trackId, string titleText, TitleSearchType titleSearchType, TimeRange range)
        {
            // The title text and title search type are handed over as given, with no trimming or
            // null check here.
            return new ExternalEventsCollectStrategy(model, archiveController, trackId, titleText, titleSearchType, range);
        }

        /// <summary>
        /// Стратегия поиска РНИС событий
        /// </summary>
        public static ICollectFragmentStrategy CreateVehicleCollectStrategy(IArchiveModel model, IArchiveController archiveController, Guid trackId, VehicleQueryParams query, TimeRange range)
        {
            // The vehicle query parameters are forwarded unchanged.
            return new VehicleCollectStrategy(model, archiveController, trackId, query, range);
        }

        /// <summary>
        ///     Стратегия поиска событий PAR.
        /// </summary>
        public static ICollectFragmentStrategy CreatePARCollectStrategy(IArchiveModel model, IArchiveController archiveController, Guid trackId, PARQueryParams queryParams, TimeRange range)
        {
            // The PAR query parameters are forwarded unchanged.
            return new PARCollectStrategy(model, archiveController, trackId, queryParams, range);
        }

        /// <summary>
        ///     Стратегия поиска событий вмешательства.
        /// </summary>
        /// <param name="queryParams">Параметры фильтра.</param>
        public static ICollectFragmentStrategy CreateTamperingCollectStrategy(IArchiveModel model, IArchiveController archiveController, Guid trackId, TamperingQueryParams queryParams, TimeRange range)
        {
            // The tampering filter parameters are forwarded unchanged.
            return new TamperingCollectStrategy(model, archiveController, trackId, queryParams, range);
        }
        
        /// <summary>
        ///     Стратегия поиска обнаружения кратковременного срабатывания камеры.
        /// </summary>
        /// <param name="queryParams">Параметры фильтра.</param>
        public static ICollectFragmentStrategy CreateBlipCollectStrategy(IArchiveModel model, IArchiveController archiveController, Guid trackId, BlipQueryParams queryParams, TimeRange range)
        {
            // The blip filter parameters are forwarded unchanged.
            return new BlipCollectStrategy(model, archiveController, trackId, queryParams, range);
        }

        /// <summary>
        ///     Стратегия поиска лиц.
        /// </summary>
        /// <param name="queryParams">Параметры фильтра.</param>
        public static ICollectFragmentStrategy CreateFaceCollectStrategy(IArchiveModel model, IArchiveController archiveController, Guid trackId, FaceQueryParams queryParams, TimeRange range)
        {
            // Uses the same FaceQueryParams type as the face-contact strategy; the strategy class
            // created is the only difference between the two methods.
            return new FaceCollectStrategy(model, archiveController, trackId, queryParams, range);
        }

        /// <summary>
        ///     Стратегия поиска контактов лиц.
        /// </summary>
        /// <param name="queryParams">Параметры фильтра.</param>
        public static ICollectFragmentStrategy CreateFaceContactCollectStrategy(IArchiveModel model, IArchiveController archiveController, Guid trackId, FaceQueryParams queryParams, TimeRange range)
        {
            // Takes the same parameter types as CreateFaceCollectStrategy but creates
            // FaceContactCollectStrategy.
            return new FaceContactCollectStrategy(model, archiveController, trackId, queryParams, range);
        }

        /// <summary>
        ///     Стратегия поиска по температуре.
        /// </summary>
        public static ICollectFragmentStrategy CreateTemperatureCollectStrategy(IArchiveModel model, IArchiveController archiveController, Guid trackId, ValueRange<int> temperatureSpan, uint temperatureUnit, TimeRange range)
        {
            // The temperature span and the temperature unit are passed as separate arguments.
            return new TemperatureCollectStrategy(model, archiveController, trackId, temperatureSpan, temperatureUnit, range);
        }

        /// <summary>
        /// Стратегия поиска по штрихкоду
        /// </summary>
        public static ICollectFragmentStrategy CreateBarcodeCollectStrategy(IArchiveModel model, IArchiveController archiveController, Guid trackId, string barcode, TimeRange range)
        {
            // The barcode string is forwarded as given, including when it is null or empty.
            return new BarcodeCollectStrategy(model, archiveController, trackId, barcode, range);
        }

    }
}
