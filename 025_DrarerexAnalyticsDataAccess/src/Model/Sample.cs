/*
 * Columns shared by detector and zone samples: key, timestamp and owning source id. Storage gives
 * each subclass its own table.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Drarerex.Analytics.DataAccess.Model
{
    public class Sample
    {
        [Column("id")]
        [Key]
        public Int32 Id { get; set; }

        [Column("time")]
        public DateTime Time { get; set; }

        [Column("source_id")]
        public virtual int Source_Id { get; set; }
    }
}
