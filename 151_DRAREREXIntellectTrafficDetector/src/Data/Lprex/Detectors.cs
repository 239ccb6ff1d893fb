/*
 * Maps an Lprex detector keyed by GUID, with type, name, address, state, description, removal date
 * and a day count. Its server, radar and two cameras are nullable GUIDs with no navigation
 * properties, so related rows are read through their own sets in LprexContext.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.Lprex
{
    [Table("Detectors")]
    public class Detectors
    {
        #region Constructs

        public Detectors() { }

        #endregion

        #region Fields

        [Key]
        public System.Guid detector_id { get; set; }
        /// <summary>
        /// Plain integer with no navigation; it matches Detector_types.detector_type_id by value
        /// only.
        /// </summary>
        public int detector_type_id { get; set; }
        [StringLength(50)]
        public string name { get; set; }
        public string address { get; set; }
        public Nullable<int> state { get; set; }
        public string description { get; set; }
        /// <summary>
        /// Each link is nullable, so a detector may have no server, radar or cameras at all.
        /// </summary>
        public Nullable<System.Guid> server_id { get; set; }
        public Nullable<System.Guid> radar_id { get; set; }
        public Nullable<System.Guid> camera_id { get; set; }
        public Nullable<System.Guid> second_camera_id { get; set; }
        [StringLength(50)]
        public string position { get; set; }
        public Nullable<System.DateTime> remove_date { get; set; }
        public int days { get; set; }

        #endregion
    }
}
