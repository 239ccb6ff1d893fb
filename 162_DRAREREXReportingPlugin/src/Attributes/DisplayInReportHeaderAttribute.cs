using System;

namespace DRAREREX.Reporting.Plugin.Attributes
{
    /// <summary>
    /// Marks a template parameter that the report shows in its header.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DisplayInReportHeaderAttribute : Attribute
    {
    }
}
