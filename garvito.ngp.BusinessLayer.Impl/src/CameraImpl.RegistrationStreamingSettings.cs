using System;
using Drarerex.Ngp.BusinessLayer.Configuration;

namespace garvito.ngp.BusinessLayer.Impl
{
    internal partial class CameraImpl
    {
        /// <summary>
        /// The CORBA camera serves no stream settings to the client.
        /// </summary>
        public ISettings RegistrationStreamingSettings
        {
            get { throw new NotSupportedException(); }
        }
    }
}
