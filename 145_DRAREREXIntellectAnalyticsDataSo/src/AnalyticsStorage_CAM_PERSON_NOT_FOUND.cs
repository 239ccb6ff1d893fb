/*
 * Serves camera "person not found" analytics by reading PROTOCOL rows through the
 * V_PROTOCOL_CAM_PERSON_NOT_FOUND view and turning them into time series of samples.
 * GetSourceDescriptors creates that view if it is absent, so it has to run before any request
 * reads the view. Each request has its protocol and time-range criteria applied by prepareRequest,
 * which then sends the filtered rows to one of two downsamplers. One averages user_param_double
 * into fixed buckets inside SQL, and the other counts events per interval in memory. Every public
 * query opens its own EFOccupancyContainer and makes sure results are materialized before that
 * container is disposed.
 */
namespace DRAREREX.Intellect.Analytics.DataSource
{
  using DRAREREX.Intellect.Analytics.Contract;
  using DRAREREX.Intellect.Analytics.Contract.RequestCriteria;
  using DRAREREX.Intellect.Analytics.Contract.RequestResampling;
  using DRAREREX.Intellect.Analytics.Contract.Utils;
  using DRAREREX.Logging;
  using DRAREREX.Reporting.Utility;
  using LinqKit;
  using DRAREREX.Intellect.Analytics.Contract.Mock;

  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Data.Objects.SqlClient;
  using System.Data.SqlClient;
  using System.Linq;
  using System.Linq.Expressions;

  /// <summary>
  /// Интерфейс доступа к данным который используеться расчетом аналитики. Предназначен для интелект-карт: PERSON_NOT_FOUND.
  /// Используются следующие источники данных:
  /// 1. Оп условию <see cref="SimplePath.SourceProtocol">SimplePath.SourceProtocol</see> определяемому в в запросе:
  ///     используеться протокол или
  ///     используеться данные из системной таблицы <see cref="SourceDescriptor.SourceType">SourceDescriptor.SourceType</see>
  /// 2. Все часовые зоны берутся за основу из системной таблицы V_SimpleIntellectTimezones.
  /// </summary>
  public class AnalyticsStorage_CAM_PERSON_NOT_FOUND : IAnalyticsStorage
  {
    /// <summary>
    /// Количество миллисекунд в секунде
    /// </summary>
    private const int SECOND_TO_MS = 1000;
    /// <summary>
    /// Количество миллисекунд в минуте
    /// </summary>
    private const int MINUTE_TO_MS = 60 * 1000;
    /// <summary>
    /// Количество миллисекунд в часе
    /// </summary>
    private const int HOUR_TO_MS = 60 * 60 * 1000;

    /// <summary>
    /// DATEPART/DATEADD part names passed to SqlFunctions in the averaging query.
    /// </summary>
    private const string SQL_HOUR = "hour";
    private const string SQL_MINUTE = "minute";
    private const string SQL_SECOND = "second";
    private const string SQL_MILLISECOND = "millisecond";

    /// <summary>
    /// Entity Framework metadata resources of the EFOccupancy model, combined with the ADO.NET
    /// connection string in the constructor.
    /// </summary>
    private const string METADATA = "res://*/EFOccupancy.csdl|res://*/EFOccupancy.ssdl|res://*/EFOccupancy.msl";
    #region View V_PROTOCOL_CAM_PERSON_NOT_FOUND

