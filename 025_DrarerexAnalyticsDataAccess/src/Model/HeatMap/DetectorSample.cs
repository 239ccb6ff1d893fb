/*
 * Detector sample whose value is a byte array. It is linked to its detector through the inherited
 * Source_Id column.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Drarerex.Analytics.DataAccess.Model.HeatMap
{
    public class DetectorSample : Sample
    {
        [Column("value")]
        public Byte[] Value { get; set; }

        [ForeignKey("Source_Id")]
        public virtual Detector Source { get; set; }
    }
}
