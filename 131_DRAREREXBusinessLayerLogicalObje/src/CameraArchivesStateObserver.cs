/*
 * Tracks whether a camera's archive recording is active and raises ArchiveRecordingStatusChanged
 * when that flag flips. Start subscribes to the activation and change events of every archive on
 * the camera, and to the state events of each archive's binding for the camera's name. Each such
 * event pushes a signal into a subject. The subject is sampled every 500 ms, so a burst of signals
 * collapses into at most one check per interval, which compares CurrentArchiveState against Ok.
 * All subscriptions live in one CompositeDisposable released by Dispose, and reading
 * IsRecordingActive starts the observer lazily.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using ICamera = garvito.ngp.BusinessLayer.ICamera;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
    public class CameraArchivesStateObserver : IDisposable
    {
        private const int UPDATE_STATUS_WAIT_MILLISECONDS = 500;

        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<CameraArchivesStateObserver>();

        private readonly ICamera _camera;

        private bool _isRecordingActive;

        private bool _isStarted;

        public CameraArchivesStateObserver( ICamera camera )
        {
            _camera = Guard.ArgumentNotNull( camera, "camera" );
        }

        private CompositeDisposable _cleanup = new CompositeDisposable();

        private readonly Subject<Unit> _onRecordingStateUpdated = new Subject<Unit>();

        public bool IsRecordingActive
        {
            get
            {
                // Because checks run only on sample ticks, the first read after a lazy start
                // returns false until the first tick has computed the state.
                if (!_isStarted)
                {
                    Start();
                }
                return _isRecordingActive;
            }
        }

        public event EventHandler ArchiveRecordingStatusChanged;

        public void Start()
        {
            // _isStarted is never reset, so Start runs once; calling it after Dispose does not
            // resubscribe.
            if (_isStarted)
                return;
            _isStarted = true;
            _cleanup.Dispose();
            _cleanup = new CompositeDisposable();

            _camera.Archives.ForEach( subscribeToArchive );
            _camera.Archives.Select( archive => archive.GetBinding<IArchiveBinding>( _camera.Name ) ).
                    Where( binding => binding != null ).
                    ForEach( subscribeToArchiveBinding );

            // Sample emits only the latest signal in each 500 ms window and nothing in windows
            // without one. For example, ten events within 200 ms lead to a single check.
            _cleanup.Add(_onRecordingStateUpdated.Sample( TimeSpan.FromMilliseconds(UPDATE_STATUS_WAIT_MILLISECONDS) )
                                                 .Subscribe(_ => onUpdateRecordingState()));
            // Seeds one signal so the initial state is computed at the first tick even if no
            // archive event ever fires.
            updateRecordingState();
        }

        private void subscribeToArchiveBinding( IArchiveBinding binding )
        {
            binding.StateChanged += camera_ArchiveStateChanged;
            _cleanup.Add( Disposable.Create( () =>
            {
                binding.StateChanged -= camera_ArchiveStateChanged;
            } ) );
        }

        private void updateRecordingState()
        {
            _onRecordingStateUpdated.OnNext( Unit.Default );
        }

        private void onUpdateRecordingState()
        {
            var newState = _camera.CurrentArchiveState == ArchiveState.Ok;
            // The disposed check keeps a tick that fires during or after Dispose from raising the
            // event, and the equality check raises it only on a real change.
            if ( _cleanup.IsDisposed || _isRecordingActive == newState ) 
                return;

            Log.Debug($"updateRecordingState - Camera<{_camera.Identity.Name}>, new recording state is <{newState}>");
            _isRecordingActive = newState;
            CallHelper.Call(ArchiveRecordingStatusChanged, this);
        }

        private void camera_ArchiveStateChanged( object sender, ArchiveStateEventArgs e )
        {
            updateRecordingState();
        }

        private void archive_IsActivatedChanged( object sender, EventArgs e )
        {
            updateRecordingState();
        }

        private void archive_Changed( object sender , EventArgs e)
        {
            updateRecordingState();
        }

        private void subscribeToArchive(IArchive archive)
        {
            archive.IsActivatedChanged += archive_IsActivatedChanged;
            archive.Changed += archive_Changed;
            _cleanup.Add(Disposable.Create(() =>
                                           {
                                               archive.IsActivatedChanged -= archive_IsActivatedChanged;
                                               archive.Changed -= archive_Changed;
                                           }));
        }

        public void Dispose()
        {
            if (_cleanup.IsDisposed)
                return;
            _cleanup.Dispose();
        }
    }
}
