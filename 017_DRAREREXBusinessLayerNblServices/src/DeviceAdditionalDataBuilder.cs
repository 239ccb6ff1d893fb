/*
 * Fetches additional device data for a unit through the dynamic parameters service and retries
 * failures with growing random delays. Each accepted request replaces the current BuilderTask in a
 * BehaviorSubject, and the previous task is disposed first. Tasks run one after another through
 * Concat, so a new task starts only once the previous Run has returned. Each task marks the unit
 * as acquiring for the whole of its Run. It applies the received properties to the unit on
 * success. A manual retry cuts the current wait short and restarts the backoff count.
 */
using Norvivio.Bl.Config;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;


namespace DRAREREX.BusinessLayer.NblServices
{
    public class DeviceAdditionalDataBuilder : IDeviceAdditionalDataBuilder, IObjectDescriptorExtender
    {   
        private const int MAX_ATTEMPT_COUNT = 10;
        /// <summary>
        /// Backoff unit: attempt n waits a random time from n*1000 up to but not including n*2000
        /// ms, so the tenth wait lasts 10000 to 19999 ms.
        /// </summary>
        private const int ATTEMPT_DELAY_STEP_MS = 1000;

        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<DeviceAdditionalDataBuilder>();
        private static readonly Random _random = new Random();
        private readonly IRootContainer _root;
        /// <summary>
        /// Starts as null, which the constructor's filter skips, and afterwards always holds the
        /// latest task.
        /// </summary>
        private readonly BehaviorSubject<BuilderTask> _currentTask = new BehaviorSubject<BuilderTask>(null);
        
        public DeviceAdditionalDataBuilder(IRootContainer root)
        {
            _root = root;
            // FromAsync starts Run only when Concat subscribes, and Concat subscribes only after
            // the previous Run completes. A replaced task must therefore exit, which it does once
            // disposed, before its successor runs.
            _currentTask.Where(v => v != null).Select(task => Observable.FromAsync(task.Run)).Concat().Subscribe();
        }

        public void RetryIfFailed()
        {
            // Only the latest task is reachable here, because earlier tasks were disposed when
            // they were replaced.
            _currentTask.Value?.RetryIfFailed();
        }

        public void AcquireDeviceAdditionalData(IUnitTypeDescriptor unit, CancellationToken token)
        {
            if (!ShouldAcquireDeviceAdditionalData(unit))
            {
                return;
            }

            // Disposing the old task cancels its request and any pending wait, so its Run loop
            // ends and the queued successor can start.
            _currentTask.Value?.Dispose();

            _currentTask.OnNext(new BuilderTask(_root, unit, token));
        }

        private bool ShouldAcquireDeviceAdditionalData(IUnitTypeDescriptor unit)
        {
            string selectedUid = _root.DynamicParametersService?.SelectedElementUid;

            // Accepted when nothing is selected or the unit itself is the selected element.
            if (selectedUid.IsNullOrEmpty() || unit.Uid == selectedUid)
            {
                return true;
            }

            // For these three unit types, the unit is also accepted when any ancestor, found by
            // walking Parent until it has no value, is the selected element. Every other type
            // needs an exact match.
            if (unit.Type.In(new UnitType[] { UnitType.VideoChannel, UnitType.VideoStreaming, UnitType.VisualElement }))
            {
                Optional<IUnitTypeDescriptor> parent = unit.Parent;

                while (parent.HasValue)
                {
                    if (parent.Value.Uid == selectedUid)
                    {
                        return true;
                    }

                    parent = parent.Value.Parent;
                }
            }


            return false;
        }

        private class BuilderTask : IDisposable
        {
            /// <summary>
            /// Disposing this ends the task. It cancels the request token and whichever delay token
            /// is current at that moment, because the lambda reads the field at dispose time.
            /// </summary>
            private readonly CompositeDisposable _cleanup;
            private readonly CancellationDisposable _requestToken;
            private readonly IRootContainer _root;
            private readonly IUnitTypeDescriptor _unit;
            /// <summary>
            /// Replaced before every wait, so RetryIfFailed and cleanup act on the wait that is in
            /// progress.
            /// </summary>
            private CancellationDisposable _delayToken;
            private AcquireDeviceAdditionalDataResponse.Types.EStatus _status;

