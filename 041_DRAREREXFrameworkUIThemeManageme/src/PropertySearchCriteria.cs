/*
 * Holds one property's reflection info and tests whether a given property entry matches it,
 * through that entry's own Equals.
 */
using System.Reflection;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.ThemeManagement
{
    internal class PropertySearchCriteria
    {
        private readonly MemberInfo _info;

        public PropertySearchCriteria(PropertyInfo info)
        {
            _info = Guard.ArgumentNotNull(info, nameof(info));
        }

        public bool Match(PropertyEntry property)
        {
            // The entry's Equals receives the stored MemberInfo, not another PropertyEntry.
            return property.Equals(_info);
        }
    }
}
