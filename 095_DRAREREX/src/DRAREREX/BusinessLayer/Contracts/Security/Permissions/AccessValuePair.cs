using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Contracts.Security.Permissions
{
    /// <summary>
    /// An access level of the server (the value an AccessEnum attribute names) with the text the
    /// property grid shows for it.
    /// </summary>
    [Serializable]
    public class AccessValuePair : SerializableValuePair
    {
        public AccessValuePair(object value, string displayName) : base(value, displayName)
        {
        }

        /// <summary>
        /// The levels of an access enum of the client (e.g. CameraAccess) in their declared order:
        /// each member's AccessEnum value with its localized display name.
        /// </summary>
        public static IList<AccessValuePair> Permissions(Type accessType)
        {
            return accessType.GetFields(BindingFlags.Public | BindingFlags.Static)
                .Select(field => new
                {
                    Access = field.GetCustomAttribute<AccessEnumAttribute>(),
                    Name = field.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName ?? field.Name,
                })
                .Where(member => member.Access != null)
                .Select(member => new AccessValuePair(member.Access.Value, member.Name))
                .ToList();
        }
    }
}
