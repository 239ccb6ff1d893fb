/*
 * Maps the traffic database for Entity Framework 6. Each DbSet exposes one table, and
 * OnModelCreating sets the relationships that naming conventions alone would not. EF runs
 * OnModelCreating when it first builds the model and then caches it, so these rules govern every
 * later load and save. Most links are required one-to-many with cascade delete off, lane links are
 * optional, devices and lanes are many-to-many, and regions nest through a parent key.
 */
using DRAREREX.Intellect.TrafficDetectorDataSource.Data.TrafficDB;
using System.Data.Entity;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data
{
    public class TrafficContext : DbContext
    {
        /// <summary>
        /// The string is passed unchanged to DbContext, which takes either a full connection string
        /// or a "name=..." entry from the config file.
        /// </summary>
        public TrafficContext(string trafficConnectionString)
            : base(trafficConnectionString)
        {
        }
    
        /// <summary>
        /// Being virtual, each set can be overridden by a derived context; DbContext assigns these
        /// properties when the context is constructed.
        /// </summary>
        public virtual DbSet<ActualTrafficData> ActualTrafficData { get; set; }
        public virtual DbSet<Country> Country { get; set; }
        public virtual DbSet<Device> Device { get; set; }
        public virtual DbSet<District> District { get; set; }
        public virtual DbSet<Region> Region { get; set; }
        public virtual DbSet<RegionType> RegionType { get; set; }
        public virtual DbSet<Road> Road { get; set; }
        public virtual DbSet<RoadEvent> RoadEvent { get; set; }
        public virtual DbSet<RoadEventType> RoadEventType { get; set; }
        public virtual DbSet<RoadZone> RoadZone { get; set; }
        public virtual DbSet<Settlement> Settlement { get; set; }
        public virtual DbSet<SettlementType> SettlementType { get; set; }
        public virtual DbSet<TrafficData> TrafficData { get; set; }
        public virtual DbSet<VehicleClass> VehicleClass { get; set; }
        public virtual DbSet<VehicleClassAlg> VehicleClassAlg { get; set; }
        public virtual DbSet<ZoneLane> ZoneLane { get; set; }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // With cascade off, deleting a country that still has regions or settlements fails
            // instead of deleting them. The same holds for each WillCascadeOnDelete(false) below,
            // so dependents must be removed or reassigned first.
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
    
            // No entity class backs the link; EF writes DeviceLanes rows (DeviceID, ZoneLaneID)
            // whenever a lane is added to or removed from a device's collection.
            modelBuilder.Entity<Device>()
                .HasMany(e => e.ZoneLane)
                .WithMany(e => e.Device)
                .Map(m => m.ToTable("DeviceLanes").MapLeftKey("DeviceID").MapRightKey("ZoneLaneID"));
    
            // Region1 holds a region's children and Region2 its parent; a null ParentRegionID
            // marks a top-level region.
            modelBuilder.Entity<Region>()
                .HasMany(e => e.Region1)
                .WithOptional(e => e.Region2)
                .HasForeignKey(e => e.ParentRegionID);
    
            modelBuilder.Entity<RegionType>()
                .HasMany(e => e.Region)
                .WithRequired(e => e.RegionType)
                .WillCascadeOnDelete(false);
    
            // The foreign key is named explicitly because EventTypeID does not match the name EF
            // would infer from the RoadEventType navigation.
            modelBuilder.Entity<RoadEventType>()
                .HasMany(e => e.RoadEvent)
                .WithRequired(e => e.RoadEventType)
                .HasForeignKey(e => e.EventTypeID)
                .WillCascadeOnDelete(false);
    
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
    
            // These three links are optional, so actual traffic data, road events and traffic data
            // may have a null LaneID and belong to no lane.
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
