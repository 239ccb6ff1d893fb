/*
 * PROTOCOL is an Entity Framework entity type in the EFOccupancy model that holds one row behind
 * the IProtocol contract. The row has an object type and id, an action, a region id, four string
 * parameters, separate date, time and time2 values, an owner, a double parameter and the Guid key
 * pk. Every setter does the same three steps in order: it reports the change as starting, stores
 * the value through StructuralObject.SetValidValue, and then reports the change as done, which
 * lets the object context track edits. Only objid and pk are declared non-nullable; every other
 * member accepts null. DataContract with IsReference=true makes WCF serialization keep a shared
 * instance as one object.
 */
namespace DRAREREX.Intellect.Analytics.DataSource
{
    using System;
    using System.Runtime.Serialization;
    using System.Data.Objects.DataClasses;
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="EFOccupancy", Name="PROTOCOL")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class PROTOCOL : EntityObject, IProtocol
    {
        /// <summary>
        /// Создать новый объект "PROTOCOL".
        /// </summary>
        /// <param name="objid">Исходное значение свойства "objid".</param>
        /// <param name="pk">Исходное значение свойства "pk".</param>
        public static PROTOCOL CreatePROTOCOL(string objid, global::System.Guid pk)
        {
            // The factory sets only the two non-nullable members. A null objid throws here, and
            // every optional member starts as null.
            return new PROTOCOL()
            {
                objid = objid,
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
            // objtype is nullable, so any string, including null or empty, is stored exactly as
            // given.
            set
            {
                // The changing notice is raised before the store so the change tracker can record
                // the old value first. The changed notice after the store then marks the member as
                // modified.
                this.ReportPropertyChanging("objtype");
                _objtype = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("objtype");
            }
        }
        /// <summary>
        /// This is the backing field for the getter. Writing it directly would skip both notices,
        /// so updates need to go through the property.
        /// </summary>
        private string _objtype;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string objid
        {
            get
            {
                return _objid;
            }
            // objid is the only string member of PROTOCOL declared IsNullable=false.
            set
            {
                this.ReportPropertyChanging("objid");
                // Passing false makes SetValidValue throw a ConstraintException on null. The
                // changing notice has already been raised at that point, but _objid keeps its
                // previous value.
                _objid = StructuralObject.SetValidValue(value, false);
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
            // action is nullable. Both null and empty strings are stored unchanged, and the value
            // is not checked against any set of allowed actions.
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
            // region_id is stored as text, so no numeric parsing or range check happens here.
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
            // param0 through param3 all follow the same rule: each is a nullable string stored as
            // given, with no check on length or content.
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
                // Each parameter reports under its own name. The string passed to the notices must
                // match the EDM property name, or tracking cannot link the change to the property.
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
            // param3 is the last of the four free-form string parameters and follows the same
            // nullable rule.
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
        public Nullable<global::System.DateTime> date
        {
            get
            {
                return _date;
            }
            // date is a nullable DateTime; assigning null clears it.
            set
            {
                this.ReportPropertyChanging("date");
                // The Nullable<DateTime> overload of SetValidValue takes no nullability flag and
                // returns the value as passed, so neither the date nor the time part is checked or
                // adjusted.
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
            // time is kept separately from date. Nothing here combines the two values or checks
            // that they agree.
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
            // time2 is independent of time, and no rule links the two, so time2 may be earlier
            // than time, later than it, or null.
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
                // Assigning the Guid that pk already holds returns without raising any notice.
                // Only a different Guid goes through the changing, store and changed steps.
                if (_pk != value)
                {
                    this.ReportPropertyChanging("pk");
                    // The Guid overload of SetValidValue returns the value unchanged; it is called
                    // here only to keep every setter in the same form.
                    _pk = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("pk");
                }
            }
        }
        private global::System.Guid _pk;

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
                // The Nullable<double> overload passes the value straight through, so null, NaN
                // and infinities are all stored as given.
                _user_param_double = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("user_param_double");
            }
        }
        private Nullable<double> _user_param_double;

        #endregion

    }
}