    /// <summary>
    /// DDL run by GetSourceDescriptors. It creates the view only when it is missing, so repeated
    /// calls are harmless. The view keeps PROTOCOL rows with objtype FIRSERVER, action
    /// PERSON_NOT_FOUND and a non-blank param2, exposes param2 as objid, and labels every row with
    /// objtype CAM.
    /// </summary>
    private const string V_PROTOCOL_CAM_PERSON_NOT_FOUND =
        "\r\n            IF NOT EXISTS (SELECT * FROM sys.views WHERE object_id = OBJECT_ID(N'[dbo].[V_PROTOCOL_CAM_PERSON_NOT_FOUND]'))\r\n" +
        "EXEC dbo.sp_executesql @statement = N'-- view for  PROTOCOL where obj = CAM and PERSON_NOT_FOUND\r\n" +
        "CREATE VIEW [dbo].[V_PROTOCOL_CAM_PERSON_NOT_FOUND]\r\n" +
        "AS\r\n" +
        "SELECT COALESCE( CAST((NULL) as nvarchar(max)), N''CAM'') as [objtype]\r\n" +
        "      , [param2] as [objid]\r\n" +
        "      ,[action]\r\n" +
        "      ,[region_id]\r\n" +
        "      ,[param0]\r\n" +
        "      ,[param1]\r\n" +
        "      ,[param2]\r\n" +
        "      ,[param3]\r\n" +
        "      ,[user_param_double]\r\n" +
        "      ,[date]\r\n" +
        "      ,[time]\r\n" +
        "      ,[time2]\r\n" +
        "      ,[owner]\r\n" +
        "      ,[pk]\r\n" +
        " FROM [dbo].[PROTOCOL]\r\n" +
        " where [objtype] = N''FIRSERVER'' and [action] = N''PERSON_NOT_FOUND'' and LTRIM(RTRIM([param2])) <> '''''";

    #endregion

    /// <summary>
    /// An entity connection string, not the raw ADO.NET one, because EFOccupancyContainer needs the
    /// metadata part.
    /// </summary>
    private readonly string _connectionString;
    private readonly int _commandTimeout;
    /// <summary>
    /// Создает новый объект <see cref="AnalyticsStorage_CAM_PERSON_NOT_FOUND"/>.
    /// </summary>
    /// <param name="adoConnectionString">ADO.NET connection string</param>
    /// <param name="commandTimeout">Таймаут комманд</param>
    public AnalyticsStorage_CAM_PERSON_NOT_FOUND(string adoConnectionString, int commandTimeout)
    {
      _commandTimeout = commandTimeout;
      _connectionString = ConnectionStringHelper.MakeEntityConnectionString(adoConnectionString, METADATA);
    }

    /// <summary>
    /// Возвращает дескрипторы источников данных для аналитики.
    /// При ошибке возвращает пустой перечень.
    /// </summary>
    /// <param name="sourceType">Тип сорса (камера).</param>
    /// <returns>Перечень дескрипторов источников данных для аналитики.</returns>
    public IEnumerable<ISourceDescriptor> GetSourceDescriptors(string sourceType)
    {
      using (var ctx = new EFOccupancyContainer(_connectionString) { CommandTimeout = _commandTimeout })
      {
        try
        {
          // Ensures the view exists before any later query reads V_PROTOCOL_CAM_PERSON_NOT_FOUND
          // through the container.
          ctx.ExecuteStoreCommand(V_PROTOCOL_CAM_PERSON_NOT_FOUND);
          // sourceType does not filter the result; every row of OBJ_CAM is returned, and
          // sourceType is only written to the log on failure.
          IEnumerable<Detector> res = ctx.ExecuteStoreQuery<Detector>(
              "select id, name from OBJ_CAM")
              .ToArray();

          return res;
        }
        catch (SqlException exc)
        {
          Log.Error(exc, "GetSourceDescriptors({0}) - failed.", sourceType);
          return new Detector[0];
        }
      }
    }

    public List<Firserver> GetFiservers()
    {
      // A new empty list on every call; nothing is read from the database.
      return new List<Firserver>();
    }

    /// <summary>
    /// Возвращает перечень простых часовых зон.
    /// При ошибке возвращает пустой перечень.
    /// </summary>
    /// <returns>Перечень простых часовых зон.</returns>
    public IEnumerable<ISimpleTimeZone> GetSimpleTimeZones()
    {
      using (var ctx = new EFOccupancyContainer(_connectionString) { CommandTimeout = _commandTimeout })
      {
        try
        {
          // ToArray runs the query while the context is still open; a lazy sequence would fail
          // after the using block disposes it.
          IEnumerable<SimpleTimeZone> timeZones = ctx.ExecuteStoreQuery<SimpleTimeZone>(
              @"select * from V_SimpleIntellectTimezones")
              .ToArray();

          return timeZones;
        }
        catch (SqlException exc)
        {
          Log.Error(exc, @"GetSimpleTimeZones() - failed.");
          return new SimpleTimeZone[0];
        }
      }
    }



