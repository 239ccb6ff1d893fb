/*
 * Drives the setup of one newly added camera as a chain of asynchronous steps: installer camera
 * properties first, then, depending on licence and archive binding, creation and configuration of
 * a situation or motion detector. Each step stores the following one in _nextAction under _lock
 * before starting work, and command events or the detector collection event later run that stored
 * action. SetupAsync returns an unstarted task that complete() starts when the chain ends or is
 * cancelled. That task runs finish, which throws if any step reported failure, so callers see the
 * task fault.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Journals;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Data;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Configuration.Controllers.Devices.UnattachedIpDevices;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;
using garvito.ngp.Common;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    public class AddedDeviceSetup
    {
        private readonly IBusinessLayerProvider _businessLayerProvider;
        private readonly AsyncConfigCommandProcessor _asyncConfigCommandProcessor;
        private readonly ICamera _templateCamera;

        /// <summary>
        /// Guards _nextAction and every step transition, so cancel and a command callback never run
        /// a step at the same time.
        /// </summary>
        private object _lock = new Object();
        /// <summary>
        /// Sticky failure flag: once any command reports failure it stays true and makes the finish
        /// task throw.
        /// </summary>
        private bool _error;
        private CancellationToken _token;
        private CreateDetectorCommand _createDetectorCommand;
        private IDetector2 _detector;
        private readonly bool _createSituationDetector;
        private readonly CameraRecordMode _createMotionDetector;
        /// <summary>
        /// The step to run when the current command or event finishes; cancel also runs it so the
        /// step can clean up, for example by detaching the collection handler.
        /// </summary>
        private Action _nextAction;
        private Task _finishTask;
        private CancellationTokenRegistration _cancellationTokenRegistration;
        private IObjectNamingService _namingService;
        private readonly SearchObjectController _searchObjectController;

        public AddedDeviceSetup(
            ICamera camera,
            DiscoveredIpDeviceData data,
            ICamera templateCamera,
            IBusinessLayerProvider blProvider,
            AsyncConfigCommandProcessor asyncConfigCommandProcessor, SearchObjectController searchObjectController)
        {
            _asyncConfigCommandProcessor = asyncConfigCommandProcessor;
            _businessLayerProvider = blProvider;
            _templateCamera = templateCamera;
            Camera = camera;
            Data = data;
            // A situation detector is wanted only for the "ExternalArchive" model, and only when
            // the licence service allows creating one more SmartSearch item on the data's host.
            _createSituationDetector = Data.Model == "ExternalArchive" &&
                ServiceLocator.GetInstance<ILicenseTypeService>().CheckIfCreateAvailable(LicensedFeatureType.SmartSearch, Data.Host, 1);
            // Without a binding mode item the mode is None, which fails the MotionReadOnly test in
            // createAndSetupDetectors and so skips motion detector creation.
            _createMotionDetector = Data.CameraToArchiveBindingModeItem != null ? Data.CameraToArchiveBindingModeItem.Mode : CameraRecordMode.None;
            _namingService = ServiceLocator.GetInstanceOrDefault<IObjectNamingService>();
            _searchObjectController = searchObjectController;
        }

        public DiscoveredIpDeviceData Data { get; private set; }
        public string CameraName { get { return Camera.Name; } }
        public ICamera Camera { get; private set; }

        public Task SetupAsync(CancellationToken token)
        {
            _token = token;
            // Created but not started: it is the handle returned to callers and is started only by
            // complete().
            _finishTask = new Task(finish, CancellationToken.None);
            // A token that cannot be cancelled gets no registration, and disposing the default
            // registration in finish does nothing.
            if (token.CanBeCanceled)
            {
                // Cancelling runs the pending step, which sees the cancelled token and returns, and
                // then finishes; with no step pending it finishes directly.
                _cancellationTokenRegistration = _token.Register(state => cancel(), null, false);
            }
            // Passing the token means a token already cancelled skips this first step; in that
            // case Register above has already run cancel synchronously, and with no step pending,
            // cancel starts the finish task.
            Task.Factory.StartNew(createInstallerCameraPropertiesCommand, token, TaskCreationOptions.None, TaskScheduler.Default);
            return _finishTask;

        }

        private void finish()
        {
            // Detaches the cancel callback so that a cancellation after the chain has ended no
            // longer runs a step.
            _cancellationTokenRegistration.Dispose();
            throwIfErrorOccurred();
        }

        private void complete()
        {
            // Task.Start throws on a task that was already started, and both the chain and cancel
            // can reach this point, so only the first call starts it.
            if (_finishTask.Status == TaskStatus.Created)
            {
                _finishTask.Start(TaskScheduler.Default);
            }
        }

        private void cancel()
        {
            lock (_lock)
            {
                if (_nextAction != null)
                {
                    _nextAction();
                    complete();
                }
                else
                {
                    complete();
                }
            }
        }

        private void throwIfErrorOccurred()
        {
            if (_error)
            {
                // The exception carries no message; it only marks the returned task as faulted.
                throw new Exception();
            }
        }

        private void createInstallerCameraPropertiesCommand()
        {
            lock (_lock)
            {
                // Set before the cancellation check so that a cancel arriving now still finds a
                // pending step to run.
                _nextAction = createAndSetupDetectors;
            }
            if (_token.IsCancellationRequested)
            {
                return;
            }
            var installerCameraPropertiesCommand = new InstallerCameraProperiesCommand(Camera, Data, _businessLayerProvider, _templateCamera);
            // Both outcomes move the chain on; a failure is only recorded, so detector creation
            // still follows an error here.
            installerCameraPropertiesCommand.Completed += (s, e) => processCommandResult(true);
            installerCameraPropertiesCommand.Error += (s, e) => processCommandResult(false);
            _asyncConfigCommandProcessor.Enqueue(installerCameraPropertiesCommand);
        }

        private void createAndSetupDetectors()
        {
            if (_token.IsCancellationRequested)
            {
                return; //if canceled, please call finish
            }

            // The token is checked again inside the lock because cancel may have run the pending
            // step while this thread waited.
            lock (_lock)
            {
                if (_token.IsCancellationRequested)
                {
                    return;
                }

                if (_createSituationDetector)
                {
                    createAndSetupSituationDetector();
                    return;
                }
                // The binding is looked up by camera name; without an archive there is no binding
                // and no motion detector.
                var storageArchiveBinding = Data.Archive != null ? Data.Archive.GetBinding<IStorageArchiveBinding>(CameraName) : null;
                // The mask test needs every MotionReadOnly bit to be present in the mode, so a
                // mode that combines those bits with others also qualifies.
                if (storageArchiveBinding != null && (_createMotionDetector & CameraRecordMode.MotionReadOnly) == CameraRecordMode.MotionReadOnly)
                {
                    createAndSetupMotionDetector(_createMotionDetector);
                    return;
                }
                // Neither detector is needed, so the chain ends here.
                complete();
            }
        }


        private void createAndSetupMotionDetector(CameraRecordMode mode)
        {
            // The following step is run by processDetectorCreation when the collection reports a
            // change, not by the create command's completion.
            _nextAction = createMotionDetectorSetupCommand;
            _businessLayerProvider.ComponentCollectionChangedObserver.DetectorCollectionChanged += processDetectorCreation;
            if (mode == CameraRecordMode.MotionAnalytical)
            {
                // For analytical mode "motion_detection" is tried before "MotionDetection";
                // CreateDetectorCommand picks the first candidate that maps to a supported type.
                createDetector(new [] { "motion_detection", "MotionDetection" });
                return;
            }
            createDetector(new [] { "MotionDetection" });
        }

        private void createAndSetupSituationDetector()
        {
            _nextAction = createSituationDetectorSetupCommand;
            _businessLayerProvider.ComponentCollectionChangedObserver.DetectorCollectionChanged += processDetectorCreation;
            createDetector(new [] { "SceneDescription" });
        }

        private void createDetector(string[] possibleDetectorTypes)
        {
            _createDetectorCommand = new CreateDetectorCommand(Camera, possibleDetectorTypes);
            // Only Error is wired, because success is seen through DetectorCollectionChanged; a
            // failure runs the pending setup step with _detector still null, so that step simply
            // completes.
            _createDetectorCommand.Error += (s, e) => processCommandResult(false);
            _asyncConfigCommandProcessor.Enqueue(_createDetectorCommand);
        }

        private void createMotionDetectorSetupCommand()
        {
            // Detached before the cancellation check, so a cancel, which runs this step, still
            // removes the handler.
            _businessLayerProvider.ComponentCollectionChangedObserver.DetectorCollectionChanged -= processDetectorCreation;

            if (_token.IsCancellationRequested)
            {
                return; //if canceled, please call finish
            }

            lock (_lock)
            {
                if (_token.IsCancellationRequested)
                {
                    return;
                }
                // From here the chain ends with complete, either after the setup reports back or
                // at once when no detector was caught.
                _nextAction = complete;
                if (_detector != null)
                {
                    var motionDetectorSetup = new MotionDetectorSetup(_detector, Data, _token);
                    // The setup reports a success flag, and a false value marks the whole setup as
                    // failed.
                    motionDetectorSetup.Completed += (s, e) => processCommandResult(e.Data);
                    _searchObjectController.EnqueueMotionDetectorSetup(motionDetectorSetup);
                }
                else
                {
                    complete();
                }
            }
        }

        private void createSituationDetectorSetupCommand()
        {
            _businessLayerProvider.ComponentCollectionChangedObserver.DetectorCollectionChanged -= processDetectorCreation;

            if (_token.IsCancellationRequested)
            {
                return; //if canceled, please call finish
            }

            lock (_lock)
            {
                if (_token.IsCancellationRequested)
                {
                    return;
                }
                _nextAction = complete;
                if (_detector != null)
                {
                    var situationSetupCommand = new SituationDetectorSetupCommand(_detector);
                    situationSetupCommand.Completed += (s, e) => processCommandResult(true);
                    situationSetupCommand.Error += (s, e) => processCommandResult(false);
                    _asyncConfigCommandProcessor.Enqueue(situationSetupCommand);
                }
                else
                {
                    complete();
                }
            }
        }

        private void processCommandResult(bool success)
        {
            // Recorded before the cancellation check, so a failure still makes finish throw after
            // a cancel.
            _error = _error || !success;
            if (_token.IsCancellationRequested)
            {
                return; //if canceled, please call finish
            }

            lock (_lock)
            {
                if (_token.IsCancellationRequested)
                {
                    return;
                }
                _nextAction();
            }
        }

        private void processDetectorCreation(object sender, ComponentCollectionChangedEventArgs<IDetector2> e)
        {
            if (_token.IsCancellationRequested)
            {
                return; //if canceled, please call finish
            }

            CallHelper.AsyncInvoke(() =>
            {
                lock (_lock)
                {
                    if (_token.IsCancellationRequested)
                    {
                        return;
                    }
                    // Events for other cameras are ignored and leave the pending step waiting.
                    var parentCamera = e.Owner as ICamera;
                    var detectorUid = _createDetectorCommand != null ? _createDetectorCommand.DetectorUid : null;
                    if (parentCamera == null || parentCamera != Camera)
                    {
                        return;
                    }
                    // A detector counts as the new one when its name contains the uid captured by
                    // CreateDetectorCommand; if nothing was created, the uid is null and no
                    // detector is taken.
                    if (e.Action == CollectionChangeAction.Add && !string.IsNullOrEmpty(detectorUid) && e.Component.Name.Contains(detectorUid))
                    {
                        var namingService = ServiceLocator.GetInstance<IObjectNamingService>();
                        AuditJournalServiceHelper.ForDomainOnly(
                            ServiceLocator.GetInstance<IBusinessLayerProvider>().AuditJournalServices,
                            parentCamera.Host.Domain,
                            o =>
                                o.AddEvent(o.AuditEventFactory.CreateDetectorAddEvent(
                                    namingService.GetDisplayName(e.Component),
                                    namingService.GetDisplayName(parentCamera),
                                    parentCamera.Host.GetDisplayName())));
                        _detector = e.Component;
                    }
                    // Any change on this camera runs the pending step, matched or not; when it did
                    // not match, _detector stays null and the step completes without configuring a
                    // detector.
                    if (!_token.IsCancellationRequested)
                    {
                        _nextAction();
                    }
                }
            }, _token, TaskScheduler.Default);
        }

    }
}
