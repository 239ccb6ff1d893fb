/*
 * Base entity for heat-map detectors and zones, mapped to the source table. A source may point to
 * two directories. Server uses server_uid, which Directory.Sources mirrors. Region uses region_uid
 * and has no collection on the directory side.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Drarerex.Analytics.DataAccess.Model
{
    public class Source
    {
        [Key]
        [Column("id")]
        public int Id { get; set; }

        [Column("uid")]
        public Guid Uid { get; set; }

        [Column("name")]
        public String Name { get; set; }

        [Column("modified_date")]
        public DateTime ModifiedDate { get; set; }

        [Column("is_deleted")]
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Both directory links are nullable, so a source may have no server or no region.
        /// </summary>
        [Column("server_uid")]
        public virtual Guid? Server_Uid { get; set; }

        [ForeignKey("Server_Uid")]
        public virtual Directory Server { get; set; }

        [Column("region_uid")]
        public virtual Guid? Region_Uid { get; set; }

        [ForeignKey("Region_Uid")]
        public virtual Directory Region { get; set; }
    }
}
