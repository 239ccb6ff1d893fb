/*
 * Defines a traffic measurement entity for an Entity Framework ObjectContext model whose namespace
 * is Auto. It holds a Guid key, a timestamp, a device Guid, an integer period, speed, vehicle,
 * density and occupancy figures, an optional lane Guid and a free-text vehicle-types string. Each
 * scalar property keeps its value in a private backing field. It wraps every write in
 * ReportPropertyChanging and ReportPropertyChanged so the EntityObject base can track edits and
 * raise notifications. The ZoneLane and Device relationships have no fields of their own and read
 * and write through the RelationshipManager. CreateTrafficData builds an instance with every
 * non-nullable scalar set.
 */
using System;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace DRAREREX.Intellect.Analytics.Traffic
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="Auto", Name="TrafficData")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class TrafficData : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new TrafficData object.
        /// </summary>
        /// <param name="trafficDataID">Initial value of the TrafficDataID property.</param>
        /// <param name="dataTime">Initial value of the DataTime property.</param>
        /// <param name="deviceID">Initial value of the DeviceID property.</param>
        /// <param name="dataPeriod">Initial value of the DataPeriod property.</param>
        /// <param name="avSpeed">Initial value of the AvSpeed property.</param>
        /// <param name="vehicleQty">Initial value of the VehicleQty property.</param>
        /// <param name="dencity">Initial value of the Dencity property.</param>
        /// <param name="occupancy">Initial value of the Occupancy property.</param>
        public static TrafficData CreateTrafficData(global::System.Guid trafficDataID, global::System.DateTime dataTime, global::System.Guid deviceID, global::System.Int32 dataPeriod, global::System.Double avSpeed, global::System.Double vehicleQty, global::System.Double dencity, global::System.Double occupancy)
        {
            // The new object starts with every field at its default: Guid.Empty for the Guids,
            // DateTime.MinValue, zero for the numbers and null for LaneID and VehicleTypesData.
            TrafficData trafficData = new TrafficData();
            // Assigning through the properties rather than the fields runs each setter, so change
            // notifications fire here too. Passing Guid.Empty for the key matches the default
            // already held, so the guarded key setter skips both notifications and the field
            // simply stays empty.
            trafficData.TrafficDataID = trafficDataID;
            trafficData.DataTime = dataTime;
            trafficData.DeviceID = deviceID;
            trafficData.DataPeriod = dataPeriod;
            trafficData.AvSpeed = avSpeed;
            trafficData.VehicleQty = vehicleQty;
            trafficData.Dencity = dencity;
            // LaneID and VehicleTypesData are not parameters, so the returned object leaves both
            // null until a caller sets them.
            trafficData.Occupancy = occupancy;
            return trafficData;
        }
        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid TrafficDataID
        {
            get
            {
                return _TrafficDataID;
            }
            set
            {
                // Only the key setter compares before writing. Re-assigning the key it already
                // holds is a no-op, so it never reaches Entity Framework's refusal to change the
                // key of a tracked entity.
                if (_TrafficDataID != value)
                {
                    // The changing call runs while the field still holds the old value and the
                    // changed call after it holds the new one, so the tracker sees both states in
                    // order.
                    ReportPropertyChanging("TrafficDataID");
                    // For a non-nullable value type, SetValidValue returns the value unchanged.
                    _TrafficDataID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("TrafficDataID");
                }
            }
        }
        private global::System.Guid _TrafficDataID;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime DataTime
        {
            get
            {
                return _DataTime;
            }
            set
            {
                // Unlike the key setter, this one has no equality check, so assigning the same
                // timestamp again still raises both notifications.
                ReportPropertyChanging("DataTime");
                _DataTime = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("DataTime");
            }
        }
        private global::System.DateTime _DataTime;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid DeviceID
        {
            get
            {
                return _DeviceID;
            }
            set
            {
                // DeviceID is written as a plain scalar, and this setter does not touch the Device
                // navigation property declared further down.
                ReportPropertyChanging("DeviceID");
                _DeviceID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("DeviceID");
            }
        }
        private global::System.Guid _DeviceID;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Guid> LaneID
        {
            get
            {
                return _LaneID;
            }
            set
            {
                // LaneID is the only nullable Guid; null passes through SetValidValue and is
                // stored as no lane value.
                ReportPropertyChanging("LaneID");
                _LaneID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("LaneID");
            }
        }
        private Nullable<global::System.Guid> _LaneID;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 DataPeriod
        {
            get
            {
                return _DataPeriod;
            }
            set
            {
                ReportPropertyChanging("DataPeriod");
                // SetValidValue does no range check on an Int32, so zero or negative periods are
                // stored as given.
                _DataPeriod = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("DataPeriod");
            }
        }
        private global::System.Int32 _DataPeriod;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Double AvSpeed
        {
            get
            {
                return _AvSpeed;
            }
            set
            {
                ReportPropertyChanging("AvSpeed");
                // For a Double, SetValidValue performs no range check, so negative values, NaN or
                // infinity are stored as given.
                _AvSpeed = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("AvSpeed");
            }
        }
        private global::System.Double _AvSpeed;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Double VehicleQty
        {
            get
            {
                return _VehicleQty;
            }
            set
            {
                ReportPropertyChanging("VehicleQty");
                // VehicleQty is a Double rather than an integer, so a fractional value such as
                // 12.5 is kept exactly as passed.
                _VehicleQty = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("VehicleQty");
            }
        }
        private global::System.Double _VehicleQty;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Double Dencity
        {
            get
            {
                return _Dencity;
            }
            set
            {
                ReportPropertyChanging("Dencity");
                // Dencity follows the same unguarded pattern; its value is not derived from
                // VehicleQty or AvSpeed anywhere in this class.
                _Dencity = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Dencity");
            }
        }
        private global::System.Double _Dencity;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Double Occupancy
        {
            get
            {
                return _Occupancy;
            }
            set
            {
                ReportPropertyChanging("Occupancy");
                // Occupancy is likewise stored as given, with no clamp to any range.
                _Occupancy = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Occupancy");
            }
        }
        private global::System.Double _Occupancy;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String VehicleTypesData
        {
            get
            {
                return _VehicleTypesData;
            }
            set
            {
                ReportPropertyChanging("VehicleTypesData");
                // The true argument marks the string as nullable, so null is accepted; with false,
                // SetValidValue would throw a ConstraintException for null.
                _VehicleTypesData = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("VehicleTypesData");
            }
        }
        private global::System.String _VehicleTypesData;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("Auto", "FK_TrafficData_ZoneLane", "ZoneLane")]
        public ZoneLane ZoneLane
        {
            get
            {
                // The association name "Auto.FK_TrafficData_ZoneLane" and role "ZoneLane" must
                // match the attribute above and the model. Value is null when no related ZoneLane
                // is loaded or attached.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<ZoneLane>("Auto.FK_TrafficData_ZoneLane", "ZoneLane").Value;
            }
            // Assigning Value sets or replaces the related ZoneLane, and assigning null removes
            // the relationship.
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<ZoneLane>("Auto.FK_TrafficData_ZoneLane", "ZoneLane").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<ZoneLane> ZoneLaneReference
        {
            get
            {
                // Returns the EntityReference itself, so a caller can call Load, check IsLoaded or
                // read the EntityKey without going through Value.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<ZoneLane>("Auto.FK_TrafficData_ZoneLane", "ZoneLane");
            }
            set
            {
                // A null assignment is ignored, leaving the current reference in place. Only a
                // non-null reference is passed to InitializeRelatedReference, for example when the
                // data contract serializer rebuilds the object through this setter.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<ZoneLane>("Auto.FK_TrafficData_ZoneLane", "ZoneLane", value);
                }
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("Auto", "FK_TrafficData_Device", "Device")]
        public Device Device
        {
            get
            {
                // Uses the same lookup as ZoneLane with the association
                // "Auto.FK_TrafficData_Device" and role "Device"; it returns null when no Device
                // is related.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Device>("Auto.FK_TrafficData_Device", "Device").Value;
            }
            // Setting null here removes the Device relationship in the same way as the ZoneLane
            // setter.
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Device>("Auto.FK_TrafficData_Device", "Device").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Device> DeviceReference
        {
            get
            {
                // Exposes the underlying reference for explicit loading or key access, mirroring
                // ZoneLaneReference.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Device>("Auto.FK_TrafficData_Device", "Device");
            }
            set
            {
                // As with ZoneLaneReference, a null value leaves the existing Device reference
                // untouched.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Device>("Auto.FK_TrafficData_Device", "Device", value);
                }
            }
        }

        #endregion

    }
}
