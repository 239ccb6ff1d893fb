/*
 * Defines a schedule entry that pairs an ID and a start time with a repeat strategy and converts
 * itself to and from XML text. A model type holds a list of these entries. CreateFake fills a
 * model with eight sample entries, each using a different strategy type, with start times taken
 * relative to the moment it runs.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using DRAREREX.DbUtility;
using DRAREREX.Reporting.Utility.Serialization;

namespace DRAREREX.Reporting.WebUI.ReportViewer.FakeModels
{
    public class ScheduleItem
    {
        /// <summary>
        /// ID and StartDate are written as XML attributes of the item element, while Strategy is
        /// written as a child element.
        /// </summary>
        [XmlAttribute("ID")]
        public int ID { get; set; }

        [XmlAttribute("StartDate")]
        public DateTime StartDate { get; set; }

        [XmlElement("Strategy")]
        public RepeatStrategy Strategy { get; set; }

        /// <summary>
        /// Serializes this item, including its strategy, to an XML string that Load can read back.
        /// </summary>
        public string Save()
        {
            return XmlHelper.Serialize<ScheduleItem>(this);
        }

        /// <summary>
        /// Counterpart of Save: parses XML text into a new item.
        /// </summary>
        public static ScheduleItem Load(string s)
        {
            return XmlHelper.DeSerialize<ScheduleItem>(s);
        }

        /// <summary>
        /// Shows the start date in the current culture's default format, then a space, then the
        /// strategy's own ToString text.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} {1}", StartDate, Strategy);
        }
    }

    public class ScheduleModel
    {
        /// <summary>
        /// The list is null until assigned, because the model declares no constructor that creates
        /// it.
        /// </summary>
        public List<ScheduleItem> Items { get; set; }

        private static ScheduleModel CreateFake()
        {  
            // Each call builds a fresh model. Start times come from DateTime.Now, so two calls
            // give different values: item 1 starts three hours after the call, and items 6 to 8
            // start two hours after.
            ScheduleModel m = new ScheduleModel();
            m.Items = new List<ScheduleItem>();
            // Each of the eight items uses a different strategy type, configured through that
            // type's own properties.
            m.Items.AddRange(new ScheduleItem[]
                {
                    new ScheduleItem()
                    {
                        ID = 1,
                        StartDate = DateTime.Now.AddHours(3),
                        Strategy = new RepeatNone()
                    },
                    new ScheduleItem()
                    {
                        ID = 2,
                        StartDate = DateTime.Now,
                        Strategy = new RepeatEveryNthDay() {DaysInterval = 2}
                    },
                    new ScheduleItem()
                    {
                        ID = 3,
                        StartDate = DateTime.Now,
                        Strategy = new RepeatEveryWorkDay()
                    },
                    new ScheduleItem()
                    {
                        ID = 4,
                        StartDate = DateTime.Now,
                        Strategy = new RepeatEveryWeek()
                        {
                            WeeksInterval = 2,
                            ActiveDays = new List<DayOfWeek>() {DayOfWeek.Monday, DayOfWeek.Wednesday}
                        }
                    },
                    new ScheduleItem()
                    {
                        ID = 5,
                        StartDate = DateTime.Now,
                        Strategy = new RepeatEveryNthDayInMonth()
                        {
                            DaysInterval = 15
                        }
                    },
                    new ScheduleItem() 
                    { 
                        ID = 6,
                        StartDate = DateTime.Now.AddHours(2),
                        Strategy = new RepeatEveryNthWeekDayInMonth() 
                        { 
                            WeekNumber = 1, 
                            ActiveDay = DayOfWeek.Monday, 
                            MonthInterval = 1 
                        }
                    },
                    new ScheduleItem() 
                    { 
                        ID = 7,
                        StartDate = DateTime.Now.AddHours(2),
                        Strategy = new RepeatEveryNthDayOfMonthInYear() 
                        { 
                            DayNumber = 21, 
                            Month = Month.September 
                        }
                    },
                    new ScheduleItem() 
                    { 
                        ID = 8,
                        StartDate = DateTime.Now.AddHours(2),
                        Strategy = new RepeatEveryNthWeekDayInYear() 
                        { 
                            WeekNumber = 2, 
                            ActiveDay = DayOfWeek.Friday, 
                            Month = Month.September 
                        }
                    }
                });

            return m;
        }
    }
}
