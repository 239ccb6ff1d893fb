/*
 * Loads PTZ tour names and preset lists for an access point through the telemetry gRPC service and
 * caches the loading task per access point, so concurrent and later callers share one request.
 * Loads for the same access point, tours and presets alike, run one at a time behind a shared
 * semaphore. Each load makes up to five attempts, 500 ms apart. A successful result stays cached
 * for the provider's lifetime, while a final failure is evicted so that the next call loads again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using Norvivio.Bl.Ptz;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    /// <summary>
    /// Signals that tour or preset data could not be obtained; it is the only exception that
    /// loadAsync retries and that getAsync evicts on.
    /// </summary>
    public class PtzDataUnavailableException : Exception
    {
        public PtzDataUnavailableException(string message) : base(message)
        {
        }

        public PtzDataUnavailableException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public class PtzProvider
    {
        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<PtzProvider>();

        /// <summary>
        /// Counts the first attempt too, so a load gets at most four retries and about 2 s of total
        /// delay.
        /// </summary>
        private const int MAX_ATTEMPTS = 5;
        private const int RETRY_DELAY_MS = 500;
        private readonly IRootContainer _root;
        private readonly object _lock = new object();
        /// <summary>
        /// One gate per access point, created on first use and shared by tour and preset loads;
        /// entries are never removed.
        /// </summary>
        private readonly Dictionary<string, SemaphoreSlim> _gates = new Dictionary<string, SemaphoreSlim>();
        /// <summary>
        /// Maps each access point to its in-flight or completed load; guarded by _lock, like
        /// _presets and _gates.
        /// </summary>
        private readonly Dictionary<string, Task<IReadOnlyCollection<string>>> _tours = new Dictionary<string, Task<IReadOnlyCollection<string>>>();
        private readonly Dictionary<string, Task<IReadOnlyCollection<PresetInfo>>> _presets = new Dictionary<string, Task<IReadOnlyCollection<PresetInfo>>>();

        public PtzProvider(IRootContainer root)
        {
            _root = Guard.ArgumentNotNull(root, nameof(root));
        }

        public Task<IReadOnlyCollection<string>> GetToursAsync(string accessPoint, CancellationToken token = default)
        {
            return getAsync(_tours, accessPoint, requestToursAsync, token);
        }

        public Task<IReadOnlyCollection<PresetInfo>> GetPresetsAsync(string accessPoint, CancellationToken token = default)
        {
            return getAsync(_presets, accessPoint, requestPresetsAsync, token);
        }

        private async Task<IReadOnlyCollection<T>> getAsync<T>(Dictionary<string, Task<IReadOnlyCollection<T>>> requests,
                                                               string accessPoint,
                                                               Func<string, Task<IReadOnlyCollection<T>>> requestAsync,
                                                               CancellationToken token)
        {
            // Null or empty access points short-circuit to an empty result and are never cached.
            if (accessPoint.IsNullOrEmpty())
                return Array.Empty<T>();

            Task<IReadOnlyCollection<T>> pending;
            // Lookup and insert happen under one lock, so two callers cannot start duplicate
            // loads. loadAsync runs synchronously up to its first await and re-enters _lock in
            // getGate, which works because Monitor locks are reentrant on the same thread.
            lock (_lock)
            {
                if (!requests.TryGetValue(accessPoint, out pending))
                {
                    pending = loadAsync(accessPoint, requestAsync);
                    requests.Add(accessPoint, pending);
                }
            }
            try
            {
                // The token is checked only after the shared load finishes. It neither cancels nor
                // shortens the load, and a successful result stays cached even for a cancelled
                // caller.
                var result = await pending.ConfigureAwait(continueOnCapturedContext: false);
                token.ThrowIfCancellationRequested();
                return result;
            }
            catch (PtzDataUnavailableException)
            {
                // Every awaiter of the failed task reaches this point; forget removes the entry at
                // most once and never removes a newer task that another caller already stored.
                forget(requests, accessPoint, pending);
                throw;
            }
        }

        private async Task<IReadOnlyCollection<T>> loadAsync<T>(string accessPoint, Func<string, Task<IReadOnlyCollection<T>>> requestAsync)
        {
            SemaphoreSlim gate = getGate(accessPoint);
            await gate.WaitAsync().ConfigureAwait(continueOnCapturedContext: false);
            try
            {
                // Example: failures on attempts 1 to 4 each log and wait 500 ms, while a failure
                // on attempt 5 fails the filter and propagates to every awaiter.
                for (int attempt = 1;; attempt++)
                {
                    try
                    {
                        return await requestAsync(accessPoint).ConfigureAwait(continueOnCapturedContext: false);
                    }
                    catch (PtzDataUnavailableException e) when (attempt < MAX_ATTEMPTS)
                    {
                        Log.Warn(e, $"Request to telemetry {accessPoint} failed, attempt={attempt}. Retrying.");
                        await Task.Delay(RETRY_DELAY_MS).ConfigureAwait(continueOnCapturedContext: false);
                    }
                }
            }
            finally
            {
                // Releasing in finally keeps a failed or exhausted load from blocking later loads
                // for this access point.
                gate.Release();
            }
        }

        private async Task<IReadOnlyCollection<string>> requestToursAsync(string accessPoint)
        {
            GetToursResponse response;
            try
            {
                // Any exception from the call is wrapped, so the retry loop treats transport
                // failures the same as error codes.
                response = await _root.Grpc.ExecuteAsync<TelemetryService.TelemetryServiceClient, GetToursResponse>(client =>
                  client.GetToursAsync(new GetToursRequest() { AccessPoint = accessPoint }, null, _root.DeadlineService.Deadline(client, EServiceOpertions.Delete))).ConfigureAwait(continueOnCapturedContext: false);
            }
            catch (Exception e)
            {
                throw new PtzDataUnavailableException($"getTours for telemetry {accessPoint} has failed.", e);
            }
            if (response.ErrorCode != GetToursResponse.Types.EErrorCode.Success)
            {
                throw new PtzDataUnavailableException($"getTours for telemetry {accessPoint} returned {response.ErrorCode}.");
            }
            return response.Tours.Select(tour => tour.Name).ToArray();
        }

        private async Task<IReadOnlyCollection<PresetInfo>> requestPresetsAsync(string accessPoint)
        {
            PresetCollectionResponse response;
            try
            {
                response = await _root.Grpc.ExecuteAsync<TelemetryService.TelemetryServiceClient, PresetCollectionResponse>(client =>
                    client.GetPresetsInfoAsync(new GetPresetsInfoRequest() { AccessPoint = accessPoint },
                                                                            null,
                                                                            _root.DeadlineService.Deadline(client, EServiceOpertions.Delete)))
                      .ConfigureAwait(continueOnCapturedContext: false);
            }
            catch (Exception e)
            {
                throw new PtzDataUnavailableException($"getPresets for telemetry {accessPoint} has failed.", e);
            }
            if (response.ErrorCode != PresetCollectionResponse.Types.EErrorCode.Success)
            {
                throw new PtzDataUnavailableException($"getPresets for telemetry {accessPoint} returned {response.ErrorCode}.");
            }
            // Presets are returned sorted by Position.
            return response.PresetInfo.OrderBy(preset => preset.Position).ToArray();
        }

        private SemaphoreSlim getGate(string accessPoint)
        {
            lock (_lock)
            {
                if (!_gates.TryGetValue(accessPoint, out var semaphore))
                {
                    semaphore = new SemaphoreSlim(1, 1);
                    _gates.Add(accessPoint, semaphore);
                }
                return semaphore;
            }
        }

        private void forget<T>(Dictionary<string, Task<IReadOnlyCollection<T>>> requests, string accessPoint, Task<IReadOnlyCollection<T>> request)
        {
            lock (_lock)
            {
                // Comparing by reference keeps a replacement task, stored after this failure, from
                // being evicted.
                if (requests.TryGetValue(accessPoint, out var existing) && ReferenceEquals(existing, request))
                {
                    requests.Remove(accessPoint);
                }
            }
        }
    }
}
