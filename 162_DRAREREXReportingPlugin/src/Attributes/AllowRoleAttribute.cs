/*
 * Class-level attribute that can be applied several times, each use carrying one role name.
 */
using System;
namespace DRAREREX.Reporting.Plugin.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class AllowRoleAttribute : Attribute
    {
        public string Name { get; set; }
    }
}
