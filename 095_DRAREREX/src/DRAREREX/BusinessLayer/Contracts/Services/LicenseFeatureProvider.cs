/*
 * Builds a lookup of licensed feature counts from license constraints. It keeps only names that
 * start with the VMS_ prefix, and it matches names without regard to case. The other classes are
 * small holders for per-feature attribute dictionaries and per-node restrictions.
 */
using System;
using System.Collections.Generic;
using Norvivio.Bl.License;

namespace DRAREREX.BusinessLayer.Contracts.Services;

public class LicenseFeatureAttributes
{
    public LicenseFeatureAttributes(IReadOnlyDictionary<string, string> attributes)
    {
        // A null dictionary becomes an empty one, so lookups never hit a null.
        Attributes = attributes ?? new Dictionary<string, string>();
    }

    public IReadOnlyDictionary<string, string> Attributes { get; }

    public bool HasAttribute(string key, out string attribute)
    {
        return Attributes.TryGetValue(key, out attribute);
    }
}
public sealed class LicenseFeatureProvider
{
    private const string MODERN_FEATURE_PREFIX = "VMS_";

    private readonly IReadOnlyDictionary<string, int> _featureMap;

    /// <summary>
    /// This is false when constraints were null or none had the prefix.
    /// </summary>
    public bool HasModernFeatures => _featureMap.Count > 0;

    public LicenseFeatureProvider(Constraints constraints)
    {
        _featureMap = buildFeatureMap(constraints);
    }

    public bool IsFeatureAvailable(string featureName)
    {
        if (string.IsNullOrEmpty(featureName))
        {
            return false;
        }

        // A feature counts as available only if it is listed with a count of 1 or more. For
        // example, VMS_X with count 0 returns false.
        return _featureMap.TryGetValue(featureName, out var count) && count >= 1;
    }

    /// <summary>
    /// The prefix test ignores case, so vms_Face qualifies.
    /// </summary>
    public static bool IsModernFeature(string featureName) =>
        !string.IsNullOrEmpty(featureName) && featureName.StartsWith(MODERN_FEATURE_PREFIX, StringComparison.OrdinalIgnoreCase);

    private static Dictionary<string, int> buildFeatureMap(Constraints constraints)
    {
        if (constraints?.Constraints_ is null)
        {
            return new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        }

        Dictionary<string, int> results = new(StringComparer.OrdinalIgnoreCase);
        foreach (var constraint in constraints.Constraints_)
        {
            if (IsModernFeature(constraint.Feature))
            {
                // If a feature name appears more than once, ignoring case, the last count wins.
                results[constraint.Feature] = constraint.Count;
            }
        }

        return results;
    }
}

public class NodeRestriction
{
    public string Node { get; set; }
    public NodeRestrictions Restrictions { get; set; }
}

public class LicenseConstraintAttributes
{
    public LicenseConstraintAttributes(IReadOnlyDictionary<string, LicenseFeatureAttributes> features)
    {
        Features = features ?? new Dictionary<string, LicenseFeatureAttributes>();
    }

    public IReadOnlyDictionary<string, LicenseFeatureAttributes> Features { get; }

    public LicenseFeatureAttributes GetFeatureAttributes(string featureName)
    {
        // Returns null when the feature has no entry.
        return Features.TryGetValue(featureName, out var attrs) ? attrs : null;
    }
}
