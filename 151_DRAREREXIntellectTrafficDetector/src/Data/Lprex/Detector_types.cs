/*
 * Maps the detector type lookup, an integer id with a required name.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.Lprex
{
    public class Detector_types
    {
        public Detector_types()
        {
        }

        /// <summary>
        /// DatabaseGeneratedOption.None: the inserting code must supply the id, because the
        /// database does not generate it.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int detector_type_id { get; set; }
        [Required]
        public string name { get; set; }
    }
}
