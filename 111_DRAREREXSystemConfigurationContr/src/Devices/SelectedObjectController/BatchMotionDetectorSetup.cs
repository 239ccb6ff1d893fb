/*
 * Batches motion detector setup commands and turns each batch into macros added through the domain
 * service, reporting success or failure back on every command. Callers push commands through
 * OnNext into a lazily created subject; commands are buffered in one-second windows, and each
 * non-empty batch is processed asynchronously, one batch after another. A batch looks up all its
 * cameras in a single call, resolves each detector by name and builds one macro per command.
 * Dispose tears down the subscription and subject once the queue exists.
 */
using Norvivio.Bl.Logic.Analytic;
using Norvivio.Bl.Logic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Norvivio.Bl.Logic.DataAccess;
using Norvivio.Bl.Logic.Resources;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.System.Configuration.Controllers.Devices.UnattachedIpDevices;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    public class BatchMotionDetectorSetup : IDisposable
    {
        private readonly IRootContainer _root;
        /// <summary>
        /// Created on the first OnNext, so no subscription or timer runs until a command arrives.
        /// </summary>
        private readonly Lazy<Subject<MotionDetectorSetup>> _queue;
        /// <summary>
        /// Stays null until createQueue runs, which is why Dispose uses a null check.
        /// </summary>
        private CompositeDisposable _cleanup;

        public BatchMotionDetectorSetup(IRootContainer root)
        {
            _root = root;
            _queue = new Lazy<Subject<MotionDetectorSetup>>(createQueue);
        }

        private Subject<MotionDetectorSetup> createQueue()
        {
            var subject = new Subject<MotionDetectorSetup>();

            // Commands sent within the same one-second window, such as three sent 0.3 s apart,
            // arrive as one list; empty windows are dropped, and Concat starts the next batch only
            // after the previous task finishes.
            var queueSubscriber = subject
                .Buffer(TimeSpan.FromSeconds(1))
                .Where(list => list.Count > 0)
                .Select(commands => Observable.FromAsync(() => processCommandsAsync(commands)))
                .Concat()
                .Subscribe();

            _cleanup = new CompositeDisposable(queueSubscriber, subject);

            return subject;
        }

        private async Task processCommandsAsync(IList<MotionDetectorSetup> commands)
        {
            // A single lookup covers the camera names of every command in the batch; a failed
            // lookup comes back as null.
            var cameraAdapters = await lookupOrDefaultAsync(() => _root
                .DomainComponentCollections
                .GetCameraAdaptersAsync(commands.Select(c => c.CameraName)));

            // With no camera data, every command in the batch is reported as failed.
            if (cameraAdapters == null)
            {
                foreach (var command in commands)
                    command.SetResult(false);

                return;
            }

            var macros = new Dictionary<MacroConfig, MotionDetectorSetup>();

            foreach (var command in commands)
            {
                var cameraAdapter = cameraAdapters
                    .FirstOrDefault(cam => command.CameraName == cam.Name);

                // A missing camera and a missing detector both end in the same failure path below.
                var detector = cameraAdapter != null ?
                    cameraAdapter
                        .Camera
                        .Detectors
                        .Traverse()
                        .FirstOrDefault(d => d.Name == command.DetectorName) :
                    null;

                if (detector == null)
                {
                    Log.Error($"Detector {command.DetectorName} not found.");
                    command.SetResult(false);
                    continue;
                }

                var macro = command.CreateMotionDetectorMacro(detector, cameraAdapter);

                // Each macro is mapped to its command so the shared add result can be reported
                // back per command.
                macros[macro] = command;
            }

            try
            {
                // All macros are added in one call, so they succeed or fail together.
                await _root.DomainService.AddMacrosAsync(macros.Keys);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Cannot setup detectors.");

                foreach (var valuePair in macros)
                    valuePair.Value.SetResult(false);

                return;
            }

            foreach (var valuePair in macros)
                valuePair.Value.SetResult(true);
        }

        /// <summary>
        /// Turns any exception from the lookup into a logged error and a null result.
        /// </summary>
        private static async Task<T> lookupOrDefaultAsync<T>(Func<Task<T>> lookup) where T : class
        {
            try
            {
                return await lookup();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Cannot load cameras.");
                return null;
            }
        }

        public void OnNext(MotionDetectorSetup command)
        {
            _queue.Value.OnNext(command);
        }

        public void Dispose()
        {
            // Does nothing if OnNext was never called, since the queue was never built.
            _cleanup?.Dispose();
        }
    }
}
