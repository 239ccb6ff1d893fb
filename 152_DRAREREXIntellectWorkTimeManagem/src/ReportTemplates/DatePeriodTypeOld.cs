/*
 * Lists older report date-period choices as [Flags] bits, each a distinct power of two with
 * NotDefined as zero, so several choices can be combined into one value and tested bitwise.
 */
using System;
using DRAREREX.Intellect.WorkTimeManagement.Properties;
using DRAREREX.Localization;
using System.Xml.Serialization;

namespace DRAREREX.Intellect.WorkTimeManagement.ReportTemplates
{
    [Flags]
    public enum DatePeriodTypeOLD
    {
        NotDefined = 0x0000,
        UserDefinedPeriod = 0x0001,
        CurrentDay = 0x0002,
        OneWeek = 0x0004,
        CurrentMonth = 0x0008,
        CurrentYear = 0x0010,
        CurrentDateAndTime = 0x0020,
        LastDay = 0x0040,
        LastWeek = 0x0080,
        LastMonth = 0x0100,
        LastYear = 0x0200,
        NDaysAgo = 0x0400,
    }
}
