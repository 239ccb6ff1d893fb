/*
 * Entity for a schedule that stores its repeat strategy as an XML string in PackedStrategy, beside
 * a start time and the tasks it drives. The nested Helper wraps an item and turns PackedStrategy
 * into a RepeatStrategy object and back through XmlHelper. ToString goes through Helper, so it
 * deserializes the strategy on every call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using DRAREREX.Reporting.Utility.Serialization;

namespace DRAREREX.DbUtility.Entities
{
	[Table("ScheduleItem")]
	public class ScheduleItem
	{
		public class Helper
		{
			private ScheduleItem _item;

			public RepeatStrategy Strategy
			{
				get
				{
					// Each read deserializes the XML again, so changes to the returned object are
					// kept only if it is assigned back through the setter.
					return XmlHelper.DeSerialize<RepeatStrategy>(_item.PackedStrategy);
				}
				set
				{
					_item.PackedStrategy = XmlHelper.Serialize<RepeatStrategy>(value);
				}
			}

			public Helper(ScheduleItem item)
			{
				_item = item;
			}

			public static Helper Create(ScheduleItem item)
			{
				return new Helper(item);
			}

			public override string ToString()
			{
				return $"{_item.StartDateTime} {Strategy}";
			}
		}

		[Key]
		public int ScheduleItemId { get; set; }

		public DateTime StartDateTime { get; set; }

		/// <summary>
		/// The serialized strategy must be present and fit in 4000 characters.
		/// </summary>
		[Required(ErrorMessage = "PackedStrategy cannot be empty")]
		[MaxLength(4000)]
		public string PackedStrategy { get; set; }

		public string UserName { get; set; }

		public virtual ICollection<Task> Tasks { get; set; }

		public ScheduleItem()
		{
			Tasks = new HashSet<Task>();
		}

		public override string ToString()
		{
			return Helper.Create(this).ToString();
		}
	}
}
