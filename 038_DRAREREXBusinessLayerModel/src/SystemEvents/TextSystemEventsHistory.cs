using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Events;
using Norvivio.Bl.Primitive;
using TimeRange = Norvivio.Bl.Primitive.TimeRange;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Connection;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Model.SystemEvents;

/// <summary>
/// компонент история с функциями чтения и фильтрации событий
/// </summary>
public class TextSystemEventsHistory : BaseSystemEventsHistory<Norvivio.Bl.Events.TextEvent, Contracts.SystemEvents.ITextEvent, SearchTextFilterArray>
{
    /// <summary>
    /// Fixed for the life of the history, so all events from every read share one time kind.
    /// </summary>
    private readonly bool _localTime;

    /// <summary> конструктор </summary>
    /// <param name="root">RootContainer</param>
    /// <param name="from">дата время начала интервала просмотра</param>
    /// <param name="to">дата время окончания интервала просмотра</param>
    /// <param name="filters">фильтры текстовых событий</param>
    /// <param name="token">токен отмены</param>
    /// <param name="localTime">локальное или UTC время. Если значение не передано, то по умолчанию локальное время.</param>
    public TextSystemEventsHistory(IRootContainer root, DateTime from, DateTime to, SearchTextFilterArray filters, CancellationToken token, bool localTime = true) : this(HashCodeUtility.ToHexString(new Guid()), root, from, to, filters, token, localTime)
    {
    }

    /// <summary> конструктор </summary>
    /// <param name="requestId">идентификатор запроса. используется при разделении запроса по времени.</param>
    /// <param name="root">RootContainer</param>
    /// <param name="from">дата время начала интервала просмотра</param>
    /// <param name="to">дата время окончания интервала просмотра</param>
    /// <param name="filters">фильтры текстовых событий</param>
    /// <param name="token">токен отмены</param>
    /// <param name="localTime">локальное или UTC время. Если значение не передано, то по умолчанию локальное время.</param>
    private TextSystemEventsHistory(string requestId, IRootContainer root, DateTime from, DateTime to, SearchTextFilterArray filters, CancellationToken token, bool localTime = true) : base(requestId, root, from, to, filters, token)
    {
        // Defaults to local time when the caller does not pass a value.
        _localTime = localTime;
    }

    /// <summary> читает из БД события </summary>
    /// <param name="requestRange">интервал чтения</param>
    /// <param name="token">токен отмены</param>
    protected override async Task<IEnumerable<Norvivio.Bl.Events.TextEvent>> ReadEventsAsync(TimeRange requestRange, CancellationToken token)
    {
        // A fresh filter array is built and the history's filters are copied in, so the request
        // never shares the Filters instance held by this history.
        var request = new ReadTextEventsRequest { Filters = new SearchTextFilterArray(), Range = requestRange };
        request.Filters.Filters.AddRange(Filters.Filters);
        // The streaming call uses the deadline from the root's deadline service and the given
        // token; identity is passed on so batches can be matched to this call.
        var reader = Root.Grpc.GetStreamingCall<EventHistoryService.EventHistoryServiceClient, ReadTextEventsResponse>(
            grpc => grpc.Client.ReadTextEvents(request, deadline: grpc.Deadline),
            Root.DeadlineService,
            token, out var identity);
        // Each response carries a batch in Items; the batches are combined into one sequence for
        // the range.
        return await ReadBatchEvents(identity, reader, static r => r.Items);
    }

    /// <summary> попытка получить системное событие из события БД </summary>
    /// <param name="blEvent">событие из БД</param>
    /// <param name="domain">домен события</param>
    /// <param name="systemEvent">результат</param>
    protected override bool TryConvertGrpcEvent(Norvivio.Bl.Events.TextEvent blEvent, string domain, out Contracts.SystemEvents.ITextEvent systemEvent)
    {
        // Every text event is accepted; the only conversion is to local or UTC time as chosen in
        // the constructor, with domain unused.
        systemEvent = new TextEvent(blEvent, _localTime);
        return true;
    }
}
