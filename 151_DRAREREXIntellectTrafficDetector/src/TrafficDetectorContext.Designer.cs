using System;
using System.Data.EntityClient;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Xml.Serialization;
namespace DRAREREX.Intellect.TrafficDetectorDataSource
{
    #region Contexts
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    public class TrafficDetectorContext : ObjectContext
    {
        #region Constructors
    
        /// <summary>
        /// Initializes a new TrafficDetectorContext object using the connection string found in the 'TrafficDetectorContext' section of the application configuration file.
        /// </summary>
        public TrafficDetectorContext()
            : base("name=TrafficDetectorContext", "TrafficDetectorContext")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        /// <summary>
        /// Initialize a new TrafficDetectorContext object.
        /// </summary>
        public TrafficDetectorContext(string connectionString)
            : base(connectionString, "TrafficDetectorContext")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        /// <summary>
        /// Initialize a new TrafficDetectorContext object.
        /// </summary>
        public TrafficDetectorContext(EntityConnection connection)
            : base(connection, "TrafficDetectorContext")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
        
        #endregion
        #region ObjectSet Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<DT_PROTOCOL> DT_PROTOCOL
        {
            get
            {
                if ((_DT_PROTOCOL  == null))
                {
                    _DT_PROTOCOL  = base.CreateObjectSet<DT_PROTOCOL>("DT_PROTOCOL");
                }
                return _DT_PROTOCOL;
            }
        }
        private ObjectSet<DT_PROTOCOL> _DT_PROTOCOL;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<DT_SERVERS> DT_SERVERS
        {
            get
            {
                if ((_DT_SERVERS  == null))
                {
                    _DT_SERVERS  = base.CreateObjectSet<DT_SERVERS>("DT_SERVERS");
                }
                return _DT_SERVERS;
            }
        }
        private ObjectSet<DT_SERVERS> _DT_SERVERS;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<DT_LINES> DT_LINES
        {
            get
            {
                if ((_DT_LINES  == null))
                {
                    _DT_LINES  = base.CreateObjectSet<DT_LINES>("DT_LINES");
                }
                return _DT_LINES;
            }
        }
        private ObjectSet<DT_LINES> _DT_LINES;

        #endregion

        #region AddTo Methods
        /// <summary>
        /// Deprecated Method for adding a new object to the DT_PROTOCOL EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToDT_PROTOCOL(DT_PROTOCOL dT_PROTOCOL)
        {
            base.AddObject("DT_PROTOCOL", dT_PROTOCOL);
        }
        /// <summary>
        /// Deprecated Method for adding a new object to the DT_SERVERS EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToDT_SERVERS(DT_SERVERS dT_SERVERS)
        {
            base.AddObject("DT_SERVERS", dT_SERVERS);
        }
        /// <summary>
        /// Deprecated Method for adding a new object to the DT_LINES EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToDT_LINES(DT_LINES dT_LINES)
        {
            base.AddObject("DT_LINES", dT_LINES);
        }

        #endregion

    }

