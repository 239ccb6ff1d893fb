/*
 * Flags enum of date periods: each member is a distinct power of two so several can be combined,
 * and NotDefined is zero with no bits set.
 */
using System;

namespace DRAREREX.Intellect.Pos.Templates
{
    [Flags]
    internal enum DatePeriodTypeOLD
    {
        NotDefined = 0,

        UserDefinedPeriod = 1,

        // текущие
        CurrentDay = 2,
        OneWeek = 4,
        CurrentMonth = 8,
        CurrentYear = 16,
        CurrentDateAndTime = 32,
        
        // прошлые
        LastDay = 64,
        LastWeek = 128,
        LastMonth = 256,
        LastYear = 512,

        NDaysAgo = 1024
    }
}
