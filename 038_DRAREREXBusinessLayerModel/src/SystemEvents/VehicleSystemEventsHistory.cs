using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Events;
using Norvivio.Bl.Primitive;
using TimeRange = Norvivio.Bl.Primitive.TimeRange;
using DetectorEvent = Norvivio.Bl.Events.DetectorEvent;
using DRAREREX.BusinessLayer.Contracts.Connection;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
    /// <summary> Класс для хранения всей истории событий трекера распознавания номерных знаков
    /// <remarks>
    /// Принцип работы основан на областях прогрузки (<see cref="TimeRange"/>).
    /// <list type="number">
    /// <item>Получаем необходимые запросы-параметры: область поиска архива <see cref="ITrackRequest.Range"/> и интервал разделения <see cref="ITrackRequest.RangeSeparator"/></item>
    /// <item>Делим область поиска архива промежутками разделения</item>
    /// <item>Первоначально загружаем самую свежую область архива</item>
    /// <item>При достижении минимума ищем новую область в обратном порядке</item>
    /// <item>
    /// Перед отправкой на поиск проверяем был ли предыдущий запрос с такими же параметрами:
    /// <list type="number">
    /// <item> если был, то присваиваем времени окончания локального запроса (<see cref="BaseSystemEventsHistory{TGrpcEvent,TEvent,TSearchFilter}.SearchEndTime"/>) время окончания диапазона прокрутки</item>
    /// <item> если не был, то проводим поиск</item>
    /// </list>
    /// </item>
    /// <item>При поступлении новых событий сдвигаем область поиска в горизонте пришедших событий <see cref="BaseSystemEventsHistory{TGrpcEvent,TEvent,TSearchFilter}.SearchStartTime"/></item>
    /// </list>
    /// </remarks>
    /// </summary>
    public class VehicleSystemEventsHistory : BaseSystemEventsHistory<Event, IDetectorSystemEvent, SearchFilterArray>
    {
        /// <summary>
        /// A shared empty vehicle filter, useful for telling whether the query set any vehicle
        /// criterion.
        /// </summary>
        private static readonly VehicleSearchFilter _emptyVehicleFilter = new VehicleSearchFilter();
        /// <summary>
        /// Shared LPR request; each read replaces its Range before the call is made.
        /// </summary>
        private readonly ReadLprEventsRequest _searchRequest;

        public VehicleSystemEventsHistory(IVehicleRequest request, TimeSpan rangeSeparator, CancellationToken token)
            : base(request.TraceId, request.Camera.Root, request.Range.Begin, request.Range.End, default, token, true, rangeSeparator)
        {
            // The plate text is the search predicate (e.g. '%12345'), newest events first.
            _searchRequest = new ReadLprEventsRequest
            {
                Filters = new LprSearchFilterArray { Filters = { createLprSearchFilter(request) } },
                SearchPredicate = request.LPRText ?? string.Empty,
                Descending = true
            };
        }

        /// <summary>
        /// Same streaming pattern as the barcode history, but uses the LPR read call and response
        /// type.
        /// </summary>
        protected override async Task<IEnumerable<Event>> ReadEventsAsync(TimeRange requestRange, CancellationToken token)
        {
            _searchRequest.Range = requestRange;
            IStreamCall<ReadLprEventsResponse> call;
            GrpcChannelIdentity identity;
            call = Root.Grpc.GetStreamingCall<EventHistoryService.EventHistoryServiceClient, ReadLprEventsResponse>(grpc => grpc.Client.ReadLprEvents(_searchRequest, deadline: grpc.Deadline),
                Root.DeadlineService,
                token,
                out identity);
            return await ReadBatchEvents(identity, call, r => r.Items);
        }

        /// <summary>
        /// Anything that does not convert into a detector event is dropped from the history.
        /// </summary>
        protected override bool TryConvertGrpcEvent(Event blEvent, string domain, out IDetectorSystemEvent historyEvent)
        {
            historyEvent = null;
            if (GrpcEventConverter.TryConvertGrpcEvent(blEvent, domain, out var systemEvent) && systemEvent is IDetectorSystemEvent vehicleEvent)
                historyEvent = vehicleEvent;
            return historyEvent != null;
        }

        /// <summary>
        /// Only criteria the user actually set are added; an empty string or -1 means the field is
        /// left unset, so it does not filter.
        /// </summary>
        private VehicleSearchFilter createVehicleFilter(VehicleQueryParams query)
        {
            var vehicleFilter = new VehicleSearchFilter();
            if (!query.VehicleModel.IsNullOrEmpty())
                vehicleFilter.Model = new DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleModel { Value = query.VehicleModel };

            if (!query.VehicleBrand.IsNullOrEmpty())
                vehicleFilter.Brand = new DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleBrand { Value = query.VehicleBrand };

            // Numeric criteria use -1 as "any" and are cast straight onto the enums, so their
            // values must match the enum numbering.
            if (query.VehicleClass != -1)
                vehicleFilter.Class = new DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleClass { Value = (DetectorEvent.Types.AutoRecognitionResult.Types.EVehicleClass)query.VehicleClass };

            if (query.VehiclePurpose != -1)
                vehicleFilter.Purpose = new DetectorEvent.Types.AutoRecognitionResultEx.Types.VehiclePurpose { Value = (DetectorEvent.Types.AutoRecognitionResultEx.Types.EVehiclePurpose)query.VehiclePurpose };

            if (query.HeadlightsStatus != -1)
                vehicleFilter.HeadlightsStatus = new DetectorEvent.Types.AutoRecognitionResultEx.Types.HeadlightsStatus { Value = (DetectorEvent.Types.AutoRecognitionResult.Types.EHeadlightsStatus)query.HeadlightsStatus };

            if (query.VehicleDirection != -1)
                vehicleFilter.Direction = new DetectorEvent.Types.AutoRecognitionResultEx.Types.Direction { Value = (DetectorEvent.Types.AutoRecognitionResult.Types.EDirection)query.VehicleDirection };

            if (!query.State.IsNullOrEmpty())
                vehicleFilter.PlateState = new VehicleSearchFilter.Types.State { Value = query.State };

            if (!query.Country.IsNullOrEmpty())
                vehicleFilter.Country = new VehicleSearchFilter.Types.Country { Value = query.Country };

            // Speed is filtered in km/h using both bounds of the range; a null range leaves speed
            // unrestricted.
            if (query.VehicleSpeed != null)
            {
                vehicleFilter.SpeedFromKmph = new DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleSpeed { Value = query.VehicleSpeed.Begin };
                vehicleFilter.SpeedToKmph = new DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleSpeed { Value = query.VehicleSpeed.End };
            }
            return vehicleFilter;
        }

        /// <summary>
        /// Chooses plate or vehicle recognition by IsLPR and always includes the camera name among
        /// the subjects.
        /// </summary>
        private LprSearchFilter createLprSearchFilter(IVehicleRequest request)
        {
            var lprRequestArray = new LprSearchFilter();
            lprRequestArray.Values.Add(request.IsLPR
                ? "plateRecognized"
                : "VehicleRecognized");

            lprRequestArray.Subjects.Add(request.Camera.Name);
            // The matching detector's access point is added as well, but only when a detector of
            // the requested type exists on the camera.
            if (request.Camera.Camera.NblDetectors.FirstOrDefault(detector => detector.Type == request.DetectorTypeName) is Detector d)
                lprRequestArray.Subjects.Add(d.AccessPoint);
            return lprRequestArray;
        }
    }
}