    /// <summary>
    /// Делает запросы к источнику данных и возвращает их результаты.
    /// </summary>
    /// <param name="requests">Перечень запросов.</param>
    /// <returns>Результат запроса.</returns>
    public IEnumerable<Response> MakeRequests(IEnumerable<Request> requests)
    {
      using (var container = new EFOccupancyContainer(_connectionString) { CommandTimeout = _commandTimeout })
        return requests.Select(rq => doRequest(container, rq)).ToArray();
    }

    public double GetMaxValue(IEnumerable<Request> requests)
    {
      using (var container = new EFOccupancyContainer(_connectionString) { CommandTimeout = _commandTimeout })
      {
        // Flattens the samples of all requests into one sequence, so the maximum is taken across
        // requests, not per request.
        var samples = requests.SelectMany(r => prepareRequest(container, r), (r, s) => s);
        // Yields 0 when no request produces any sample. Max is evaluated here, inside the using
        // block.
        return samples.Select(s => s.Value).DefaultIfEmpty(0).Max();
      }
    }

    /// <summary>
    /// Used as the seed-accumulator function of Aggregate. Each non-empty field of sourceProtocol
    /// is ANDed into one term, and that term is ORed onto the accumulated expression. A null
    /// sourceProtocol leaves the expression unchanged, and one whose fields are all empty adds a
    /// term that is always true, which then matches every row.
    /// </summary>
    private Expression<Func<V_PROTOCOL_CAM_PERSON_NOT_FOUND, bool>> aggregateSourceProtocol(
        Expression<Func<V_PROTOCOL_CAM_PERSON_NOT_FOUND, bool>> expression,
        SourceProtocol sourceProtocol)
    {
      if (sourceProtocol != null)
      {
        var filterBySourceProtocol = PredicateBuilder.True<V_PROTOCOL_CAM_PERSON_NOT_FOUND>();
        if (!string.IsNullOrEmpty(sourceProtocol.SourceId))
          filterBySourceProtocol = filterBySourceProtocol
              .And(@where => @where.objid == sourceProtocol.SourceId);
        if (!string.IsNullOrEmpty(sourceProtocol.SourceType))
          filterBySourceProtocol = filterBySourceProtocol
              .And(@where => @where.objtype == sourceProtocol.SourceType);
        if (!string.IsNullOrEmpty(sourceProtocol.Action))
          filterBySourceProtocol = filterBySourceProtocol
              .And(@where => @where.action == sourceProtocol.Action);
        expression = expression.Or(filterBySourceProtocol);
      }
      return expression;
    }

    private IQueryable<V_PROTOCOL_CAM_PERSON_NOT_FOUND> aggregateProtocolFilter(
        IQueryable<V_PROTOCOL_CAM_PERSON_NOT_FOUND> protocols,
        ProtocolCriterion protocolCriterion)
    {
      if (protocolCriterion != null && protocolCriterion.Protocols != null)
      {
        // The OR chain starts from false, so an empty Protocols list lets no row through, while a
        // null Protocols list applies no filter at all.
        Expression<Func<V_PROTOCOL_CAM_PERSON_NOT_FOUND, bool>> filter = PredicateBuilder.False<V_PROTOCOL_CAM_PERSON_NOT_FOUND>();
        filter = protocolCriterion.Protocols.Aggregate(filter, aggregateSourceProtocol);
        protocols = protocols.Where(filter);
      }
      return protocols;
    }

