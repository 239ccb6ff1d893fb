/*
 * Records installed feature names for F operators; a name that was never added tests false.
 */
using System.Collections.Generic;

namespace WixBuilderT4Lib.Logic
{
    public class FLogicContext : ILogicContext
    {
        public void AddFeatureIstalled(string featureName)
        {
            // Dictionary.Add throws ArgumentException if the same feature is added twice.
            _features.Add(featureName, true);
        }

        public bool TestFeatureInstalling(string featureName)
        {
            return _features.TryGetValue(featureName, out bool installing) && installing;
        }

        readonly Dictionary<string, bool> _features = new Dictionary<string, bool>();
    }
}
