/*
 * Maps the OBJ_TRAFFIC_PROCESSOR table, read through IntellectContext.Detectors.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.Intellect
{
    [Table("OBJ_TRAFFIC_PROCESSOR")]
    public class OBJ_TRAFFIC_PROCESSOR
    {
        [Key]
        public string id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// ntext column, so the classification text is not held to a short fixed length.
        /// </summary>
        [Column(TypeName = "ntext")]
        public string classification { get; set; }
    }
}
