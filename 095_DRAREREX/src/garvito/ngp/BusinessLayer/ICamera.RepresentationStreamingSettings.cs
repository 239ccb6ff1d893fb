using System;
using Drarerex.Ngp.BusinessLayer.Configuration;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// The older set-up command's members of a camera (111 InstallerCameraProperiesCommand copies a template camera's
    /// settings and grants the roles their permissions on the new camera).
    /// </summary>
    public partial interface ICamera
    {
        /// <summary>The settings of the stream the camera is shown from.</summary>
        ISettings RepresentaionStreamingSettings { get; }

        /// <summary>Grants the role the permissions (by id, each with its parameter) on the camera.</summary>
        void SetRolePermissions(Guid roleId, Guid[] permissionIds, string[] parameters);
    }
}
