/*
 * Answers permission questions by fetching the business-layer provider from the service locator on
 * every call and asking the main domain's security manager, or a named domain's manager, for its
 * decision. When no provider or manager is available each method returns a fixed answer: most deny
 * access or return an unspecified level, the privacy restrictions and mask type return defaults,
 * and password change is allowed. Checks for cameras, access-control components and microphones
 * instead compare the access level stored on the object with the requested one.
 */
using System.Collections.Generic;
using System.Linq;
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.BusinessLayer.Utility;

public static class SecurityPermissionChecker
{
    /// <summary>
    /// Without a security manager this returns a newly constructed default restrictions value
    /// rather than null.
    /// </summary>
    public static PrivacyRestrictions PrivacyRestrictions
    {
        get
        {
            var securityManager = getSecurityManager();
            return securityManager?.PrivacyRestrictions ?? new PrivacyRestrictions();
        }
    }

    public static bool CheckAccessToVideoWithoutWatermarks()
    {
        return getSecurityManager()?.CheckAccessToVideoWithoutWatermarks() ?? false;
    }

    /// <summary>
    /// Face personal data needs a manager whose restrictions are present with the face restriction
    /// off; a missing manager or missing restrictions denies access, and the LPR and vehicle checks
    /// below follow the same pattern.
    /// </summary>
    public static bool CheckAccessToFaceRecognitionPersonalData()
    {
        var restrictions = getSecurityManager()?.PrivacyRestrictions;
        return restrictions != null && !restrictions.Value.FaceRestriction;
    }

    public static bool CheckAccessToLicensePlateRecognitionPersonalData()
    {
        var restrictions = getSecurityManager()?.PrivacyRestrictions;
        return restrictions != null && !restrictions.Value.LprRestriction;
    }

    public static bool CheckAccessToVehicleRecognitionPersonalData()
    {
        var restrictions = getSecurityManager()?.PrivacyRestrictions;
        return restrictions != null && !restrictions.Value.VehicleRestriction;
    }

    public static bool CheckAccessToSimilaritySearchPersonalData()
    {
        return getSecurityManager()?.CheckAccessToSimilaritySearchPersonalData() ?? false;
    }

    public static ulong GetArchiveViewRestrictionsDepthHours()
    {
        return getSecurityManager()?.GetArchiveViewRestrictionsDepthHours() ?? 0;
    }

    /// <summary>
    /// Levels are compared as integers, so a camera with a higher level also satisfies any lower
    /// request; an empty adapter or a camera that is not an INblCamera gives false.
    /// </summary>
    public static bool CheckCameraAccess(ICameraAdapter entity, ECameraAccess access)
    {
        return entity.IsNullOrEmpty() ? false : entity.Camera is INblCamera camera && (int)camera.Access >= (int)access;
    }
    public static bool HasAnyCameraAccess(ICameraAdapter entity)
    {
        return entity.IsNullOrEmpty() ? false : entity.Camera is INblCamera camera && (int)camera.Access > 10;
    }


    public static bool CheckAcfaAccess(IAcfaComponentAdapter entity, EAcfaAccess access)
    {
        return entity is not null && (int)entity.Component.Access >= (int)access;
    }

    public static bool CheckMicrophoneAccess(Contracts.Domain.Component.IMicrophone entity, EMicrophoneAccess access)
    {
        return (int)entity.Access >= (int)access;
    }

    /// <summary>
    /// LINQ defers the filter, so each microphone's level is read when the result is enumerated,
    /// not when this method is called.
    /// </summary>
    public static IEnumerable<Contracts.Domain.Component.IMicrophone> CheckMicrophonesAccess(
        IEnumerable<Contracts.Domain.Component.IMicrophone> entities, EMicrophoneAccess access)
    {
        return entities.Where(entity => CheckMicrophoneAccess(entity, access));
    }

    public static bool CheckFeatureAccessForMainDomain(EFeatureAccess featureAccess)
    {
        return getSecurityManager()?.CheckAccess(featureAccess) ?? false;
    }

    /// <summary>
    /// True when at least one domain's manager grants the feature; a missing provider, missing
    /// managers or an empty list gives false.
    /// </summary>
    public static bool CheckFeatureAccessForAnyDomain(EFeatureAccess featureAccess)
    {
        return getBlProvider()?.SecurityManagers?.Any(securityManager => securityManager.CheckAccess(featureAccess)) ??
               false;
    }

