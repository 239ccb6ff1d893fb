/*
 * Entity for the Task table, which ties one ScheduleItem to a set of rules and records when it
 * last ran and was last activated. Helper.StartDateTime works out the next time the task should be
 * activated from the schedule's start time, the last activation and the last run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.DataTypes.Extensions;
using DRAREREX.Logging;

namespace DRAREREX.DbUtility.Entities
{
	[Table("Task")]
	public class Task
	{
		public class Helper
		{
			public static DateTime StartDateTime(Task task)
			{
				Guard.ArgumentNotNull(task.ScheduleItem, "task.ScheduleItem");
				// The base date is the later of the schedule's start date and the last activation
				// date, and the schedule's time of day is then added. For example, a start of day
				// 1 at 08:30 and a last activation of day 10 at 17:00 give day 10 at 08:30.
				DateTime dateTime = task.LastActivationTime.HasValue ? DateTimeHelper.Max(task.ScheduleItem.StartDateTime.Date, task.LastActivationTime.Value.Date) : task.ScheduleItem.StartDateTime.Date;
				DateTime dateTime2 = dateTime.Add(task.ScheduleItem.StartDateTime.TimeOfDay);
				Log.Debug("Task StartDateTime runTime = " + dateTime2.ToString("dd.MM.yyyy HH:mm:ss") + " task.lastRunTime = " + task.LastRunTime);
				// The unpacked repeat strategy decides the actual next activation from that base
				// time and LastRunTime.
				return DRAREREX.DbUtility.Entities.ScheduleItem.Helper.Create(task.ScheduleItem).Strategy.GetNextActivationDate(dateTime2, task.LastRunTime);
			}
		}
		[Key]
		public int TaskId { get; set; }

		public int ScheduleItemId { get; set; }

		public bool Active { get; set; }

		public DateTime? LastRunTime { get; set; }

		public DateTime? LastSystemRunTime { get; set; }

		public DateTime? LastActivationTime { get; set; }

		public string EmailAddresses { get; set; }

		public string Folders { get; set; }

		public string UserName { get; set; }

		public virtual ICollection<Rule> Rules { get; set; }

		public virtual ScheduleItem ScheduleItem { get; set; }

		public Task()
		{
			Rules = new HashSet<Rule>();
		}
	}
}
