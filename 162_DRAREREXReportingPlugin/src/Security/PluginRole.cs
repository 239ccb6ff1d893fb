/*
 * Builds role lists from a type's public static fields: Create<T> wraps each field in
 * FieldBasedPluginRole, while Create(Enum) copies each member's name and its getDisplayName and
 * getDescription results into a plain PluginRole.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DRAREREX.Reporting.Plugin.Security
{
    public class PluginRole : IPluginRole
    {
        public string Name { get; set; }
        public virtual string DisplayName { get; set; }
        public virtual string Description { get; set; }
    }

    public static class PluginRoleCollectionFactory
    {
        public static IEnumerable<IPluginRole> Create<T>() 
        {
            // For an enum T the public static fields are exactly its members; for a class they are
            // its public static fields, including constants.
            return typeof(T).GetFields(BindingFlags.Static | BindingFlags.Public).Select(pi => new FieldBasedPluginRole(pi)).ToArray();
        }

        public static IEnumerable<IPluginRole> Create(Enum value)
        {
            // Only the value's type is used, so any member of the same enum yields the same list.
            return value.GetType().GetFields(BindingFlags.Static | BindingFlags.Public).Select(fi => new PluginRole
                                                                                                         {
                                                                                                             Name = fi.Name,
                                                                                                             DisplayName = fi.getDisplayName(),
                                                                                                             Description = fi.getDescription()
                                                                                                         }).ToArray();
        }
    }
}
