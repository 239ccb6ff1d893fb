/*
 * Maps one traffic device row to an Entity Framework entity. The row holds a Guid key, the Guid of
 * its zone and a required string identifier, and the entity adds navigation to its RoadZone and
 * its TrafficData rows. Scalar setters notify the context before and after each write so change
 * tracking sees it. Navigation properties read and write through the RelationshipManager, not
 * local fields. The RoadZone link and RoadZone.Device use the same FK_Device_Position association,
 * so they are two sides of one link.
 */
namespace DRAREREX.Intellect.Analytics.Traffic
{
    using System;
    using System.ComponentModel;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// IsReference=true makes the data-contract serializer keep object identity, so the Device to
    /// RoadZone to Device cycle formed by the navigation properties serializes without looping.
    /// </summary>
    [Serializable()]
    [DataContract(IsReference=true)]
    [EdmEntityTypeAttribute(NamespaceName="Auto", Name="Device")]
    public class Device : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new Device object.
        /// </summary>
        /// <param name="deviceID">Initial value of the DeviceID property.</param>
        /// <param name="roadZoneID">Initial value of the RoadZoneID property.</param>
        /// <param name="intellectDeviceID">Initial value of the IntellectDeviceID property.</param>
        public static Device CreateDevice(global::System.Guid deviceID, global::System.Guid roadZoneID, global::System.String intellectDeviceID)
        {
            // Values go through the property setters, so change notifications and the non-null
            // check on the identifier run here too; a null intellectDeviceID fails at this point.
            Device device = new Device();
            device.DeviceID = deviceID;
            device.RoadZoneID = roadZoneID;
            device.IntellectDeviceID = intellectDeviceID;
            return device;
        }

        #endregion

        #region Primitive Properties
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public global::System.Guid DeviceID
        {
            get
            {
                return this._DeviceID;
            }
            set
            {
                // Only the key setter has this equality check, so reassigning the same key to a
                // tracked entity reports nothing and stays a no-op.
                if (this._DeviceID != value)
                {
                    this.ReportPropertyChanging("DeviceID");
                    this._DeviceID = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("DeviceID");
                }
            }
        }
        private global::System.Guid _DeviceID;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Guid RoadZoneID
        {
            get
            {
                return this._RoadZoneID;
            }
            set
            {
                // Unlike DeviceID, this setter reports a change even when the new value equals the
                // old one.
                this.ReportPropertyChanging("RoadZoneID");
                this._RoadZoneID = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("RoadZoneID");
            }
        }
        private global::System.Guid _RoadZoneID;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.String IntellectDeviceID
        {
            get
            {
                return this._IntellectDeviceID;
            }
            set
            {
                this.ReportPropertyChanging("IntellectDeviceID");
                // Passing false makes SetValidValue reject null, matching IsNullable=false on the
                // attribute.
                this._IntellectDeviceID = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("IntellectDeviceID");
            }
        }
        private global::System.String _IntellectDeviceID;
    
        #endregion

        #region Navigation Properties
    
        [EdmRelationshipNavigationPropertyAttribute("Auto", "FK_Device_Position", "RoadZone")]
        [XmlIgnore()]
		[SoapIgnore()]
        [DataMember()]
        public RoadZone RoadZone
        {
            get
            {
                // Value is null when no zone is linked or loaded for this device.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<RoadZone>("Auto.FK_Device_Position", "RoadZone").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<RoadZone>("Auto.FK_Device_Position", "RoadZone").Value = value;
            }
        }
        [BrowsableAttribute(false)]
        [DataMember()]
        public EntityReference<RoadZone> RoadZoneReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<RoadZone>("Auto.FK_Device_Position", "RoadZone");
            }
            set
            {
                // A null assignment is ignored, so the existing reference object stays; a non-null
                // one is installed with InitializeRelatedReference, which is how a deserialized
                // reference is attached.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<RoadZone>("Auto.FK_Device_Position", "RoadZone", value);
                }
            }
        }

        /// <summary>
        /// Skipped by XML and SOAP serialization but kept for data-contract serialization; the
        /// getter returns the live collection, so adding to it creates an FK_TrafficData_Device
        /// link.
        /// </summary>
        [XmlIgnore()]
		[SoapIgnore()]
        [EdmRelationshipNavigationPropertyAttribute("Auto", "FK_TrafficData_Device", "TrafficData")]
        [DataMember()]
        public EntityCollection<TrafficData> TrafficData
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<TrafficData>("Auto.FK_TrafficData_Device", "TrafficData");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<TrafficData>("Auto.FK_TrafficData_Device", "TrafficData", value);
                }
            }
        }

        #endregion
    }
}
