using System;
using Drarerex.Ngp.BusinessLayer.Configuration;

namespace garvito.ngp.BusinessLayer.Impl
{
    internal partial class CameraImpl
    {
        /// <summary>
        /// The CORBA camera serves no stream settings to the client.
        /// </summary>
        public ISettings RepresentaionStreamingSettings
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// The CORBA root serves no role permissions of a camera.
        /// </summary>
        public void SetRolePermissions(Guid roleId, Guid[] permissionIds, string[] parameters)
        {
            throw new NotSupportedException();
        }
    }
}
