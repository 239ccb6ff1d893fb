/*
 * Entity Framework context with one set per traffic table, where OnModelCreating fixes the links
 * that conventions would not infer or would cascade. Every required parent-child link configured
 * there turns off cascade delete, so children must be removed or reassigned before their parent is
 * deleted. Links not listed, such as Road to RoadZone, follow the entities' key properties.
 */
namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data
{
    using System.Data.Entity;
    using DRAREREX.Intellect.TrafficDetectorDataSource.Data.TrafficDB;

    /// <summary>
    /// Контекст данных детектора трафика
    /// </summary>
    internal class TrafficDBContext : DbContext
    {
        /// <summary>
        /// The string goes straight to DbContext, which accepts either a full connection string or
        /// the name of one in the configuration file.
        /// </summary>
        public TrafficDBContext(string connectionString) : base(connectionString)
        {}

        public DbSet<ActualTrafficData> ActualTrafficData { get; set; }
        public DbSet<Country> Country { get; set; }
        public DbSet<Device> Device { get; set; }
        public DbSet<District> District { get; set; }
        public DbSet<Region> Region { get; set; }
        public DbSet<RegionType> RegionType { get; set; }
        public DbSet<Road> Road { get; set; }
        public DbSet<RoadEvent> RoadEvent { get; set; }
        public DbSet<RoadEventType> RoadEventType { get; set; }
        public DbSet<RoadZone> RoadZone { get; set; }
        public DbSet<Settlement> Settlement { get; set; }
        public DbSet<SettlementType> SettlementType { get; set; }
        public DbSet<TrafficData> TrafficData { get; set; }
        public DbSet<VehicleClass> VehicleClass { get; set; }
        public DbSet<VehicleClassAlg> VehicleClassAlg { get; set; }
        public DbSet<ZoneLane> ZoneLane { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Every Region and Settlement needs a Country, and deleting a Country does not remove
            // them.
            modelBuilder.Entity<Country>()
                .HasMany(e => e.Region)
                .WithRequired(e => e.Country)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<Country>()
                .HasMany(e => e.Settlement)
                .WithRequired(e => e.Country)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<Device>()
                .HasMany(e => e.ActualTrafficData)
                .WithRequired(e => e.Device)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<Device>()
                .HasMany(e => e.TrafficData)
                .WithRequired(e => e.Device)
                .WillCascadeOnDelete(false);

            // Device and ZoneLane are linked many-to-many through the DeviceLanes table with
            // DeviceID and ZoneLaneID columns. No entity represents that table, so links are made
            // by adding to either collection.
            modelBuilder.Entity<Device>()
                .HasMany(e => e.ZoneLane)
                .WithMany(e => e.Device)
                .Map(m => m.ToTable("DeviceLanes").MapLeftKey("DeviceID").MapRightKey("ZoneLaneID"));

            // Region2 is the parent and Region1 the children; naming ParentRegionID keeps the link
            // on that column, and null marks a top-level region.
            modelBuilder.Entity<Region>()
                .HasMany(e => e.Region1)
                .WithOptional(e => e.Region2)
                .HasForeignKey(e => e.ParentRegionID);

            modelBuilder.Entity<RegionType>()
                .HasMany(e => e.Region)
                .WithRequired(e => e.RegionType)
                .WillCascadeOnDelete(false);

            // The key is EventTypeID, which does not match RoadEventTypeID, so convention alone
            // would not find it.
            modelBuilder.Entity<RoadEventType>()
                .HasMany(e => e.RoadEvent)
                .WithRequired(e => e.RoadEventType)
                .HasForeignKey(e => e.EventTypeID)
                .WillCascadeOnDelete(false);

            // Devices, events and lanes all require a zone and are not cascaded when a zone is
            // deleted.
            modelBuilder.Entity<RoadZone>()
                .HasMany(e => e.Device)
                .WithRequired(e => e.RoadZone)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<RoadZone>()
                .HasMany(e => e.RoadEvent)
                .WithRequired(e => e.RoadZone)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<RoadZone>()
                .HasMany(e => e.ZoneLane)
                .WithRequired(e => e.RoadZone)
                .WillCascadeOnDelete(false);

            // Districts require a Settlement and Settlements require a SettlementType, both
            // without cascade.
            modelBuilder.Entity<Settlement>()
                .HasMany(e => e.District)
                .WithRequired(e => e.Settlement)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<SettlementType>()
                .HasMany(e => e.Settlement)
                .WithRequired(e => e.SettlementType)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<VehicleClassAlg>()
                .HasMany(e => e.VehicleClass)
                .WithRequired(e => e.VehicleClassAlg)
                .WillCascadeOnDelete(false);

            // ActualTrafficData, RoadEvent and TrafficData reach a lane only through their
            // nullable LaneID, so a null value is allowed and means the row has no lane.
            modelBuilder.Entity<ZoneLane>()
                .HasMany(e => e.ActualTrafficData)
                .WithOptional(e => e.ZoneLane)
                .HasForeignKey(e => e.LaneID);

            modelBuilder.Entity<ZoneLane>()
                .HasMany(e => e.RoadEvent)
                .WithOptional(e => e.ZoneLane)
                .HasForeignKey(e => e.LaneID);

            modelBuilder.Entity<ZoneLane>()
                .HasMany(e => e.TrafficData)
                .WithOptional(e => e.ZoneLane)
                .HasForeignKey(e => e.LaneID);
        }
    }
}
