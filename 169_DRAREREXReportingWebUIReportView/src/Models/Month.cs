/*
 * Calendar months numbered 1 to 12 to match DateTime.Month, so casts like (int)Month compare
 * directly with dates.
 */
using System;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Models
{
    [Serializable]
    public enum Month
    {
        January = 1,
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        December,
    }
}