    private IQueryable<V_PROTOCOL_CAM_PERSON_NOT_FOUND> setCriteria<T>(
        IQueryable<V_PROTOCOL_CAM_PERSON_NOT_FOUND> protocols,
        Request request,
        Func<IQueryable<V_PROTOCOL_CAM_PERSON_NOT_FOUND>, T, IQueryable<V_PROTOCOL_CAM_PERSON_NOT_FOUND>> aggregator)
          where T : Criterion
    {
      // Each criterion of type T adds its own Where in turn, so separate criteria combine with
      // AND.
      T[] criteria = request.GetCriteria<T>();
      if (criteria != null)
        protocols = criteria.Aggregate(protocols, aggregator);
      return protocols;
    }

    /// <summary>
    /// Returns 1 ms before the last zero point at or before time. Example with zero point 360 min
    /// and time 03:00: shifting back 6 h lands on the previous day, and if GetStartOfDay gives
    /// midnight, adding 6 h back gives the previous day's 06:00; the result is 05:59:59.999 of that
    /// day.
    /// </summary>
    private static DateTime getPrevZeroPoint(DateTime time, TimeSpan zeroPointMinutes)
    {
      var p = time.Add(-zeroPointMinutes).GetStartOfDay();
      return (p.Add(zeroPointMinutes)).AddMilliseconds(-1);
    }

    private static DateTime getNextZeroPoint(DateTime time, TimeSpan zeroPointMinutes)
    {
      // The same boundary moved one day later; not called within this class.
      return getPrevZeroPoint(time, zeroPointMinutes).AddDays(1);
    }

    private IQueryable<Sample> prepareRequest(EFOccupancyContainer container, Request request)
    {
      var protocols = container.V_PROTOCOL_CAM_PERSON_NOT_FOUND as IQueryable<V_PROTOCOL_CAM_PERSON_NOT_FOUND>;
      protocols = this.setCriteria<ProtocolCriterion>(protocols, request, aggregateProtocolFilter);

      var dailyDownsampling = request.Resampling as DailyInOutCountingAndAverageDownsampling;
      // A new TimeRange is built from the criterion so that shifting From below changes only this
      // local instance.
      var historyRange = request.GetCriterion<TimeRange>() != null
        ? new TimeRange(request.GetCriterion<TimeRange>())
        : null;
      if (dailyDownsampling != null && historyRange != null)
      {
        // For daily downsampling the lower bound is moved back to the previous zero point, so the
        // first day is queried from its zero point.
        var zeroPointMinutes = TimeSpan.FromMinutes(dailyDownsampling.ZeroPointMinute);
        historyRange.From = getPrevZeroPoint(historyRange.From, zeroPointMinutes);
      }
      if (historyRange != null)
        protocols = protocols.Where(_ => _.time >= historyRange.From && _.time <= historyRange.To);

      // The counting path receives the criterion's own range, not historyRange, so its intervals
      // start from the unshifted From.
      if (request.Resampling is ActionCountingAndAverageDownsampling)
        return prepareRequest(protocols.OrderBy(p => p.time), request.GetCriterion<TimeRange>(),
            request.Resampling as ActionCountingAndAverageDownsampling);

      if (request.Resampling is AverageDownsampling)
        return prepareRequest(protocols, request.Resampling as AverageDownsampling);

      // Resampling types other than the two handled above are rejected.
      throw new ArgumentException("invalid type of request.Resampling");
    }

