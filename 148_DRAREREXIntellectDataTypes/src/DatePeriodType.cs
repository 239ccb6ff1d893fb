using System;

namespace DRAREREX.Intellect.DataTypes
{
    /// <summary>
    /// Each period kind takes its own bit so sets of kinds can be combined and tested with masks.
    /// </summary>
    [Flags]
    public enum DatePeriodType : long
    {
        /// <summary>
        /// Не определено.
        /// </summary>
        NotDefined =                    0x200000, //2097152

        /// <summary>
        /// Период определяемый пользователем.
        /// </summary>
        UserDefinedPeriod =                  0x1, //1
        /// <summary>
        /// Период, на N минут предшествующий настоящему моменту.
        /// </summary>
        UserDefinedPeriod3 =            0x800000, //8388608

        /// <summary>
        /// Текущий час.
        /// </summary>
        CurrentHour =                   0x40000, //262144
        /// <summary>
        /// Period from N hours ago to current time.
        /// </summary>
        NHoursAgo =                     0x80000, //524288
        /// <summary>
        /// Period from N minutes ago to current time.
        /// </summary>
        NMinutesAgo =                  0x400000, //4194304
        /// <summary>
        /// Текущий день.
        /// </summary>
        CurrentDay =                         0x2, //2
        /// <summary>
        /// Текущая неделя.
        /// </summary>
        CurrentWeek =                        0x4, //4
        /// <summary>
        /// Текущий месяц.
        /// </summary>
        CurrentMonth =                       0x8, //8
        /// <summary>
        /// Текущий год.
        /// </summary>
        CurrentYear =                       0x10, //16
        /// <summary>
        /// Текущая дата и время.
        /// </summary>
        CurrentDateAndTime =                0x20, //32

        /// <summary>
        /// Прошедший час.
        /// </summary>
        LastHour =                     0x100000, //1048576
        /// <summary>
        /// Прошедший день.
        /// </summary>
        LastDay =                           0x40, //64
        /// <summary>
        /// Прошедшая неделя.
        /// </summary>
        LastWeek =                          0x80, //128
        /// <summary>
        /// Прошедший месяц.
        /// </summary>
        LastMonth =                        0x100, //256
        /// <summary>
        /// Прошедший год.
        /// </summary>
        LastYear =                         0x200, //512

        /// <summary>
        /// Period from N days ago to current day.
        /// </summary>
        NDaysAgo =                         0x400, //1024
        /// <summary>
        /// Конкретный день.
        /// </summary>
        SpecificDay =                      0x800, //2048
        /// <summary>
        /// Конкретный месяц.
        /// </summary>
        SpecificMonth =                   0x1000, //4096
        /// <summary>
        /// Конкретный год.
        /// </summary>
        SpecificYear =                    0x2000, //8192
        /// <summary>
        /// Конкретные дата и время.
        /// </summary>
        SpecificDateAndTime =             0x4000, //16384
        /// <summary>
        /// Конкретная неделя.
        /// </summary>
        SpecificWeek =                    0x8000, //32768

        /// <summary>
        /// 65536 is 0x10000 and 131072 is 0x20000, the bits right after SpecificWeek.
        /// </summary>
        UserDefinedPeriodWithTime =      65536, // период с временем
        UserDefinedPeriodOnlyTime =      131072, // период только по времени

        /// <summary>
        /// Suffix of the two time fields of a time range editor ("From_Time_TwoPart", "To_Time_TwoPart").
        /// </summary>
        TwoPart =                     0x1000000,
        /// <summary>
        /// Suffix of the time field of a more-or-less time editor ("OnlyTime_Time").
        /// </summary>
        Time =                        0x2000000,

        /// <summary>
        /// Lengths of a charted period, grouped by ReportBase.GetTypeInterval into hour, day and month axes.
        /// </summary>
        Fifteeen =                    0x4000000,
        Halfhour =                    0x8000000,
        Hour =                       0x10000000,
        Four =                       0x20000000,
        Eight =                      0x40000000,
        Day =                        0x80000000,
        Shift =                     0x100000000,
        Week =                      0x200000000,
        Month =                     0x400000000,
        Quarter =                   0x800000000,
        Year =                     0x1000000000,

        /// <summary>
        /// Further period choices of the report plug-ins (quarters, parts of a month, counted days, the work-time
        /// accounting interval, the traffic reports' spans); DateTimePeriod takes their bounds as set.
        /// </summary>
        CurrentQuarter =           0x2000000000,
        PreviousQuarter =          0x4000000000,
        Pentad =                   0x8000000000,
        Decade =                  0x10000000000,
        HalfMonth =               0x20000000000,
        AdjacentMonths =          0x40000000000,
        CurrentMeasurementInterval = 0x80000000000,
        PreviousMeasurementInterval = 0x100000000000,
        CollectStatistics =      0x200000000000,
        ThreeDays =              0x400000000000,
        EightDays =              0x800000000000,
        TwentyDays =            0x1000000000000,
        Twice2Hours =           0x2000000000000,
        Last30days =            0x4000000000000,
        Next10Days =            0x8000000000000,
        Next30Days =           0x10000000000000,
        StartOfTwoWeeks =      0x20000000000000,

        /// <summary>
        /// older contract's names, for their callers (158 Models/Reports/GraphicReportEvents.cs, whose Current_Week,
        /// Last_Week, Between and On are mended at the calls to CurrentWeek, LastWeek, UserDefinedPeriod and
        /// SpecificDay); DateTimePeriod takes their bounds as set. Period2Options is the set that report offers.
        /// </summary>
        Static =               0x40000000000000,
        Current =              0x80000000000000,
        Last =                0x100000000000000,
        Prev =                0x200000000000000,
        Within_Day =          0x400000000000000,
        Within_Week =         0x800000000000000,
        Within_Month =       0x1000000000000000,
        Within_Year =        0x2000000000000000,
        On_Day_Shift =       0x4000000000000000,
        Period2Options = Static | Current | Last | Prev | Within_Day | Within_Week | Within_Month | Within_Year | On_Day_Shift
                         | UserDefinedPeriod | SpecificDay | CurrentWeek | LastWeek,

        /// <summary>
        /// The Any* members are masks; test with (value &amp; mask) != 0 rather than equality.
        /// </summary>
        AnyMonths = LastMonth | SpecificMonth | CurrentMonth,
        AnyDays = LastDay | SpecificDay | CurrentDay | NDaysAgo,
        /// <summary>
        /// Every day choice, the coming ones included.
        /// </summary>
        AllDays = AnyDays | Next10Days | Next30Days,
        AnyWeeks = LastWeek | SpecificWeek | CurrentWeek,
        AnyYears = LastYear | CurrentYear | SpecificYear,
        AnyDateAndTimes = CurrentDateAndTime | SpecificDateAndTime,
        /// <summary>
        /// Any leaves out NotDefined, UserDefinedPeriod3, NDaysAgo, SpecificWeek and
        /// UserDefinedPeriodOnlyTime, so these bits fail a test against it.
        /// </summary>
        Any = UserDefinedPeriod | CurrentHour | NHoursAgo | NMinutesAgo | LastHour | UserDefinedPeriodWithTime | AnyMonths | AnyWeeks | AnyYears | AnyDateAndTimes | CurrentDay | LastDay | SpecificDay
    }
}
