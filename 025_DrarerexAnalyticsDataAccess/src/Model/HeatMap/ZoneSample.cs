/*
 * Zone sample holding a 16-bit value. It is linked to its zone through the inherited Source_Id
 * column.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Drarerex.Analytics.DataAccess.Model.HeatMap
{
    public class ZoneSample : Sample
    {
        [Column("value")]
        public Int16 Value { get; set; }

        [ForeignKey("Source_Id")]
        public virtual Zone Source { get; set; }
    }
}
