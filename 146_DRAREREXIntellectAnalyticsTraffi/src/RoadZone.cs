/*
 * Maps a road zone row to an Entity Framework entity and exposes it to the analytics layer as an
 * ISourceDescriptor. The descriptor members come from its columns: Id and Path both render the
 * Guid key, and Name prefers the optional Description over the required zone identifier.
 * Navigation properties reach the zone's lanes and devices through the RelationshipManager. The
 * Device collection is the other end of Device.RoadZone. Setters report changes to the context so
 * edits are tracked.
 */
namespace DRAREREX.Intellect.Analytics.Traffic
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using DRAREREX.Intellect.Analytics.Contract;
    
    [Serializable()]
    [DataContract(IsReference=true)]
    [EdmEntityTypeAttribute(NamespaceName="Auto", Name="RoadZone")]
    public class RoadZone : EntityObject, ISourceDescriptor
    {
        #region ISourceDescriptor
        
        /// <summary>
        /// Guid.ToString() gives the hyphenated 32-digit form, so a given key always yields the
        /// same Id text.
        /// </summary>
        public string Id
        {
            get { return RoadZoneID.ToString(); }
        }
        
        /// <summary>
        /// An explicit implementation, so Name is reachable only through ISourceDescriptor.
        /// Example: Description "North exit" gives "North exit"; Description null or "" with
        /// IntellectZoneID "Z7" gives "Z7".
        /// </summary>
        string ISourceDescriptor.Name
        {
            get 
            {
                if (string.IsNullOrEmpty(Description))
                {
                    return IntellectZoneID;
                }
                return Description;
            }
        }
        
        /// <summary>
        /// The "{0}" format calls the Guid's ToString(), so Path equals Id for every zone.
        /// </summary>
        public string Path { get { return string.Format("{0}", RoadZoneID); } }
        #endregion
        #region Factory Method
    
        /// <summary>
        /// Create a new RoadZone object.
        /// </summary>
        /// <param name="roadZoneID">Initial value of the RoadZoneID property.</param>
        /// <param name="intellectZoneID">Initial value of the IntellectZoneID property.</param>
        public static RoadZone CreateRoadZone(global::System.Guid roadZoneID, global::System.String intellectZoneID)
        {
            // Only the key and the required identifier are set; RoadID and Description stay null
            // until assigned.
            RoadZone roadZone = new RoadZone();
            roadZone.RoadZoneID = roadZoneID;
            roadZone.IntellectZoneID = intellectZoneID;
            return roadZone;
        }

        #endregion

        #region Primitive Properties
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public global::System.Guid RoadZoneID
        {
            get
            {
                return this._RoadZoneID;
            }
            set
            {
                // Skips notification when the key is unchanged, so writing the same key to a
                // tracked zone stays a no-op.
                if (this._RoadZoneID != value)
                {
                    this.ReportPropertyChanging("RoadZoneID");
                    this._RoadZoneID = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("RoadZoneID");
                }
            }
        }
        private global::System.Guid _RoadZoneID;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<global::System.Guid> RoadID
        {
            get
            {
                return this._RoadID;
            }
            set
            {
                // Nullable column: a null value passes through SetValidValue and is stored as is.
                this.ReportPropertyChanging("RoadID");
                this._RoadID = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("RoadID");
            }
        }
        private Nullable<global::System.Guid> _RoadID;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.String IntellectZoneID
        {
            get
            {
                return this._IntellectZoneID;
            }
            set
            {
                this.ReportPropertyChanging("IntellectZoneID");
                // Passing false rejects null, while Description passes true and accepts it. As a
                // result, the fallback in Name returns non-null text for any zone whose identifier
                // went through this setter.
                this._IntellectZoneID = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("IntellectZoneID");
            }
        }
        private global::System.String _IntellectZoneID;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String Description
        {
            get
            {
                return this._Description;
            }
            set
            {
                this.ReportPropertyChanging("Description");
                this._Description = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Description");
            }
        }
        private global::System.String _Description;

        #endregion

        #region Navigation Properties
    
        [EdmRelationshipNavigationPropertyAttribute("Auto", "FK_ZoneLane_RoadZone", "ZoneLane")]
        [XmlIgnore()]
		[SoapIgnore()]
        [DataMember()]
        public EntityCollection<ZoneLane> ZoneLane
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<ZoneLane>("Auto.FK_ZoneLane_RoadZone", "ZoneLane");
            }
            set
            {
                // A null assignment is ignored; a non-null collection is installed with
                // InitializeRelatedCollection, which is how a deserialized collection is attached.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<ZoneLane>("Auto.FK_ZoneLane_RoadZone", "ZoneLane", value);
                }
            }
        }

        /// <summary>
        /// Shares FK_Device_Position with Device.RoadZone, so this collection and that reference
        /// are the two sides of one link.
        /// </summary>
        [XmlIgnore()]
		[SoapIgnore()]
        [EdmRelationshipNavigationPropertyAttribute("Auto", "FK_Device_Position", "Device")]
        [DataMember()]
        public EntityCollection<Device> Device
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Device>("Auto.FK_Device_Position", "Device");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Device>("Auto.FK_Device_Position", "Device", value);
                }
            }
        }

        #endregion
    }
}
