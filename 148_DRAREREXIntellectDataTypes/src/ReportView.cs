/*
 * Marked as flags, so Table | Chart (value 3) asks for both views.
 */
using System;

namespace DRAREREX.Intellect.DataTypes
{
    [Flags]
    public enum ReportView
    {
        Table = 1,
        Chart = 2
    }
}
