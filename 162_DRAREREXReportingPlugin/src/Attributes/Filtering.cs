/*
 * Attribute that holds a view-data key and a method name as plain strings.
 */
using System;
namespace DRAREREX.Reporting.Plugin.Attributes
{
    public class Filtering : Attribute
    {
        public string ViewDataKey { get; set; }
        public string MethodGetValue { get; set; }
    }
}
