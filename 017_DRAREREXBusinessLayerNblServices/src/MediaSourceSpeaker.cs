/*
 * Plays audio on a speaker sink while holding a state control On, either on the client through the
 * video monitor model or on the server through a gRPC duplex stream. playAction connects according
 * to PlayMode, runs the hold, and then always switches the state Off and disconnects.
 * StopPlayAsync does the same teardown after an optional delay. _audioData and _serverAudioPlayer
 * record the active connection, and disconnectAudioAsync clears both. The nested ServerAudioPlayer
 * owns the stream: it writes the opening request, reads responses in the background, sends
 * keep-alives after the first Success, and closes the stream in CompleteAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Media;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using AudioPlayerGrpc = Norvivio.Bl.Domain.AudioPlayer;
using DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Model;

namespace DRAREREX.BusinessLayer.NblServices
{
    internal class MediaSourceSpeaker: MediaSourceImpl, IMediaSourceSpeaker
    {
        private readonly Lazy<StateControlImpl> _stateControl;
        private readonly IVideoMonitorModelProxy _videoMonitorProxy;
        private volatile AudioData _audioData;
        private ServerAudioPlayer _serverAudioPlayer;

        /// <summary>
        /// audioSourceAp is passed to the base for both of its first two arguments, with no archive
        /// bindings; accessPoint is kept as the sink.
        /// </summary>
        public MediaSourceSpeaker(string audioSourceAp, string accessPoint, IList<AudioPlayerGrpc> tracks, IRootContainer root, int volume = 100, PlayMode playMode = PlayMode.Onserver): base(audioSourceAp, audioSourceAp, Enumerable.Empty<ArchiveBinding>(), root)
        {
            AccessPoint = accessPoint;
            // Lazy so the state control is created only on first use; Dispose checks
            // IsValueCreated and does not force creation.
            _stateControl = new Lazy<StateControlImpl>(createStateControl);
            _videoMonitorProxy = ServiceLocator.GetInstance<IMainFormController>().VideoMonitorModel;
            Tracks = tracks;
            Volume = volume;
            PlayMode = playMode;
        }

        public IEnumerable<AudioPlayerGrpc> Tracks { get; }
        public string AccessPoint { get; }
        public int Volume { get; }
        public PlayMode PlayMode { get; }

        private StateControlImpl stateControl => _stateControl.Value;

        public void Dispose()
        {
            // The disconnect is started but not awaited, so Dispose returns before a server stream
            // has finished closing.
            _ = disconnectAudioAsync();
            if (_stateControl.IsValueCreated) _stateControl.Value.Dispose();
        }

        public Task TestAsync()
        {
            // A five-second play (5000 ms) that cannot be cancelled.
            return PlayAsync(5000, CancellationToken.None);
        }

        public async Task PlayAsync(int durationMs, CancellationToken token)
        {
            await playAction(() => stateControl.HoldStateAsync(StateControlSwitch.On, durationMs, token), token).ConfigureAwait(false);
        }

        public async Task PlayAsync(CancellationToken token)
        {
            await playAction(() => stateControl.HoldStateIndefinitelyAsync(StateControlSwitch.On, token), token).ConfigureAwait(false);
        }

        public async Task StopPlayAsync(int delayMs)
        {
            try
            {
                // A zero or negative delay switches Off at once.
                if (delayMs > 0)
                {
                    await Task.Delay(delayMs).ConfigureAwait(false);
                }

                await stateControl.SetStateAsync(StateControlSwitch.Off, default).ConfigureAwait(false);
            }
            finally
            {
                // Disconnect runs even when switching Off throws.
                await disconnectAudioAsync().ConfigureAwait(false);
            }
        }

        private async Task playAction(Func<Task> action, CancellationToken token)
        {
            try
            {
                try
                {
                    switch (PlayMode)
                    {
                        case PlayMode.Onclient:
                        {
                            // Only the client mode stores AudioData, which PlayState reads from.
                            _audioData = _videoMonitorProxy.Model.ConnectAudioWithoutVideo(this);
                            break;
                        }
                        case PlayMode.Onserver:
                        {
                            // Every server-mode play creates a new player and stores it in
                            // _serverAudioPlayer.
                            _serverAudioPlayer = new ServerAudioPlayer(this);
                            await _serverAudioPlayer.StartAsync(token).ConfigureAwait(false);
                            break;
                        }
                    }

                    // action is the hold call; a TaskCanceledException from connecting or holding
                    // is swallowed, so a cancelled play completes normally after the teardown
                    // below.
                    await action().ConfigureAwait(false);
                }
                catch (TaskCanceledException) { }
            }
            finally
            {
                // The state is switched Off without the caller's token, so an already-cancelled token
                // cannot make this step end early, before the disconnect runs.
                await stateControl.SetStateAsync(StateControlSwitch.Off, default).ConfigureAwait(false);
                // Both connection kinds are cleared here, whichever mode was used.
                await disconnectAudioAsync().ConfigureAwait(false);
            }
        }

        private async Task disconnectAudioAsync()
        {
            if (_audioData != null)
            {
                _videoMonitorProxy.Model.DisconnectAudioWithoutVideo(_audioData);
            }

            // The fields are cleared after use, so a second call with nothing new connected does
            // nothing.
            _audioData = null;

            if (_serverAudioPlayer != null)
            {
                await _serverAudioPlayer.CompleteAsync().ConfigureAwait(false);
            }

            _serverAudioPlayer = null;
        }

        /// <summary>
        /// Reading this creates the state control if it does not exist yet.
        /// </summary>
        public bool IsBusy => stateControl.CurrentState == StateControlSwitch.On;

        /// <summary>
        /// With no monitor audio connected, None (no play) is reported.
        /// </summary>
        public PlayState PlayState => _audioData?.PlayState ?? PlayState.None;

        public IDisposable GrabAudioFromMicrophone(int deviceId, int sensitivity)
        {
            // The sink access point is qualified through Root before the microphone grab is
            // requested.
            return Root.Root.GrabAudioFromMicrophone($"{Root.Qualify(AccessPoint)}", deviceId, sensitivity);
        }

        private StateControlImpl createStateControl()
        {
            return new StateControlImpl(
                Tracks.FirstOrDefault(t => t.AudioSourceAp == Name)?.StateControlAp,
                Norvivio.Bl.State.EPriority.Normal,
                Root);
        }

        private class ServerAudioPlayer
        {
            private readonly MediaSourceSpeaker _speaker;
            private readonly object _lock = new object();

            private AsyncDuplexStreamingCall<ConnectEndpointRequest, ConnectEndpointResponse> _call;
            private Contracts.Connection.GrpcChannelIdentity _channelId;
            private Task _readTask;
            private Task _keepAliveTask;
            /// <summary>
            /// Holds the token registration and the keep-alive's CancellationDisposable; disposing
            /// it cancels the keep-alive loop, and _lock keeps that disposal from racing a new
            /// keep-alive being added.
            /// </summary>
            private readonly global::System.Reactive.Disposables.CompositeDisposable _keepAliveCancellation;

            public ServerAudioPlayer(MediaSourceSpeaker speaker)
            {
                _speaker = speaker;
                _keepAliveCancellation = new global::System.Reactive.Disposables.CompositeDisposable();
            }

            public async Task StartAsync(CancellationToken token)
            {
                // A second StartAsync on the same instance does nothing while a call exists.
                if (_call != null) return;

                // _channelId is captured here and used for every later write through Root.Grpc.
                _call = _speaker.Root.Grpc.GetDuplexStreamingCall<MediaService.MediaServiceClient, ConnectEndpointRequest, ConnectEndpointResponse>(client => client.ConnectEndpoint(cancellationToken: token), out _channelId);

                if (token.CanBeCanceled)
                {
                    // Cancelling the caller's token disposes the composite, which stops any
                    // running keep-alive.
                    _keepAliveCancellation.Add(token.Register(() =>
                    {
                        lock (_lock)
                        {
                            _keepAliveCancellation.Dispose();
                        }
                    }));
                }
     
                // The response reader runs concurrently while the opening request is written.
                _readTask = Task.Run(() => readResponseStreamAsync(token), token);

                // The opening message names the state control, the source (Name) and the sink
                // (AccessPoint).
                await _speaker.Root.Grpc.WriteAsync(_channelId, _call, new ConnectEndpointRequest()
                {
                    Request = new ConnectEndpointRequest.Types.Context
                    {
                        StateControl = _speaker.stateControl.AccessPoint,
                        SourceEndpoint = _speaker.Name,
                        SinkEndpoint = _speaker.AccessPoint
                    },
                }).ConfigureAwait(false);
            }

            private async Task readResponseStreamAsync(CancellationToken token)
            {
                try
                {
                    // The loop ends on cancellation or when the server closes the response stream.
                    while (!token.IsCancellationRequested && await _call.ResponseStream.MoveNext(token).ConfigureAwait(false))
                    {
                        var response = _call.ResponseStream.Current;

                        _speaker.Log.Debug($"Play audio on server response status {response.Status} ");

                        // Keep-alive starts only on the first Success response; later responses
                        // just get logged.
                        if (response.Status == ConnectEndpointResponse.Types.EStatus.Success && _keepAliveTask == null)
                        {
                            lock (_lock)
                            {
                                // Once CompleteAsync or cancellation has disposed the composite,
                                // no keep-alive is started and reading stops.
                                if (_keepAliveCancellation.IsDisposed) return;

                                var keepAliveCancellation = new global::System.Reactive.Disposables.CancellationDisposable();
                                _keepAliveCancellation.Add(keepAliveCancellation);
                                // The interval is the server's KeepaliveMs; for example, 2000
                                // means one keep-alive about every two seconds.
                                _keepAliveTask = keepAliveAsync((int)response.KeepaliveMs, keepAliveCancellation.Token);
                            }
                        }
                    }
                }
                catch (TaskCanceledException) { }
            }

            public async Task CompleteAsync()
            {
                if (_call == null) return;

                try
                {
                    lock (_lock)
                    {
                        // Stopping the keep-alive and awaiting its task first means its writes
                        // have ended before the closing Keepalive=false message is sent.
                        _keepAliveCancellation.Dispose();
                    }

                    if (_keepAliveTask != null) await _keepAliveTask.ConfigureAwait(false);

                    await _speaker.Root.Grpc.WriteAsync(_channelId, _call, new ConnectEndpointRequest
                    {
                        Keepalive = false
                    }).ConfigureAwait(false);

                    // Completing the request stream lets the server end its responses, after which
                    // the read task finishes.
                    await _call.RequestStream.CompleteAsync().ConfigureAwait(false);
                    await _readTask.ConfigureAwait(false);
                }
                catch (TaskCanceledException) { }
                finally
                {
                    // The call is disposed and cleared even on failure, so the player holds no
                    // call afterwards.
                    _call.Dispose();
                    _call = null;
                }
            }

            private async Task keepAliveAsync(int keepAliveMs, CancellationToken token)
            {
                while (!token.IsCancellationRequested)
                {
                    try
                    {
                        await _call.RequestStream.WriteAsync(new ConnectEndpointRequest{Keepalive = true}).ConfigureAwait(false);
                        // A cancelled delay throws TaskCanceledException, which is caught; the
                        // loop condition then sees the cancelled token and exits.
                        await Task.Delay(keepAliveMs, token).ConfigureAwait(false);
                    }
                    catch (TaskCanceledException) { }
                }
            }
        }
    }
}
