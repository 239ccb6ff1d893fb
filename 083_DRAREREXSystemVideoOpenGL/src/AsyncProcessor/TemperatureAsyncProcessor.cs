/*
 * Runs paged temperature-event queries: CreateRequest wraps each page's parameters in a
 * TemperatureRequest, RequestEvents fetches the events from SystemEventsHistoryManager, and
 * ObtainAndProcessResults filters them before passing them to the base class. With no span in the
 * query, events go through unfiltered. Otherwise an event is kept only when a temperature detail's
 * average, converted to the query's unit and truncated to int, falls within the span. A debug line
 * logs the counts before and after filtering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;

namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    public class TemperatureAsyncProcessor : BasePagingSupportAsyncProcessor<TemperatureQueryParams, ITemperatureRequest, IDetectorSystemEvent>, ITemperatureAsyncProcessor
    {
        protected override ITemperatureRequest CreateRequest(Guid trackId, TemperatureQueryParams param, ICameraAdapter camera, TimeRange range)
        {
            return new TemperatureRequest(trackId, param, range, camera);
        }

        protected override async Task<IEnumerable<IDetectorSystemEvent>> RequestEvents(ITemperatureRequest request, TimeSpan rangeSeparator, CancellationToken token)
        {
            return await SystemEventsHistoryManager.RequestTemperatureEventsAsync(request, rangeSeparator, token).ConfigureAwait(false);
        }

        protected override void ObtainAndProcessResults(ITemperatureRequest request, TimeRange range, IDetectorSystemEvent[] data)
        {
            var span = request.Query.Span;
            var unit = request.Query.Unit;

            if (span == null)
            {
                base.ObtainAndProcessResults(request, range, data);
            }
            else
            {
                var list = new List<IDetectorSystemEvent>(data);
                var count = list.Count;

                list = list.Where(r =>
                {
                    foreach (var d in r.Details.Details)
                    {
                        // The first TemperatureInfo detail whose unit matches or is one of the
                        // three known units decides the result, and later details are not
                        // examined.
                        if (d is TemperatureInfo temInf)
                        {
                            if (temInf.Avg.Unit == unit)
                            {
                                return span.IsInRange((int)temInf.Avg.Value);
                            }
                            switch (temInf.Avg.Unit)
                            {
                                case ETemperatureUnit.Celcium:
                                    // From Celsius, 36.6 becomes 36.6*9/5+32 = 97.88, and the int
                                    // cast truncates it to 97 before the range check; the other
                                    // target is Kelvin.
                                    return unit == ETemperatureUnit.Farenheit ? span.IsInRange((int)(temInf.Avg.Value * 9 / 5 + 32)) : span.IsInRange((int)(temInf.Avg.Value + 273.15));
                                case ETemperatureUnit.Farenheit:
                                    return unit == ETemperatureUnit.Celcium ? span.IsInRange((int)((temInf.Avg.Value - 32) * 5 / 9)) : span.IsInRange((int)((temInf.Avg.Value - 32) * 5 / 9 + 273.15));
                                case ETemperatureUnit.Celvin:
                                    return unit == ETemperatureUnit.Celcium ? span.IsInRange((int)(temInf.Avg.Value - 273.15)) : span.IsInRange((int)((temInf.Avg.Value - 273.15) * 9 / 5 + 32));
                                default:
                                    // An unrecognised source unit leaves the switch, and the loop
                                    // moves on to the next detail.
                                    break;
                            }
                        }
                    }

                    // Reached only when no detail decided above; each raw average is checked
                    // without conversion, so an event with no TemperatureInfo is dropped.
                    return r.Details.Details.Any(d =>
                    {
                        if (d is TemperatureInfo temInf)
                        {
                            return span.IsInRange((int)temInf.Avg.Value);
                        }

                        return false;
                    });
                }).ToList();
                LogDebug(request.TraceId, $"Temperature filter: received - {count} events. Filtered - {list.Count}");
                base.ObtainAndProcessResults(request, range, list.ToArray());
            }
        }
    }
}
