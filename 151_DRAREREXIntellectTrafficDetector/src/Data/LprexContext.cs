/*
 * Entity Framework context for the Lprex database, with one DbSet per mapped table. The model
 * comes only from the entity attributes and Entity Framework conventions, because OnModelCreating
 * adds nothing. Relations with unusual key names, such as two Users links on Detection_events,
 * rely on the [ForeignKey] attributes in the entity classes. The sets are virtual, so a derived
 * context or a mock can replace them in tests.
 */
using System;
using System.Data.Entity;
using DRAREREX.Intellect.TrafficDetectorDataSource.Data.Lprex;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data
{
    public class LprexContext : DbContext
    {
        /// <summary>
        /// DbContext accepts either a full connection string or a configured connection name here.
        /// </summary>
        public LprexContext(string LprexConnectionString)
            : base(LprexConnectionString)
        {
        }

        /// <summary>
        /// Virtual, like every set here, so a test double can override it.
        /// </summary>
        public virtual DbSet<Cameras> Cameras { get; set; }
        public virtual DbSet<Catch_DB> Catch_DB { get; set; }
        public virtual DbSet<Comments> Comments { get; set; }
        public virtual DbSet<Countries> Countries { get; set; }
        public virtual DbSet<CountryRegions> CountryRegions { get; set; }
        /// <summary>
        /// Each event can load its plate reading, type, external database and both users through
        /// this set.
        /// </summary>
        public virtual DbSet<Detection_events> Detection_events { get; set; }
        public virtual DbSet<Detector_Settings> Detector_Settings { get; set; }
        public virtual DbSet<Detector_types> Detector_types { get; set; }
        public virtual DbSet<Detectors> Detectors { get; set; }
        public virtual DbSet<Event_Types> Event_Types { get; set; }
        public virtual DbSet<Ext_DBs> Ext_DBs { get; set; }
        /// <summary>
        /// Rows carry image bytes, so whole-row queries here are heavy.
        /// </summary>
        public virtual DbSet<Frames> Frames { get; set; }
        public virtual DbSet<FramesSecondary> FramesSecondary { get; set; }
        public virtual DbSet<Logs> Logs { get; set; }
        public virtual DbSet<Numbers> Numbers { get; set; }
        public virtual DbSet<Plate_Numbers> Plate_Numbers { get; set; }
        public virtual DbSet<Plates> Plates { get; set; }
        public virtual DbSet<Plates_Colors> Plates_Colors { get; set; }
        public virtual DbSet<Radar_Settings> Radar_Settings { get; set; }
        public virtual DbSet<Radars> Radars { get; set; }
        public virtual DbSet<Servers> Servers { get; set; }
        public virtual DbSet<ServersIps> ServersIps { get; set; }
        public virtual DbSet<Users> Users { get; set; }
        /// <summary>
        /// Qualified because the using System directive brings System.Version into scope, and the
        /// bare name would be ambiguous.
        /// </summary>
        public virtual DbSet<Lprex.Version> Version { get; set; }

        /// <summary>
        /// Left empty, so default conventions stay active and nothing overrides the attribute
        /// mappings.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
        }
    }
}
