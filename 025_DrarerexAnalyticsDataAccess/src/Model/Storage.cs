/*
 * Entity Framework context for directories, sources and heat-map data. It works with SQL Server or
 * PostgreSQL over a connection the caller supplies, and passing true to the base constructor makes
 * the context dispose that connection. The constructor picks the schema from the connection type.
 * OnModelCreating uses that schema to place every table and to decide on column types used only
 * with SQL Server. This works only because _schema is set before the model is built.
 */
using Drarerex.Analytics.DataAccess.Model.HeatMap;
using System.Data.Common;
using System.Data.Entity;

namespace Drarerex.Analytics.DataAccess.Model
{
    public class Storage : DbContext
    {
        private const string dboSchema = "dbo";
        private const string postgresSchema = "public";

        private readonly string _schema;

        public Storage(DbConnection existingConnection)
            : base(existingConnection, true)
        {
            // This is an exact type match: any other connection type, including a subclass of
            // SqlConnection, gets the public schema.
            if (typeof(System.Data.SqlClient.SqlConnection) == existingConnection.GetType())
            {
                _schema = dboSchema;
            }
            else _schema = postgresSchema;
        }

        public DbSet<Directory> Directories { get; set; }

        public DbSet<Source> Sources { get; set; }
        
        public DbSet<Detector> HeatMapDetectors { get; set; }
        
        public DbSet<DetectorSample> HeatMapDetectorSamples { get; set; }

        public DbSet<Zone> HeatMapZones { get; set; }
        
        public DbSet<ZoneSample> HeatMapZoneSamples { get; set; }

        public DbSet<Snapshot> HeatMapSnapshots { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Entity<Directory>().ToTable("directory", _schema);
            modelBuilder.Entity<Source>().ToTable("source", _schema);
            modelBuilder.Entity<Detector>().ToTable("hm_detector", _schema);
            modelBuilder.Entity<Snapshot>().ToTable("hm_detector_snapshot", _schema);
            modelBuilder.Entity<DetectorSample>().ToTable("hm_detectorsample", _schema);
            modelBuilder.Entity<Zone>().ToTable("hm_zone", _schema);
            modelBuilder.Entity<ZoneSample>().ToTable("hm_zonesample", _schema);
 
            // On SQL Server the sample times use datetime2, because Entity Framework would
            // otherwise map DateTime to datetime, which has a narrower range and precision.
            if (_schema == dboSchema)
            {
                modelBuilder.Entity<DetectorSample>().Property(_ => _.Time).HasColumnType("datetime2");
                modelBuilder.Entity<ZoneSample>().Property(_ => _.Time).HasColumnType("datetime2");
            }

            // Every zone needs a detector, and deleting a detector also deletes its zones.
            modelBuilder.Entity<Zone>()
                .HasRequired(_ => _.HeatMapDetector)
                .WithMany(_ => _.Zones)
                .WillCascadeOnDelete();

            // The parent link is optional and does not cascade, so deleting a directory does not
            // remove its children.
            modelBuilder.Entity<Directory>()
                .HasMany(_ => _.Children)
                .WithOptional(_ => _.Parent)
                .WillCascadeOnDelete(false);

            // Sources is the inverse of Server only; Region is mapped without an inverse
            // collection on Directory.
            modelBuilder.Entity<Directory>()
               .HasMany(_ => _.Sources)
               .WithOptional(_ => _.Server)
               .HasForeignKey(_ => _.Server_Uid)
               .WillCascadeOnDelete(false);

            // Region is mapped without an inverse collection and without cascade delete, so
            // deleting a directory leaves its sources in place.
            modelBuilder.Entity<Source>()
                .HasOptional(_ => _.Region)
                .WithMany()
                .HasForeignKey(_ => _.Region_Uid)
                .WillCascadeOnDelete(false);

            // Detector is the principal and Snapshot the dependent, so each detector needs its
            // snapshot and deleting the detector deletes the snapshot.
            modelBuilder.Entity<Detector>()
                .HasRequired(_ => _.Snapshot)
                .WithRequiredPrincipal()
                .WillCascadeOnDelete();
        }
    }
}
