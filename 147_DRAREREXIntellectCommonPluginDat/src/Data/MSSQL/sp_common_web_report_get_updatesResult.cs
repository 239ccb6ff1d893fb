/*
 * Maps rows of the updates procedure. LINQ to SQL fills nine attributed columns through their
 * Storage fields, and a tenth member, chanage, is plain state. As an IConvertibleToDataRow it
 * lists ten columns and their types in GetColumnsDescription and returns ten values in the same
 * order from GetData. That way date and chanage reach the output alongside the mapped text
 * columns.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;

namespace DRAREREX.Intellect.CommonPluginDataSource.Data.MSSQL
{

    public class sp_common_web_report_get_updatesResult : DRAREREX.Intellect.CommonPluginDataSource.Contracts.IConvertibleToDataRow
    {
        /// <summary>
        /// A per-class static column map, created by the first GetColumnsDescription call and
        /// reused by every instance after that.
        /// </summary>
        internal static Dictionary<string, Type> _columns;
        
        private string _objtype;
        
        private string _objid;
        
        private string _objname;
        
        private System.Nullable<System.DateTime> _date;
        
        private string _action;
        
        private string _userid;
        
        private string _owner;
        
        private string _new_param;
        
        private string _old_param;
        private string _chanage;


        public Dictionary<string, Type> GetColumnsDescription()
        {
            if (_columns == null)
            {
                // Ten keys: date is typed DateTime and the rest are strings. The last key,
                // chanage, names the member that has no column mapping.
                _columns = new Dictionary<string, Type>()
                {
                    { "objtype", typeof(string) },
                    { "objid", typeof(string) },
                    { "objname", typeof(string) },
                    { "date", typeof(DateTime) },
                    { "action", typeof(string) },
                    { "userid", typeof(string) },
                    { "owner", typeof(string) },
                    { "new_param", typeof(string) },
                    { "old_param", typeof(string) },
                    {"chanage", typeof(string)}
                };
            }
            return _columns;
        }

        public object[] GetData()
        {
            // The order matches the keys: objtype, objid, objname, date, action, userid, owner,
            // new_param, old_param, chanage. A date with no value boxes to null.
            return new object[] { objtype, objid, objname, date, action, userid, owner, new_param, old_param, chanage };
        }

        public sp_common_web_report_get_updatesResult()
        {
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_objtype", DbType="NVarChar(60)")]
        public string objtype
        {
            get
            {
                return this._objtype;
            }
            set
            {
                // Each setter in this class stores the value only when it differs from the current
                // one.
                if ((this._objtype != value))
                {
                    this._objtype = value;
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_objid", DbType="NVarChar(60)")]
        public string objid
        {
            get
            {
                return this._objid;
            }
            set
            {
                if ((this._objid != value))
                {
                    this._objid = value;
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_objname", DbType="NVarChar(max)")]
        public string objname
        {
            get
            {
                return this._objname;
            }
            set
            {
                if ((this._objname != value))
                {
                    this._objname = value;
                }
            }
        }
        
        /// <summary>
        /// Nullable, so a database null in date becomes no value; GetColumnsDescription still
        /// reports DateTime.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_date", DbType="DateTime")]
        public System.Nullable<System.DateTime> date
        {
            get
            {
                return this._date;
            }
            set
            {
                if ((this._date != value))
                {
                    this._date = value;
                }
            }
        }
        
        /// <summary>
        /// action is declared NVarChar(1), a single character, and is kept as a string rather than
        /// a char.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_action", DbType="NVarChar(1)")]
        public string action
        {
            get
            {
                return this._action;
            }
            set
            {
                if ((this._action != value))
                {
                    this._action = value;
                }
            }
        }
        
        /// <summary>
        /// userid is declared NVarChar(40), narrower than the 60 used for objtype, objid and owner.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_userid", DbType="NVarChar(40)")]
        public string userid
        {
            get
            {
                return this._userid;
            }
            set
            {
                if ((this._userid != value))
                {
                    this._userid = value;
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_owner", DbType="NVarChar(60)")]
        public string owner
        {
            get
            {
                return this._owner;
            }
            set
            {
                if ((this._owner != value))
                {
                    this._owner = value;
                }
            }
        }
        
        /// <summary>
        /// new_param and old_param map ntext columns and arrive as whole strings with no declared
        /// length.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_new_param", DbType="ntext")]
        public string new_param
        {
            get
            {
                return this._new_param;
            }
            set
            {
                if ((this._new_param != value))
                {
                    this._new_param = value;
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_old_param", DbType="ntext")]
        public string old_param
        {
            get
            {
                return this._old_param;
            }
            set
            {
                if ((this._old_param != value))
                {
                    this._old_param = value;
                }
            }
        }

        /// <summary>
        /// Unlike the other members, chanage carries no ColumnAttribute, so the attribute mapping
        /// never fills it from the procedure's rows. It stays null until other code assigns it, and
        /// GetData passes it on as the tenth value.
        /// </summary>
        public string chanage
        {
            get
            {
                return this._chanage;
            }
            set
            {
                if ((this._chanage != value))
                {
                    this._chanage = value;
                }
            }
        }
    }
}