    /// <summary>
    /// An unknown domain or missing root leaves the manager null, which the overload below turns
    /// into a denial.
    /// </summary>
    public static bool CheckFeatureAccess(EFeatureAccess featureAccess, string domain)
    {
        return CheckFeatureAccess(featureAccess,
            ServiceLocator.GetInstance<IBusinessLayerProvider>()?.RootCollection?.GetRoot(domain)?.SecurityManager);
    }

    public static bool CheckFeatureAccess(EFeatureAccess featureAccess, ISecurityManager? securityManager)
    {
        return securityManager?.CheckAccess(featureAccess) ?? false;
    }

    public static bool CheckAccessToClientSpecialOptions(ISecurityManager? securityManager)
    {
        return securityManager?.CheckAccessToClientSpecialOptions() ?? false;
    }

    /// <summary>
    /// Unlike the other checks, a missing security manager allows password change.
    /// </summary>
    public static bool CheckAccessToPasswordChange()
    {
        return getSecurityManager()?.CheckAccessToPasswordChange() ?? true;
    }

    public static EMapAccess GetMapAccess()
    {
        // The unspecified (zero) level is the fallback for all the Get*Access methods below.
        return getSecurityManager()?.GetMapAccess() ?? EMapAccess.MapAccessUnspecified;
    }
    public static EAlertAccess GetAlertAccess()
    {
        return getSecurityManager()?.GetAlertAccess() ?? EAlertAccess.AlertAccessUnspecified;
    }
    public static EUserRightsSetupAccess GetUserRightsSetupAccess()
    {
        return getSecurityManager()?.GetUserRightsSetupAccess() ?? EUserRightsSetupAccess.UserRightsSetupAccessUnspecified;
    }
    public static EBookmarkAccess GetBookmarkAccess()
    {
        return getSecurityManager()?.GetBookmarkAccess() ?? EBookmarkAccess.BookmarkAccessUnspecified;
    }

    /// <summary>
    /// These comparisons rely on enum order, so a higher level satisfies every lower request; with
    /// no manager the unspecified level is compared, which passes only requests at or below it.
    /// </summary>
    public static bool CheckBookmarkAccess(EBookmarkAccess bookmarkAccess)
    {
        return GetBookmarkAccess() >= bookmarkAccess;
    }
    public static bool CheckAlertAccess(EAlertAccess alertAccess)
    {
        return GetAlertAccess() >= alertAccess;
    }
    public static bool CheckUserRightsSetupAccess(EUserRightsSetupAccess access)
    {
        return GetUserRightsSetupAccess() >= access;
    }

    public static bool CheckAccessAllowShowFaces()
    {
        return CheckFeatureAccessForMainDomain(EFeatureAccess.FeatureAccessAllowShowFacesInLive) ||
               CheckAccessToFaceRecognitionPersonalData();
    }

    public static Norvivio.Bl.Settings.GDPRSettings.Types.EPrivacyMaskType GetPrivacyMaskType()
    {
        return getSecurityManager()?.SecurityPolicy?.Value?.PrivacyMaskType
               ?? Norvivio.Bl.Settings.GDPRSettings.Types.EPrivacyMaskType.Legacy;
    }

    private static ISecurityManager? getSecurityManager()
    {
        return getBlProvider()?.MainSecurityManager;
    }

    private static IBusinessLayerProvider getBlProvider()
    {
        return ServiceLocator.GetInstance<IBusinessLayerProvider>();
    }

    /// <summary>
    /// Plugin access is checked against the manager of the plugin's own domain; a null descriptor,
    /// a unit that is not a plugin or a domain without a manager denies access.
    /// </summary>
    public static bool CheckPluginAccess(Contracts.Configuration.IUnitTypeDescriptor? pluginUnit, EPluginAccess access)
    {
        if (pluginUnit?.Type != Contracts.Configurator.UnitType.Plugin)
            return false;
        var securityManager = getBlProvider()?.RootCollection?.GetRoot(pluginUnit.Domain)?.SecurityManager;
        if (securityManager is null)
            return false;
        return securityManager.CheckPluginAccess(pluginUnit.AccessPoint, access);
    }
}
