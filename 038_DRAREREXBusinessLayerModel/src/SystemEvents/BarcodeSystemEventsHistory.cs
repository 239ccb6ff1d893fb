using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Events;
using EEventType = Norvivio.Bl.Events.EEventType;
using Norvivio.Bl.Primitive;
using TimeRange = Norvivio.Bl.Primitive.TimeRange;
using DRAREREX.BusinessLayer.Contracts.Connection;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
    /// <summary>
    /// Класс для хранения всей истории событий трекера распознавания штрих-кодов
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
    public class BarcodeSystemEventsHistory :
        BaseSystemEventsHistory<Event, IDetectorSystemEvent, SearchFilterArray>
    {
        /// <summary>
        /// One request object is built once and reused; each read overwrites only its Range.
        /// </summary>
        private readonly ReadEventsRequest _searchRequest;
        /// <summary>
        /// Конструктор объекта для работы с архивом объектов распознавания штрихкода
        /// </summary>
        /// <param name="request">Запрос</param>
        /// <param name="rangeSeparator">Интервал разделения при поиске в архиве</param>
        /// <param name="token">Токен отмены</param>
        public BarcodeSystemEventsHistory(IBarcodeRequest request, TimeSpan rangeSeparator, CancellationToken token)
            : base(request.TraceId,request.Camera.Root, request.Range.Begin, request.Range.End,null,token, true, rangeSeparator)
        {
            // The filter asks for decoded-barcode detector events from the one camera, matching
            // the barcode text of the query.
            _searchRequest = new ReadEventsRequest
            {
                Filters = new SearchFilterArray
                {
                    Filters =
                    {
                        new SearchFilter
                        {
                            // Descending order returns the newest events first, which suits paging
                            // backwards from the most recent range.
                            Type = EEventType.DetectorEvent,
                            Subjects = { request.Camera.Name },
                            Values  = { DetectorTypes.BarcodeDecoded },
                            Texts = { request.Query.Barcode }
                        }
                    }
                },
                Descending = true,
            };
        }

        /// <summary>
        /// Because the shared request is mutated here, overlapping reads on the same instance would
        /// overwrite each other's Range.
        /// </summary>
        protected override async Task<IEnumerable<Event>> ReadEventsAsync(TimeRange requestRange, CancellationToken token)
        {
            _searchRequest.Range = requestRange;
            IStreamCall<ReadEventsResponse> call;
            GrpcChannelIdentity identity;
            // The identity of the channel actually used is passed on so that the batch reader can
            // link the results to it.
            call = Root.Grpc.GetStreamingCall<EventHistoryService.EventHistoryServiceClient, ReadEventsResponse>(grpc => grpc.Client.ReadEvents(_searchRequest,deadline: grpc.Deadline),
                                           Root.DeadlineService,
                                           token,
                                           out identity);
            return await ReadBatchEvents(identity, call, r => r.Items);
        }

        /// <summary>
        /// Returns false, with a null result, both when conversion fails and when the converted
        /// event is not a detector event.
        /// </summary>
        protected override bool TryConvertGrpcEvent(Event blEvent, string domain, out IDetectorSystemEvent historyEvent)
        {
            historyEvent = null;
            if (GrpcEventConverter.TryConvertGrpcEvent(blEvent, domain, out var systemEvent) &&  systemEvent is IDetectorSystemEvent barcodeEvent )
                historyEvent = barcodeEvent;
            return historyEvent != null;
        }
    }
}
