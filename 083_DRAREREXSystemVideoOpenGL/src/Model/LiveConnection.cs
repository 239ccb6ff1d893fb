/*
 * Owns one live video connection. It captures a texture for the camera and creates a source group
 * on the monitor container. Then, on the shared command processor, it joins the grabber channel to
 * that group so video renders into the texture. Dispose marks the object, takes the texture and
 * queues the release on the same processor after any join already queued, so joining and teardown
 * go through one queue. DetachTexture hands the texture back without disposing it.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using garvito.ngp.BusinessLayer;
using garvito.ngp.mmss.Monitor;
using garvito.ru.MMSS.MonitorR.PortParams;
using System;
using System.Drawing;

namespace DRAREREX.System.Video.OpenGL.Model
{
    public class LiveConnection : IDisposable
    {
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<LiveConnection>();

        private bool _isDisposed;

        public ISourceToMonitorBinding SourceBinding { get; private set; }
        public IMediaSourceGroup SourceGroup { get; private set; }
        public IVideoTexture Texture { get; private set; }
        public int NgpViewportId { get; private set; }
        public GrabberChannelWithQuality Channel { get; }
        public bool Preroll { get; }
        public Size Size { get; }
        public AsyncCommandProcessor Processor { get; }

        public LiveConnection(GrabberChannelWithQuality channel, IMonitorContainer ngpContainer, int ngpViewportId, VideoData data, bool preroll, Size size)
        {
            // Only the camera adapter is guarded; the texture is created and captured under this
            // class's name before setup runs.
            Guard.ArgumentNotNull( data.CameraAdapter, "CameraAdapter" );
            
            Size = size;
            Texture = ServiceLocator.GetInstance<ITextureManager>().CreateVideoTexture(data.CameraAdapter.Identity);
            Texture.CaptureTexture(nameof(LiveConnection));
            NgpViewportId = ngpViewportId;
            Preroll = preroll;
            Channel = channel;
            Processor = data.Processor;
            setup(ngpContainer, data.CameraAdapter);
        }

        private void setup(IMonitorContainer ngpContainer, ICameraAdapter camera)
        {
            // The buffer size is clamped to 0..3000 ms, so 5000 becomes 3000, and a disabled
            // buffer means no jitter delay at all.
            var bufferSize = camera.BufferEnabled ? MathHelper.FitToInterval(camera.BufferSize, 0, 3000) : 0;

            SourceGroup = Channel.GrabberChannel.CreateGroup( ngpContainer, new JitterBufferParams(TimeSpan.Zero, TimeSpan.FromMilliseconds(bufferSize)), false );

            Processor.Enqueue(
                () =>
                {
                    try
                    {
                        var texture = Texture;
                        // The join is skipped when Dispose ran before this queued step, or when
                        // the texture has been taken or is not initialized, so no binding is
                        // created for a disposed connection.
                        if (!_isDisposed && texture?.IsInitialized == true)
                        {
                            var bindingSettings = new BindingSettings( camera.NetworkTransport ) { Preroll = Preroll };

                            var decimation = ServiceLocator.GetInstanceOrDefault<DRAREREX.BusinessLayer.Contracts.IBusinessLayerProvider>().MainConfigurationManager.UIOptions.ActivateImageDecimation;

                            var eStream = Channel.StreamResolution.ToEStream();
                            // The width is capped at Int16.MaxValue, so 40000 becomes 32767. A
                            // height of 0 and the decimation option from the UI settings are
                            // passed through.
                            var width = Math.Min(Size.Width, Int16.MaxValue);
                            bindingSettings.PortParams = new VideoRenderToTexture(width, 0, (int)texture.Id, decimation, eStream);

                            SourceBinding = Channel.GrabberChannel.JoinGroup( SourceGroup, NgpViewportId, bindingSettings );
                            Log.Debug("Create source binding and JoinGroup for ngpViewport=#" + NgpViewportId + ", textureId=" + texture.Id + ", resolution=" + eStream + ", width=" + width);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "Exception trying add new live connection.");
                    }
                }
            );
        }

        /// <summary>
        /// Disposes the group before the binding and clears each reference, so repeated calls do
        /// nothing.
        /// </summary>
        private void releaseConnection()
        {
            if (SourceGroup != null)
            {
                SourceGroup.Dispose();
                SourceGroup = null;
            }

            if (SourceBinding != null)
            {
                SourceBinding.Dispose();
                SourceBinding = null;
            }

            Log.Debug("Release connection ngpViewport=#" + NgpViewportId);
        }

        public void DetachTexture()
        {
            // Releases the capture taken in the constructor but leaves the texture undisposed, so
            // a later Dispose finds no texture to dispose.
            Texture?.ReleaseTexture(nameof(LiveConnection));
            Texture = null;
        }

        public void Dispose()
        {
            if(_isDisposed)
                return;

            _isDisposed = true;

            var texture = Texture;
            Texture = null;

            Log.Debug("Add command to release connection ngpViewport=#" + NgpViewportId);
            Processor.Enqueue(() =>
            {
                try
                {
                    releaseConnection();
                }
                finally
                {
                    // The texture is disposed even if releasing the group or the binding throws.
                    texture?.Dispose();
                }
            });
        }
    }
}
