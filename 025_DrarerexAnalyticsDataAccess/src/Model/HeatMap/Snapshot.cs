/*
 * Holds a detector's snapshot bytes. Storage maps it one-to-one as the dependent of Detector, so
 * its key matches the detector's key.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Drarerex.Analytics.DataAccess.Model.HeatMap
{
    public class Snapshot
    {
        [Column("id")]
        [Key]
        public Int32 Id { get; set; }

        [Column("snapshot")]
        public virtual Byte[] Data { get; set; }
    }
}
