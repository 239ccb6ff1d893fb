/*
 * Extends person data with a photo and presence totals: total time, count of days and earliest
 * arrival.
 */
using System;
using System.Drawing;
using DRAREREX.Intellect.DataTypes.TableModels;

namespace DRAREREX.Reporting.WorkTime.Models.ForReports
{
    public class PresenceReportPerson : PersonData
    {
        public Image Photo { get; set; }
        public Int32 TotalTime { get; set; }
        public Int32 CountDays { get; set; }
        public DateTime MinHasCome { get; set; }
    }

}