            public BuilderTask(IRootContainer root, IUnitTypeDescriptor unit, CancellationToken unitToken)
            {
                _root = root;
                _unit = unit;
                _requestToken = new CancellationDisposable();
                _delayToken = new CancellationDisposable();
                _cleanup = new CompositeDisposable( 
                    _requestToken,
                    Disposable.Create(() => _delayToken.Dispose())
                    );

                // Cancelling the caller's token disposes the whole task, with the same effect as
                // replacing it.
                _cleanup.Add(unitToken.Register(() => _cleanup.Dispose()));
            }

            public void Dispose()
            {
                _cleanup.Dispose();
            }

            public void RetryIfFailed()
            {
                // Skipped when the current delay has already been cut short.
                if (_status != AcquireDeviceAdditionalDataResponse.Types.EStatus.Error || _delayToken.IsDisposed)
                {
                    return;
                }

                // Cancelling the delay makes Run catch TaskCanceledException, reset attempt to 1
                // and request again at once.
                _delayToken.Dispose();
            }

            public async Task Run()
            {
                string errorMessage = $"Getting device additional data of unit '{_unit.Uid}' failed.";
  
                int attempt = 1;

                // Paired with the End call in finally, which runs whether Run returns, exits its
                // loop or throws.
                _unit.BeginAcquiringDynamicProperties();

                try
                {

                    // Ends after ten attempts or once disposed; a successful result returns from
                    // inside the loop.
                    while (attempt <= MAX_ATTEMPT_COUNT && !_cleanup.IsDisposed)
                    {
                        try
                        {
                            var status = await acquireDeviceAdditionalDataAsync().ConfigureAwait(false);
                            _status = status;

                            if (_status == AcquireDeviceAdditionalDataResponse.Types.EStatus.Accessible || _cleanup.IsDisposed)
                            {
                                return;
                            }

                            // Example: attempt 2 waits 2000 to 3999 ms, because the upper bound of
                            // Random.Next is exclusive.
                            int delay = _random.Next(ATTEMPT_DELAY_STEP_MS * attempt, ATTEMPT_DELAY_STEP_MS * attempt * 2);

                            Log.Trace($"{errorMessage} A next attempt ({attempt} of {MAX_ATTEMPT_COUNT}) will be made in {delay} ms.");

                            _delayToken = new CancellationDisposable();

                            var token = _delayToken.Token;

                            try
                            {
                                await Task.Delay(delay, token).ConfigureAwait(false);
                                attempt++;
                                continue;
                            }
                            catch (TaskCanceledException)
                            {
                                // A retry request restarts the backoff from attempt 1.
                                // Cancellation caused by disposal also lands here, but the loop
                                // condition then exits.
                                attempt = 1;
                                continue;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Marked Error so that RetryIfFailed accepts a retry for this task.
                            _status = AcquireDeviceAdditionalDataResponse.Types.EStatus.Error;
                            Log.Error(ex, errorMessage);
                        }
                    }
                }
                finally
                {
                    _unit.EndAcquiringDynamicProperties();
                }
            }


            private async Task<AcquireDeviceAdditionalDataResponse.Types.EStatus> acquireDeviceAdditionalDataAsync()
            {
                // Defaults to Accessible, so a cancelled request reports success and Run stops
                // instead of treating it as a failure.
                AcquireDeviceAdditionalDataResponse.Types.EStatus status = AcquireDeviceAdditionalDataResponse.Types.EStatus.Accessible;
                IList<PropertyDescriptor> properties = null;

                try
                {
                    (status, properties) = await _root.DynamicParametersService.AcquireDeviceAdditionalDataAsync(_unit.Uid, _requestToken.Token).ConfigureAwait(false);
                }
                catch (TaskCanceledException)
                {
                    return status;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, nameof(acquireDeviceAdditionalDataAsync));

                    status = AcquireDeviceAdditionalDataResponse.Types.EStatus.Error;
                }

                if (status == AcquireDeviceAdditionalDataResponse.Types.EStatus.Accessible && properties != null)
                {
                    // Properties are applied only for an Accessible result that actually carried
                    // data. Cancellation yields Accessible with null properties and so changes
                    // nothing.
                    CallHelper.AsyncInvoke(() => _unit.SetDeviceAdditionalData(properties));
                }

                return status;
            }
        }

       

    }
}
