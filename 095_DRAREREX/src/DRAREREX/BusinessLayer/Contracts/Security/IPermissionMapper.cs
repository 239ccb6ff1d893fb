/*
 * Converts in both directions between the E-prefixed access enums and their unprefixed
 * counterparts, with one overload per direction chosen by argument type. It also builds
 * IEntityPermission objects from objects permissions, group permissions and macro data, converts
 * feature access, and writes permissions back into objects permissions and macro dictionaries.
 */
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.Security
{
    public interface IPermissionMapper
    {
        IFeaturePermission CreateFeaturePermission(GlobalPermissions permissions);

        /// <summary>
        /// Each overload pair runs in opposite directions. On AcfaAccess, the AccessEnum attributes
        /// record the same pairing, for example View with AcfaAccessView.
        /// </summary>
        MapAccess GetMapAccess(EMapAccess mapAccess);

        EMapAccess GetMapAccess(MapAccess mapAccess);

        AlertAccess GetAlertAccess(EAlertAccess alertAccess);

        EAlertAccess GetAlertAccess(AlertAccess alertAccess);

        UserRightsSetupAccess GetUserRightsSetupAccess(EUserRightsSetupAccess access);

        EUserRightsSetupAccess GetUserRightsSetupAccess(UserRightsSetupAccess access);

        BookmarkAccess GetBookmarkAccess(EBookmarkAccess bookmarkAccess);

        EBookmarkAccess GetBookmarkAccess(BookmarkAccess bookmarkAccess);

        CameraAccess GetCameraAccess(ECameraAccess cameraAccess);

        ECameraAccess GetCameraAccess(CameraAccess cameraAccess);

        ArchiveAccess GetArchiveAccess(EArchiveAccess archiveAccess);

        EArchiveAccess GetArchiveAccess(ArchiveAccess archiveAccess);

        AcfaAccess GetAcfaAccess(EAcfaAccess acfaAccess);

        EAcfaAccess GetAcfaAccess(AcfaAccess acfaAccess);

        MicrophoneAccess GetMicrophoneAccess(EMicrophoneAccess microphoneAccess);

        EMicrophoneAccess GetMicrophoneAccess(MicrophoneAccess microphoneAccess);

        /// <summary>
        /// Telemetry is mapped as a priority, not an access level.
        /// </summary>
        TelemetryPriority GetTelemetryPriority(Norvivio.Bl.Security.ETelemetryPriority telemetryPriority);

        Norvivio.Bl.Security.ETelemetryPriority GetTelemetryPriority(TelemetryPriority telemetryPriority);

        VideowallAccess GetVideowallAccess(EVideowallAccess videowallAccess);

        EVideowallAccess GetVideowallAccess(VideowallAccess videowallAccess);

        MacroAccess GetMacroAccess(EMacrosAccess macrosAccess);

        EMacrosAccess GetMacroAccess(MacroAccess macrosAccess);

        /// <summary>
        /// One overload builds permissions from a list of entities plus shared objects permissions.
        /// The other builds them from a dictionary of group permissions per entity.
        /// </summary>
        IEnumerable<IEntityPermission> CreateEntityPermissions(IReadOnlyCollection<ISecuredEntity> entities, ObjectsPermissions permissions);

        IEntityPermission CreateEntityPermissionFromInfo(ISecuredEntity entity, ObjectPermissionsInfo permissions);

        IEnumerable<IEntityPermission> CreateEntityPermissions(IDictionary<ISecuredEntity, GroupPermissions> permissions);

        IEntityPermission CreateEntityPermissionFromInfo(ISecuredEntity entity, GroupPermissionsInfo permissions);

        IEntityPermission CreateEntityPermissionFromInfo(ISecuredEntity entity, MacrosAccessData permissions);

        /// <summary>
        /// Feature access converts three ways: from an IFeaturePermission to a sequence, and in
        /// both directions between a list of EFeatureAccess and FeatureAccess.
        /// </summary>
        IEnumerable<EFeatureAccess> GetFeatureAccess(IFeaturePermission featurePermission);

        FeatureAccess GetFeatureAccess(IList<EFeatureAccess> permissions);

        IList<EFeatureAccess> GetFeatureAccess(FeatureAccess featureAccess);

        void SetObjectPermissions(IEntityPermission permission, ObjectsPermissions objectsPermissions, IDictionary<string, GroupPermissions> groupPermissions);

        void SetMacroPermissions(IEntityPermission permission, IDictionary<string, EMacrosAccess> permissions);

        PluginAccess GetPluginAccess(EPluginAccess access);

        EPluginAccess GetPluginAccess(PluginAccess access);
    }
}
