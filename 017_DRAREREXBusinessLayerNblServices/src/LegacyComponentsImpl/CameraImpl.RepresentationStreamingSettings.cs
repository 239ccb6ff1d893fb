using System;
using Drarerex.Ngp.BusinessLayer.Configuration;

namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
    internal partial class CameraImpl
    {
        /// <summary>
        /// The server keeps the stream settings in the camera's configuration units, not on this camera.
        /// </summary>
        public ISettings RepresentaionStreamingSettings => throw new NotSupportedException();

        /// <summary>
        /// The server changes a role's permissions through the security configuration (ISecurityManager.BeginTransaction), not through the camera.
        /// </summary>
        public void SetRolePermissions(Guid roleId, Guid[] permissionIds, string[] parameters) => throw new NotSupportedException();
    }
}
