/*
 * Entity for the Rule table, naming a report template with its property values and the tasks that
 * run it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DRAREREX.DbUtility.Entities
{
	[Table("Rule")]
	public class Rule
	{
		[Key]
		public int RuleId { get; set; }

		/// <summary>
		/// Validation rejects a null or empty Name and one over 256 characters; ReportTemplate has
		/// the same limits.
		/// </summary>
		[Required(ErrorMessage = "Name cannot be empty")]
		[MaxLength(256)]
		public string Name { get; set; }

		public string Description { get; set; }

		[Required(ErrorMessage = "ReportTemplate cannot be empty")]
		[MaxLength(256)]
		public string ReportTemplate { get; set; }

		public string UserName { get; set; }

		public virtual ICollection<TemplateProperyValue> TemplateProperyValues { get; set; }

		public virtual ICollection<Task> Tasks { get; set; }

		/// <summary>
		/// Both collections start as empty sets, so a new rule can take values and tasks before it
		/// is saved.
		/// </summary>
		public Rule()
		{
			TemplateProperyValues = new HashSet<TemplateProperyValue>();
			Tasks = new HashSet<Task>();
		}
	}
}
