/*
 * Entity for a node in a tree of directories, mapped through Storage to the directory table and
 * its lower-case columns. A node may have a parent through parent_uid, and Children is the inverse
 * of that link. Sources holds the sources whose Server_Uid points to this directory, not those
 * linked through Region.
 */
using Drarerex.Analytics.DataAccess.Model.HeatMap;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.SqlClient;

namespace Drarerex.Analytics.DataAccess.Model
{
    public class Directory
    {
        [Column("uid")]
        [Key]
        public Guid Uid { get; set; }

        [Column("name")]
        public String Name { get; set; }

        [Column("parent_uid")]
        public virtual Guid? Parent_Uid { get; set; }

        [ForeignKey("Parent_Uid")]
        public virtual Directory Parent { get; set; }

        public virtual ICollection<Directory> Children { get; set; }

        public virtual ICollection<Source> Sources { get; set; }

        [Column("is_deleted")]
        public bool IsDeleted { get; set; }

        [Column("modified_date")]
        public DateTime ModifiedDate { get; set; }
    }
}
