using System;
using Drarerex.Ngp.BusinessLayer.Configuration;

namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
    internal partial class CameraImpl
    {
        /// <summary>
        /// The server keeps the stream settings in the camera's configuration units, not on this camera.
        /// </summary>
        public ISettings RegistrationStreamingSettings => throw new NotSupportedException();
    }
}
