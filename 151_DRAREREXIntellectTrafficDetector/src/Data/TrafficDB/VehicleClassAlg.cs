/*
 * Entity mapped to the VehicleClassAlg table: a classification algorithm described in text, owning
 * the vehicle classes that refer to it.
 */
using System;
using System.Collections.Generic;using System.ComponentModel.DataAnnotations;using System.Linq;using System.Data.Entity;
namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.TrafficDB
{
    [Table("VehicleClassAlg")]
    public class VehicleClassAlg
    {
        public VehicleClassAlg()
        {
            // Starts with an empty set, so classes can be added to a new instance without a null
            // check.
            VehicleClass = new HashSet<VehicleClass>();
        }

        public Guid VehicleClassAlgID { get; set; }
        [Required][StringLength(256)]
        public string Description { get; set; }
        public virtual ICollection<VehicleClass> VehicleClass { get; set; }
    }
}