    #endregion
    #region Entities
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="dtModel", Name="DT_LINES")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class DT_LINES : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new DT_LINES object.
        /// </summary>
        /// <param name="gUID">Initial value of the GUID property.</param>
        /// <param name="dt_id">Initial value of the dt_id property.</param>
        /// <param name="line_id">Initial value of the line_id property.</param>
        /// <param name="direction">Initial value of the direction property.</param>
        /// <param name="update_time">Initial value of the update_time property.</param>
        public static DT_LINES CreateDT_LINES(global::System.Guid gUID, global::System.Guid dt_id, global::System.Int32 line_id, global::System.Int32 direction, global::System.DateTime update_time)
        {
            DT_LINES dT_LINES = new DT_LINES();
            dT_LINES.GUID = gUID;
            dT_LINES.dt_id = dt_id;
            dT_LINES.line_id = line_id;
            dT_LINES.direction = direction;
            dT_LINES.update_time = update_time;
            return dT_LINES;
        }

        #endregion

        #region Primitive Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid GUID
        {
            get
            {
                return _GUID;
            }
            set
            {
                if (_GUID != value)
                {
                    ReportPropertyChanging("GUID");
                    _GUID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("GUID");
                }
            }
        }
        private global::System.Guid _GUID;
        private global::System.Guid _dt_id;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid dt_id
        {
            get
            {
                return _dt_id;
            }
            set
            {
                ReportPropertyChanging("dt_id");
                _dt_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("dt_id");
            }
        }
        private global::System.Int32 _line_id;
        private global::System.Int32 _direction;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 line_id
        {
            get
            {
                return _line_id;
            }
            set
            {
                ReportPropertyChanging("line_id");
                _line_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("line_id");
            }
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 direction
        {
            get
            {
                return _direction;
            }
            set
            {
                ReportPropertyChanging("direction");
                _direction = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("direction");
            }
        }
        private global::System.DateTime _update_time;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime update_time
        {
            get
            {
                return _update_time;
            }
            set
            {
                ReportPropertyChanging("update_time");
                _update_time = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("update_time");
            }
        }

        #endregion

        #region Navigation Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("dtModel", "FK_DT_SERVERS_DT_LINES", "DT_SERVERS")]
        public DT_SERVERS DT_SERVERS
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<DT_SERVERS>("dtModel.FK_DT_SERVERS_DT_LINES", "DT_SERVERS").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<DT_SERVERS>("dtModel.FK_DT_SERVERS_DT_LINES", "DT_SERVERS").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<DT_SERVERS> DT_SERVERSReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<DT_SERVERS>("dtModel.FK_DT_SERVERS_DT_LINES", "DT_SERVERS");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<DT_SERVERS>("dtModel.FK_DT_SERVERS_DT_LINES", "DT_SERVERS", value);
                }
            }
        }

        #endregion

    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="dtModel", Name="DT_PROTOCOL")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class DT_PROTOCOL : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new DT_PROTOCOL object.
        /// </summary>
        /// <param name="gUID">Initial value of the GUID property.</param>
        public static DT_PROTOCOL CreateDT_PROTOCOL(global::System.String gUID)
        {
            DT_PROTOCOL dT_PROTOCOL = new DT_PROTOCOL();
            dT_PROTOCOL.GUID = gUID;
            return dT_PROTOCOL;
        }

        #endregion

        #region Primitive Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String GUID
        {
            get
            {
                return _GUID;
            }
            set
            {
                if (_GUID != value)
                {
                    ReportPropertyChanging("GUID");
                    _GUID = StructuralObject.SetValidValue(value, false);
                    ReportPropertyChanged("GUID");
                }
            }
        }
        private global::System.String _GUID;
        private global::System.String _DT_ID;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String DT_ID
        {
            get
            {
                return _DT_ID;
            }
            set
            {
                ReportPropertyChanging("DT_ID");
                _DT_ID = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("DT_ID");
            }
        }
        private Nullable<global::System.Int32> _LANE_ID;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> LANE_ID
        {
            get
            {
                return _LANE_ID;
            }
            set
            {
                ReportPropertyChanging("LANE_ID");
                _LANE_ID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("LANE_ID");
            }
        }
        private Nullable<global::System.Int32> _CLASS;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> CLASS
        {
            get
            {
                return _CLASS;
            }
            set
            {
                ReportPropertyChanging("CLASS");
                _CLASS = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("CLASS");
            }
        }
        private Nullable<global::System.Int32> _VELOCITY;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> VELOCITY
        {
            get
            {
                return _VELOCITY;
            }
            set
            {
                ReportPropertyChanging("VELOCITY");
                _VELOCITY = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("VELOCITY");
            }
        }
        private Nullable<global::System.Int32> _LENGTH;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> LENGTH
        {
            get
            {
                return _LENGTH;
            }
            set
            {
                ReportPropertyChanging("LENGTH");
                _LENGTH = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("LENGTH");
            }
        }
        private Nullable<global::System.Int32> _HEADWAY;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> HEADWAY
        {
            get
            {
                return _HEADWAY;
            }
            set
            {
                ReportPropertyChanging("HEADWAY");
                _HEADWAY = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("HEADWAY");
            }
        }
        private Nullable<global::System.Int32> _OCCUPANCY;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> OCCUPANCY
        {
            get
            {
                return _OCCUPANCY;
            }
            set
            {
                ReportPropertyChanging("OCCUPANCY");
                _OCCUPANCY = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("OCCUPANCY");
            }
        }
        private Nullable<global::System.DateTime> _TIME;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> TIME
        {
            get
            {
                return _TIME;
            }
            set
            {
                ReportPropertyChanging("TIME");
                _TIME = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("TIME");
            }
        }
        private Nullable<global::System.Int32> _FRACTION;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> FRACTION
        {
            get
            {
                return _FRACTION;
            }
            set
            {
                ReportPropertyChanging("FRACTION");
                _FRACTION = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("FRACTION");
            }
        }
        private Nullable<global::System.Int32> _VELOCITY_LIMIT_EXCEED;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> VELOCITY_LIMIT_EXCEED
        {
            get
            {
                return _VELOCITY_LIMIT_EXCEED;
            }
            set
            {
                ReportPropertyChanging("VELOCITY_LIMIT_EXCEED");
                _VELOCITY_LIMIT_EXCEED = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("VELOCITY_LIMIT_EXCEED");
            }
        }
        private Nullable<global::System.Int32> _WRONG_DIRECTION;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> WRONG_DIRECTION
        {
            get
            {
                return _WRONG_DIRECTION;
            }
            set
            {
                ReportPropertyChanging("WRONG_DIRECTION");
                _WRONG_DIRECTION = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("WRONG_DIRECTION");
            }
        }
        private global::System.String _SPEED_CONTROL;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String SPEED_CONTROL
        {
            get
            {
                return _SPEED_CONTROL;
            }
            set
            {
                ReportPropertyChanging("SPEED_CONTROL");
                _SPEED_CONTROL = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("SPEED_CONTROL");
            }
        }

        #endregion

    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="dtModel", Name="DT_SERVERS")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class DT_SERVERS : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new DT_SERVERS object.
        /// </summary>
        /// <param name="gUID">Initial value of the GUID property.</param>
        /// <param name="id">Initial value of the id property.</param>
        /// <param name="name">Initial value of the name property.</param>
        /// <param name="flags">Initial value of the flags property.</param>
        /// <param name="to_name">Initial value of the to_name property.</param>
        /// <param name="from_name">Initial value of the from_name property.</param>
        /// <param name="speed_limit">Initial value of the speed_limit property.</param>
        /// <param name="occupancy_limit">Initial value of the occupancy_limit property.</param>
        /// <param name="delay1">Initial value of the delay1 property.</param>
        /// <param name="delay2">Initial value of the delay2 property.</param>
        /// <param name="threshold1">Initial value of the threshold1 property.</param>
        /// <param name="threshold2">Initial value of the threshold2 property.</param>
        /// <param name="is_demo">Initial value of the is_demo property.</param>
        /// <param name="is_deleted">Initial value of the is_deleted property.</param>
        public static DT_SERVERS CreateDT_SERVERS(global::System.Guid gUID, global::System.String id, global::System.String name, global::System.Int32 flags, global::System.String to_name, global::System.String from_name, global::System.Int32 speed_limit, global::System.Int32 occupancy_limit, global::System.Int32 delay1, global::System.Int32 delay2, global::System.Int32 threshold1, global::System.Int32 threshold2, global::System.Int32 is_demo, global::System.Int32 is_deleted)
        {
            DT_SERVERS dT_SERVERS = new DT_SERVERS();
            dT_SERVERS.GUID = gUID;
            dT_SERVERS.id = id;
            dT_SERVERS.name = name;
            dT_SERVERS.flags = flags;
            dT_SERVERS.to_name = to_name;
            dT_SERVERS.from_name = from_name;
            dT_SERVERS.speed_limit = speed_limit;
            dT_SERVERS.occupancy_limit = occupancy_limit;
            dT_SERVERS.delay1 = delay1;
            dT_SERVERS.delay2 = delay2;
            dT_SERVERS.threshold1 = threshold1;
            dT_SERVERS.threshold2 = threshold2;
            dT_SERVERS.is_demo = is_demo;
            dT_SERVERS.is_deleted = is_deleted;
            return dT_SERVERS;
        }

        #endregion

        #region Primitive Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid GUID
        {
            get
            {
                return _GUID;
            }
            set
            {
                if (_GUID != value)
                {
                    ReportPropertyChanging("GUID");
                    _GUID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("GUID");
                }
            }
        }
        private global::System.Guid _GUID;
        private global::System.String _id;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String id
        {
            get
            {
                return _id;
            }
            set
            {
                ReportPropertyChanging("id");
                _id = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("id");
            }
        }
        private global::System.String _name;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String name
        {
            get
            {
                return _name;
            }
            set
            {
                ReportPropertyChanging("name");
                _name = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("name");
            }
        }
        private global::System.Int32 _flags;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 flags
        {
            get
            {
                return _flags;
            }
            set
            {
                ReportPropertyChanging("flags");
                _flags = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("flags");
            }
        }
        private global::System.String _to_name;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String to_name
        {
            get
            {
                return _to_name;
            }
            set
            {
                ReportPropertyChanging("to_name");
                _to_name = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("to_name");
            }
        }
        private global::System.String _from_name;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String from_name
        {
            get
            {
                return _from_name;
            }
            set
            {
                ReportPropertyChanging("from_name");
                _from_name = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("from_name");
            }
        }
        private global::System.Int32 _speed_limit;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 speed_limit
        {
            get
            {
                return _speed_limit;
            }
            set
            {
                ReportPropertyChanging("speed_limit");
                _speed_limit = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("speed_limit");
            }
        }
        private global::System.Int32 _occupancy_limit;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 occupancy_limit
        {
            get
            {
                return _occupancy_limit;
            }
            set
            {
                ReportPropertyChanging("occupancy_limit");
                _occupancy_limit = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("occupancy_limit");
            }
        }
        private global::System.Int32 _delay1;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 delay1
        {
            get
            {
                return _delay1;
            }
            set
            {
                ReportPropertyChanging("delay1");
                _delay1 = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("delay1");
            }
        }
        private global::System.Int32 _delay2;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 delay2
        {
            get
            {
                return _delay2;
            }
            set
            {
                ReportPropertyChanging("delay2");
                _delay2 = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("delay2");
            }
        }
        private global::System.Int32 _threshold1;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 threshold1
        {
            get
            {
                return _threshold1;
            }
            set
            {
                ReportPropertyChanging("threshold1");
                _threshold1 = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("threshold1");
            }
        }
        private global::System.Int32 _threshold2;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 threshold2
        {
            get
            {
                return _threshold2;
            }
            set
            {
                ReportPropertyChanging("threshold2");
                _threshold2 = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("threshold2");
            }
        }
        private global::System.Int32 _is_demo;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 is_demo
        {
            get
            {
                return _is_demo;
            }
            set
            {
                ReportPropertyChanging("is_demo");
                _is_demo = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("is_demo");
            }
        }
        private global::System.Int32 _is_deleted;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 is_deleted
        {
            get
            {
                return _is_deleted;
            }
            set
            {
                ReportPropertyChanging("is_deleted");
                _is_deleted = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("is_deleted");
            }
        }

        #endregion

        #region Navigation Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("dtModel", "FK_DT_SERVERS_DT_LINES", "DT_LINES")]
        public EntityCollection<DT_LINES> DT_LINES
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<DT_LINES>("dtModel.FK_DT_SERVERS_DT_LINES", "DT_LINES");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<DT_LINES>("dtModel.FK_DT_SERVERS_DT_LINES", "DT_LINES", value);
                }
            }
        }

        #endregion

    }

    #endregion

}
