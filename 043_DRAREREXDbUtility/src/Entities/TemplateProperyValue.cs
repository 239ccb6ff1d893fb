/*
 * Maps one named, typed string value attached to a rule, stored in the TemplateProperyValue table.
 */
namespace DRAREREX.DbUtility.Entities
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    [Table("TemplateProperyValue")]
    public class TemplateProperyValue
    {
        [Key]
        [Column(Order = 0)]
        [Required(ErrorMessage = "Name cannot be empty")]
        [MaxLength(256)]
        public string Name { get; set; }

        /// <summary>
        /// With Name, forms the composite key, so a rule holds at most one value per name.
        /// </summary>
        [Key]
        [Column(Order = 1)]
        public int RuleId { get; set; }

        public string Type { get; set; }

        public string Value { get; set; }

        public virtual Rule Rule { get; set; }
    }
}
