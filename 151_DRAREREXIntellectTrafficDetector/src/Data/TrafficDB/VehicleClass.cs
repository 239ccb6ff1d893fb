/*
 * Entity mapped to the VehicleClass table, naming one class under a classification algorithm
 * linked through VehicleClassAlgID.
 */
using System;
using System.Collections.Generic;using System.ComponentModel.DataAnnotations;using System.Linq;using System.Data.Entity;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.TrafficDB
{
    [Table("VehicleClass")]
    public class VehicleClass
    {
        public Guid VehicleClassID{get;set;}
        public Guid VehicleClassAlgID{get;set;}
        /// <summary>
        /// Saving an empty name or one over 128 characters fails validation.
        /// </summary>
        [Required][StringLength(128)]
        public string Name{get;set;}
        [StringLength(256)]
        public string Description{get;set;}
        public virtual VehicleClassAlg VehicleClassAlg{get;set;}
    }
}
