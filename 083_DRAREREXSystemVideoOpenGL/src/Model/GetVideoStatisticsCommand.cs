/*
 * Asks each grabber channel for its endpoint statistics and passes the collected results to
 * StatisticsGot subscribers, moving to the UI thread when needed. Execute walks the channels in
 * order. A channel with a null grabber, or whose GetStatistic throws (logged), is skipped, so the
 * results may hold fewer entries than there are channels. The event is raised once per Execute
 * even when the list is empty. ExecuteAsync runs synchronously.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Logging;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Video.OpenGL.Model
{
    public class GetVideoStatisticsCommand : ICommand
    {
        /// <summary>
        /// Enumerated afresh on every Execute; each pair holds a viewport number and a grabber
        /// channel that may be null.
        /// </summary>
        private readonly IEnumerable<Pair<ushort, IGrabberChannel>> _channels;

        public GetVideoStatisticsCommand(IEnumerable<Pair<ushort, IGrabberChannel>> channels)
        {
            _channels = Guard.ArgumentNotNull(channels, "channels");
        }

        public event DataEventHandler<IEnumerable<Pair<ushort, EndpointStatistics>>> StatisticsGot;

        public Task ExecuteAsync(CancellationToken token = default) { Execute(); return Task.CompletedTask; }

        public void Execute()
        {
            IList<Pair<ushort, EndpointStatistics>> results = new List<Pair<ushort, EndpointStatistics>>();
            foreach (var channel in _channels)
            {
                // Nullable so that a skipped or failed channel adds nothing to the results.
                EndpointStatistics? stat = null;
                try
                {
                    if (channel.Second != null)
                    {
                        stat = channel.Second.GetStatistic();
                    }
                }
                catch (global::System.Exception ex)
                {
                    Log.Error(ex, "[GetVideoStatisticsCommand]: Can't get video statistics for ngp view port {0}",
                        channel.First);
                }
                if (stat.HasValue)
                {
                    results.Add(new Pair<ushort, EndpointStatistics>(channel.First, stat.Value));
                }
            }
            onStatisticsGot(results);
        }

        private void onStatisticsGot(IEnumerable<Pair<ushort, EndpointStatistics>> results)
        {
            DataEventHandler<IEnumerable<Pair<ushort, EndpointStatistics>>> handler = StatisticsGot;
            if (handler != null)
            {
                // Unlike GetInstanceOrDefault in the export adapter, this result is used without a
                // null check, so a synchronizer must be registered while there are subscribers.
                ISynchronizeInvoke invoker = ServiceLocator.GetInstance<ISynchronizeInvoke>();
                // A true result is taken to mean this method was handed to the UI thread with the
                // same results; returning here keeps the event from also firing on the calling
                // thread.
                if (invoker.SyncMarshalToUIThreadIfRequired(onStatisticsGot, results))
                    return;

                // Runs on the thread that needs no marshalling, with the results list built in
                // Execute.
                handler(this, new DataEventArgs<IEnumerable<Pair<ushort, EndpointStatistics>>>(results));
            }
        }
    }
}
