/*
 * V_PROTOCOL_CAM_PERSON_NOT_FOUND is an Entity Framework entity type in the EFOccupancy model that
 * implements IProtocol with the same set of columns as PROTOCOL, and the same members as
 * V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND. pk is the only required member; every other member,
 * objid included, accepts null. Each setter reports the change as starting, stores the value
 * through StructuralObject.SetValidValue, and then reports it as done, so that the object context
 * can track edits. DataContract with IsReference=true keeps shared instances as single objects
 * when WCF serializes them.
 */
namespace DRAREREX.Intellect.Analytics.DataSource
{
    using System;
    using System.Runtime.Serialization;
    using System.Data.Objects.DataClasses;
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="EFOccupancy", Name="V_PROTOCOL_CAM_PERSON_NOT_FOUND")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class V_PROTOCOL_CAM_PERSON_NOT_FOUND : EntityObject, IProtocol
    {
        /// <summary>
        /// Создать новый объект "V_PROTOCOL_CAM_PERSON_NOT_FOUND".
        /// </summary>
        /// <param name="pk">Исходное значение свойства "pk".</param>
        public static V_PROTOCOL_CAM_PERSON_NOT_FOUND CreateV_PROTOCOL_CAM_PERSON_NOT_FOUND(global::System.Guid pk)
        {
            // Only pk is set. All other members stay null until they are assigned, and none of
            // them is needed for the object to be constructed.
            return new V_PROTOCOL_CAM_PERSON_NOT_FOUND()
            {
                pk = pk,
            };
        }
    
        #region Простые свойства
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string objtype
        {
            get
            {
                return _objtype;
            }
            // objtype is a nullable string, so any value, including null, is stored as given.
            set
            {
                // Raising the changing notice first lets the tracker record the old value. The
                // changed notice after the store then marks the property as modified.
                this.ReportPropertyChanging("objtype");
                _objtype = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("objtype");
            }
        }
        /// <summary>
        /// This is the backing field for the getter. Assigning it directly would bypass both
        /// notices.
        /// </summary>
        private string _objtype;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string objid
        {
            get
            {
                return _objid;
            }
            // objid is nullable on this type, unlike on PROTOCOL.
            set
            {
                this.ReportPropertyChanging("objid");
                // Passing true accepts null, so a row with no object id loads and saves without
                // throwing.
                _objid = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("objid");
            }
        }
        private string _objid;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string action
        {
            get
            {
                return _action;
            }
            // action is a nullable string and is not checked against any set of allowed values.
            set
            {
                this.ReportPropertyChanging("action");
                _action = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("action");
            }
        }
        private string _action;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string region_id
        {
            get
            {
                return _region_id;
            }
            // region_id is kept as text, with no parsing or range check.
            set
            {
                this.ReportPropertyChanging("region_id");
                _region_id = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("region_id");
            }
        }
        private string _region_id;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string param0
        {
            get
            {
                return _param0;
            }
            // param0 through param3 follow one rule: each is a nullable string stored without any
            // check on length or content.
            set
            {
                this.ReportPropertyChanging("param0");
                _param0 = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("param0");
            }
        }
        private string _param0;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string param1
        {
            get
            {
                return _param1;
            }
            set
            {
                // Each notice carries the property's own name, which must match the EDM property
                // name for tracking to find it.
                this.ReportPropertyChanging("param1");
                _param1 = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("param1");
            }
        }
        private string _param1;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string param2
        {
            get
            {
                return _param2;
            }
            // param2 follows the same nullable pattern; assigning null clears it.
            set
            {
                this.ReportPropertyChanging("param2");
                _param2 = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("param2");
            }
        }
        private string _param2;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string param3
        {
            get
            {
                return _param3;
            }
            // param3 is the last of the four free-form string parameters.
            set
            {
                this.ReportPropertyChanging("param3");
                _param3 = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("param3");
            }
        }
        private string _param3;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<double> user_param_double
        {
            get
            {
                return _user_param_double;
            }
            // user_param_double is a nullable double.
            set
            {
                this.ReportPropertyChanging("user_param_double");
                // The Nullable<double> overload passes the value through, so null, NaN and
                // infinities are all stored as given.
                _user_param_double = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("user_param_double");
            }
        }
        private Nullable<double> _user_param_double;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> date
        {
            get
            {
                return _date;
            }
            // date is a nullable DateTime.
            set
            {
                this.ReportPropertyChanging("date");
                // This SetValidValue overload takes no nullability flag, so null clears the date
                // and no range check is made.
                _date = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("date");
            }
        }
        private Nullable<global::System.DateTime> _date;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> time
        {
            get
            {
                return _time;
            }
            // time is stored apart from date. Nothing here merges the two values or checks that
            // they agree.
            set
            {
                this.ReportPropertyChanging("time");
                _time = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("time");
            }
        }
        private Nullable<global::System.DateTime> _time;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> time2
        {
            get
            {
                return _time2;
            }
            // time2 has no rule linking it to time, so it may be earlier, later or null.
            set
            {
                this.ReportPropertyChanging("time2");
                _time2 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("time2");
            }
        }
        private Nullable<global::System.DateTime> _time2;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string owner
        {
            get
            {
                return _owner;
            }
            // owner is a nullable string with no validation beyond the nullability flag.
            set
            {
                this.ReportPropertyChanging("owner");
                _owner = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("owner");
            }
        }
        private string _owner;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid pk
        {
            get
            {
                return _pk;
            }
            // pk is the entity key (EntityKeyProperty=true), and Entity Framework does not allow
            // the key of a tracked entity to be changed.
            set
            {
                // Assigning the Guid that pk already holds skips both notices. Only a different
                // Guid goes through the changing, store and changed steps.
                if (_pk != value)
                {
                    this.ReportPropertyChanging("pk");
                    // The Guid overload returns its argument unchanged; it is called here only to
                    // keep every setter in the same form.
                    _pk = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("pk");
                }
            }
        }
        private global::System.Guid _pk;

        #endregion

    }
}