    private IQueryable<Sample> prepareRequest(
        IQueryable<V_PROTOCOL_CAM_PERSON_NOT_FOUND> protocols,
        AverageDownsampling algorithm)
    {
      // Only TimeSpan.MinValue is rejected here; any other interval is used as given.
      if (algorithm.Interval == TimeSpan.MinValue)
        throw new ArgumentOutOfRangeException("Interval");

      // Each row's time is floored to a bucket aligned at midnight. The milliseconds since
      // midnight, modulo the interval, are subtracted from the time. Example with a 15-minute
      // interval (900,000 ms) and a time of 10:07:30: 36,450,000 mod 900,000 is 450,000, so the
      // bucket is 10:00:00. A null user_param_double counts as 0 in the bucket average.
      var queryableProtocols =
          from protocol in protocols

          let query =
              new
              {
                Param = (protocol.user_param_double ?? 0),
                Timestamp = SqlFunctions.DateAdd(SQL_MILLISECOND,
                    -((SqlFunctions.DatePart(SQL_HOUR, protocol.time) * HOUR_TO_MS +
                    SqlFunctions.DatePart(SQL_MINUTE, protocol.time) * MINUTE_TO_MS +
                    SqlFunctions.DatePart(SQL_SECOND, protocol.time) * SECOND_TO_MS +
                    SqlFunctions.DatePart(SQL_MILLISECOND, protocol.time)) %
                    ((int?)algorithm.Interval.TotalMilliseconds)), protocol.time)
              }

          group query.Param by query.Timestamp into records
          orderby records.Key
          select new Sample
          {
            // The bucket key is nullable in SQL, so a null key becomes DateTime.MinValue.
            DateTime = records.Key ?? DateTime.MinValue,
            Value = records.Average(avg => avg)
          };

      return queryableProtocols;
    }

    private IQueryable<Sample> prepareRequest(
        IQueryable<V_PROTOCOL_CAM_PERSON_NOT_FOUND> protocols,
        TimeRange range,
        ActionCountingAndAverageDownsampling algorithm)
    {
      // Runs in memory: the ordered rows are enumerated, and each sample is stamped with the last
      // millisecond of its interval.
      var result = new List<Sample>();

      if (!protocols.Any())
        return result.AsQueryable();

      int counter = 0;
      // Without a range, the first interval starts at the earliest event; protocols is ordered by
      // time, so First gives that event.
      var intervalStart =
          range == null ? protocols.First().time.Value : range.From;
      // The first boundary lies 1 ms before the start, so the first sample emitted is a zero count
      // at From minus 1 ms.
      DateTime intervalEnd = intervalStart.AddMilliseconds(-1);
      Action<V_PROTOCOL_CAM_PERSON_NOT_FOUND> cntPointInInterval = p =>
        {
          // Before an event is counted, a sample is emitted for every boundary up to its time,
          // including empty intervals. Example with a 10-minute interval and events at From+5 and
          // From+12 minutes: samples (0 at From−1 ms) and then (1 at From+9:59.999) are emitted,
          // and the second event is held for the next interval.
          while (intervalEnd <= p.time)
          {
            result.Add(new Sample
            {
              Value = counter,
              DateTime = intervalEnd
            });

            counter = 0;
            intervalEnd += algorithm.Interval;
          }
        };

      foreach (V_PROTOCOL_CAM_PERSON_NOT_FOUND p in protocols)
      {
        cntPointInInterval(p);
        counter += 1;
      }

      DateTime rangeEnd = range == null ? intervalEnd : range.To;
      // A sentinel at the range end flushes the remaining boundaries and the last partial count.
      // Without a range, rangeEnd equals the current boundary, so exactly one more sample is
      // emitted.
      cntPointInInterval(new V_PROTOCOL_CAM_PERSON_NOT_FOUND { time = rangeEnd });

      return result.AsQueryable();
    }

    private Response doRequest(
        EFOccupancyContainer container,
        Request request)
    {
      // Data is materialized with ToArray while the caller's container is still open.
      return new Response
      {
        Request = request,
        Data = prepareRequest(container, request).ToArray()
      };
    }

    public IEnumerable<Sample> GetQueueLengthLimitOverflowEvents(
        SourceProtocol source,
        DateTime from,
        DateTime to,
        int limitValue,
        int threshold,
        int maxResultCount)
    {
      // Not supported by this storage; always throws.
      throw new NotSupportedException();
    }

    /// <summary>
    /// В данный момент не требуется
    /// </summary>
    public IEnumerable<IntellectCamera> GetLinkedCameras(string sourceId, string sourceType)
    {
      throw new NotSupportedException();
    }
  }
}
