/*
 * Describes a disposable manager that attaches a camera's snapshot preview, detaches it by camera
 * name, and is started and stopped as a whole.
 */
using System;

using DRAREREX.BusinessLayer.Contracts.Configuration;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public interface ICameraPreviewManager : IDisposable
    {
        void AttachPreview(IVideoSourceUnitTypeDescriptor camera, IDeviceSnapshot preview);

        void DetachPreview(string cameraName);

        void Start();

        void Stop();
    }
}
