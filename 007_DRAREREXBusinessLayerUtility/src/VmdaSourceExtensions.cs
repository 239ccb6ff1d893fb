/*
 * Helpers that match video motion detection sources to detectors by name and pick which of a
 * camera's sources to connect, using the main domain's permission to show privacy video.
 */
using System.Collections.Generic;
using System.Linq;
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.MediaSource;

namespace DRAREREX.BusinessLayer.Utility;

public static class VmdaSourceExtensions
{
    public static bool IsSourceFor(this IVmdaSource vmdaSource, IDetector detector)
    {
        return vmdaSource.IsSourceFor(detector?.Name);
    }

    public static bool IsSourceFor(this IVmdaSource vmdaSource, string detectorName)
    {
        // A null source, null name or source without a parent detector never matches; string
        // equality here is ordinal and case-sensitive.
        return vmdaSource != null && detectorName != null && vmdaSource.ParentDetector?.Name == detectorName;
    }

    public static IEnumerable<IVmdaSource> GetVmdaSourcesForConnection(this ICameraAdapter camera, bool force = false)
    {
        return camera.GetAvailableVmdaSources().FilterForConnection(force);
    }

    /// <summary>
    /// Unless forced, only sources whose parent detector is a privacy detector are kept, and only
    /// when the user lacks the privacy-video archive permission; with that permission the result is
    /// empty.
    /// </summary>
    public static IEnumerable<IVmdaSource> FilterForConnection(this IEnumerable<IVmdaSource> sources, bool force = false)
    {
        if (force)
        {
            return sources;
        }

        var allowShowPrivacyVideo = SecurityPermissionChecker.CheckFeatureAccessForMainDomain(
            EFeatureAccess.FeatureAccessAllowShowPrivacyVideoInArchive);

        return sources.Where(s => shouldConnectVmdaSource(s, allowShowPrivacyVideo));
    }

    private static bool shouldConnectVmdaSource(IVmdaSource source, bool allowShowPrivacyVideo)
    {
        return source.ParentDetector?.IsPrivacyDetectorInfo == true && !allowShowPrivacyVideo;
    }
}
