/*
 * An Entity Framework entity for one lane of a road zone, mapped to the "Auto" model, that
 * implements ISourceDescriptor. Scalar setters report each change to the object context before and
 * after writing the backing field. The RoadZone parent and the TrafficData children are read and
 * written through the entity's RelationshipManager instead of through fields. The descriptor
 * members Id, Name and Path are derived from the key, the name fields and the loaded parent zone.
 */
namespace DRAREREX.Intellect.Analytics.Traffic
{
    #region Сущности

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmEntityType(NamespaceName="Auto", Name="ZoneLane")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    public class ZoneLane : global::System.Data.Objects.DataClasses.EntityObject, global::DRAREREX.Intellect.Analytics.Contract.ISourceDescriptor
    {
        #region Фабричный метод
        /// <summary>
        /// Создание нового объекта "ZoneLane".
        /// </summary>
        public static ZoneLane CreateZoneLane(global::System.Guid zoneLaneID, global::System.Guid roadZoneID, global::System.String intellectLaneID, global::System.String name)
        {
            // Assigns through the property setters rather than the fields, so each assignment runs
            // change reporting and validation. A null intellectLaneID or name is rejected here by
            // SetValidValue.
            return new ZoneLane() { ZoneLaneID= zoneLaneID, RoadZoneID= roadZoneID, IntellectLaneID=intellectLaneID, Name=name };
        }
        #endregion
        #region Простые свойства
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid ZoneLaneID
        {
            get
            {
                return this._ZoneLaneID;
            }
            set
            {
                // Assigning the key value it already holds is a no-op and raises no change
                // notifications. Only a different value goes on to be reported.
                if (this._ZoneLaneID != value)
                {
                    // Changing must be reported before the field is written and Changed after it.
                    // This lets the state manager capture the original value and then mark the
                    // property modified.
                    this.ReportPropertyChanging("ZoneLaneID");
                    this._ZoneLaneID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("ZoneLaneID");
                }
            }
        }
        private global::System.Guid _ZoneLaneID;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid RoadZoneID
        {
            get
            {
                return this._RoadZoneID;
            }
            set
            {
                // Unlike the key, this setter has no equality check. Assigning the current value
                // still reports a change.
                this.ReportPropertyChanging("RoadZoneID");
                this._RoadZoneID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("RoadZoneID");
            }
        }
        private global::System.Guid _RoadZoneID;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String IntellectLaneID
        {
            get
            {
                return this._IntellectLaneID;
            }
            set
            {
                this.ReportPropertyChanging("IntellectLaneID");
                // The false argument marks the value as non-nullable, so assigning null throws
                // instead of storing it.
                this._IntellectLaneID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("IntellectLaneID");
            }
        }
        private global::System.String _IntellectLaneID;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                this.ReportPropertyChanging("Name");
                // Same non-null rule as IntellectLaneID. An empty string passes this check, and
                // the descriptor's Name fallback relies on that case.
                this._Name = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Name");
            }
        }
        private global::System.String _Name;

        #endregion
        #region Навигационные свойства
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("Auto", "FK_ZoneLane_RoadZone", "RoadZone")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::DRAREREX.Intellect.Analytics.Traffic.RoadZone RoadZone
        {
            get
            {
                // Returns the Value of the FK_ZoneLane_RoadZone reference, which is null when no
                // related RoadZone is loaded or attached.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::DRAREREX.Intellect.Analytics.Traffic.RoadZone>("Auto.FK_ZoneLane_RoadZone", "RoadZone").Value;
            }
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::DRAREREX.Intellect.Analytics.Traffic.RoadZone>("Auto.FK_ZoneLane_RoadZone", "RoadZone").Value = value;
            }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityReference<global::DRAREREX.Intellect.Analytics.Traffic.RoadZone> RoadZoneReference
        {
            get
            {
                // Exposes the reference object itself, so callers can check IsLoaded or call Load
                // before reading RoadZone.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::DRAREREX.Intellect.Analytics.Traffic.RoadZone>("Auto.FK_ZoneLane_RoadZone", "RoadZone");
            }
            set
            {
                // A null assignment is silently ignored, which leaves the existing reference in
                // place. A non-null one is handed to InitializeRelatedReference.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<global::DRAREREX.Intellect.Analytics.Traffic.RoadZone>("Auto.FK_ZoneLane_RoadZone", "RoadZone", value);
                }
            }
        }
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("Auto", "FK_TrafficData_ZoneLane", "TrafficData")]
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityCollection<global::DRAREREX.Intellect.Analytics.Traffic.TrafficData> TrafficData
        {
            get
            {
                // The RelationshipManager owns the collection, so adding or removing TrafficData
                // items changes the FK_TrafficData_ZoneLane relationship.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<global::DRAREREX.Intellect.Analytics.Traffic.TrafficData>("Auto.FK_TrafficData_ZoneLane", "TrafficData");
            }
            set
            {
                // As with RoadZoneReference, null is ignored. Only a non-null collection is passed
                // to InitializeRelatedCollection.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<global::DRAREREX.Intellect.Analytics.Traffic.TrafficData>("Auto.FK_TrafficData_ZoneLane", "TrafficData", value);
                }
            }
        }

        #endregion

        /// <summary>
        /// Uses Guid.ToString() in its default format: 32 hex digits grouped by four hyphens.
        /// </summary>
        public string Id
        { get { return ZoneLaneID.ToString(); } }

        /// <summary>
        /// Explicit interface implementation, so the fallback applies only when the entity is used
        /// through ISourceDescriptor. The public Name property still returns the stored value. For
        /// example, with _Name "" and IntellectLaneID "L3", this returns "L3". With _Name "North",
        /// it returns "North".
        /// </summary>
        string global::DRAREREX.Intellect.Analytics.Contract.ISourceDescriptor.Name
        { get { return string.IsNullOrEmpty(_Name) ? IntellectLaneID : _Name; } }

        /// <summary>
        /// Reads the RoadZone navigation property rather than the RoadZoneID scalar, so the parent
        /// must be loaded first. A null RoadZone makes this getter throw. The result has the form
        /// "zone-guid/lane-guid".
        /// </summary>
        public string Path
        { get { return string.Format("{0}/{1}", RoadZone.RoadZoneID, ZoneLaneID); } }
    }

    #endregion

}
