using System;
using DRAREREX.BusinessLayer.Configuration.SerializableObjects;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.BusinessLayer.Configuration
{
    /// <summary>
    /// The older camera storage's members. A camera's video buffer, panomorph lens and alternative views are the
    /// server's camera settings now (the camera record, written through its video source unit's descriptor), not
    /// entries of this client-side storage: they are read from the camera, and this storage can't write them.
    /// </summary>
    public partial class CameraConfigurationRepository
    {
        /// <inheritdoc/>
        public bool WaitCameraStorageInitialize(string domain) => _configurationManagers.ContainsKey(domain);

        /// <summary>
        /// A buffer the camera has switched off has size zero.
        /// </summary>
        public IVideoBufferSettings GetVideoBufferSettings(ICameraAdapter camera) =>
            new VideoBufferSettings(camera.Name) { BufferSize = camera.BufferEnabled ? (uint)Math.Max(camera.BufferSize, 0) : 0 };

        public void SetVideoBufferSettings(ICameraAdapter camera, IVideoBufferSettings settings) =>
            throw new NotSupportedException();

        public IImmervisionPanomorphSettings GetPanomorphSettings(ICameraAdapter camera) =>
            camera.PanomorphSettings != null
                ? new ImmervisionPanomorphSettings(camera.PanomorphSettings)
                : new ImmervisionPanomorphSettings(camera.Name);

        public void SetPanomorphSettings(ICameraAdapter camera, IImmervisionPanomorphSettings settings) =>
            throw new NotSupportedException();

        public IAlternativeViewSettings GetAlternativeViewSettings(ICameraAdapter camera) =>
            new AlternativeViewSettings(camera.Name)
            {
                AlternativeCameraName = camera.AlternativeCameras?.AlternativeCameraName ?? string.Empty,
                SecondAlternativeCameraName = camera.AlternativeCameras?.SecondAlternativeCameraName ?? string.Empty
            };

        public void SetAlternativeViewSettings(ICameraAdapter camera, IAlternativeViewSettings settings) =>
            throw new NotSupportedException();
    }
}
