namespace DRAREREX.Intellect.Analytics.Traffic
{
    using System.Data.EntityClient;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;

    public partial class TrafficContext : ObjectContext
    {
        #region Constructors

        /// <summary>
        /// Initializes a new TrafficContext object using the connection string found in the 'TrafficContext' section of the application configuration file.
        /// </summary>
        public TrafficContext()
            : base("name=TrafficContext", "TrafficContext")
        {
            // Lazy loading means navigation properties can issue queries after the initial load.
            // They need this context to still be undisposed.
            this.ContextOptions.LazyLoadingEnabled = true;
            OnContextCreated();
        }

        /// <summary>
        /// Initialize a new TrafficContext object.
        /// </summary>
        public TrafficContext(string connectionString)
            : base(connectionString, "TrafficContext")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
            OnContextCreated();
        }

        /// <summary>
        /// Initialize a new TrafficContext object.
        /// </summary>
        public TrafficContext(EntityConnection connection)
            : base(connection, "TrafficContext")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
            OnContextCreated();
        }

        #endregion

        #region Partial Methods

        /// <summary>
        /// Partial hook that every constructor calls last. If no implementation exists, the call is
        /// removed at compile time.
        /// </summary>
        partial void OnContextCreated();

        #endregion

        #region ObjectSet Properties

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<RoadZone> RoadZone
        {
            get
            {
                // Each object set is created on first access and then cached for the context's
                // lifetime.
                if ((_RoadZone == null))
                {
                    // The entity set name must match the container's set name in the model.
                    _RoadZone = base.CreateObjectSet<RoadZone>("RoadZone");
                }
                return _RoadZone;
            }
        }
        private ObjectSet<RoadZone> _RoadZone;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<TrafficData> TrafficData
        {
            get
            {
                if ((_TrafficData == null))
                {
                    _TrafficData = base.CreateObjectSet<TrafficData>("TrafficData");
                }
                return _TrafficData;
            }
        }
        private ObjectSet<TrafficData> _TrafficData;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<ZoneLane> ZoneLane
        {
            get
            {
                if ((_ZoneLane == null))
                {
                    _ZoneLane = base.CreateObjectSet<ZoneLane>("ZoneLane");
                }
                return _ZoneLane;
            }
        }
        private ObjectSet<ZoneLane> _ZoneLane;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<Device> Device
        {
            get
            {
                if ((_Device == null))
                {
                    _Device = base.CreateObjectSet<Device>("Device");
                }
                return _Device;
            }
        }
        private ObjectSet<Device> _Device;

        #endregion

        #region AddTo Methods

        /// <summary>
        /// Deprecated Method for adding a new object to the RoadZone EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToRoadZone(RoadZone roadZone)
        {
            // AddObject only attaches the entity in the Added state. Nothing is written until
            // SaveChanges.
            base.AddObject("RoadZone", roadZone);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the TrafficData EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToTrafficData(TrafficData trafficData)
        {
            base.AddObject("TrafficData", trafficData);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the ZoneLane EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToZoneLane(ZoneLane zoneLane)
        {
            base.AddObject("ZoneLane", zoneLane);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the Device EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToDevice(Device device)
        {
            base.AddObject("Device", device);
        }

        #endregion

    }
}
