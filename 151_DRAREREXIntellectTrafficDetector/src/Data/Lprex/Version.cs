/*
 * Maps the Version table, whose key is all four numbers together. Each row is therefore one
 * distinct tuple, while any single part may repeat across rows.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.Lprex
{
    [Table("Version")]
    public class Version
    {
        /// <summary>
        /// Orders 0 to 3 fix the sequence of the four-part key; none are database generated, so
        /// inserts set every part.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int number { get; set; }
        [Key]
        [Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int major { get; set; }
        [Key]
        [Column(Order = 2)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int minor { get; set; }
        [Key]
        [Column(Order = 3)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int build { get; set; }
    }
}
