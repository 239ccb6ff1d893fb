/*
 * Maps rows of the states procedure, holding five string columns that LINQ to SQL fills through
 * their Storage fields. As an IConvertibleToDataRow it reports every column as a string in
 * GetColumnsDescription and returns the values in matching order from GetData. These are the same
 * five names that ObjStateData carries.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;

namespace DRAREREX.Intellect.CommonPluginDataSource.Data.MSSQL
{

    public class sp_common_web_report_get_statesResult : DRAREREX.Intellect.CommonPluginDataSource.Contracts.IConvertibleToDataRow
    {
        /// <summary>
        /// A column map built lazily and per class. It is shared by all instances once the first
        /// GetColumnsDescription call creates it.
        /// </summary>
        internal static Dictionary<string, Type> _columns;

        private string _objid;
        private string _objtype;
        private string _objname;
        private string _state;
        private string _stateDiscript;

        public Dictionary<string, Type> GetColumnsDescription()
        {
            if (_columns == null)
            {
                // The keys are written in the same order as the values in GetData. A new column
                // must be added to both at the same position.
                _columns = new Dictionary<string, Type>()
                {
                    { "objid", typeof(string) },
                    { "objtype", typeof(string) },
                    { "objname", typeof(string) },
                    { "state", typeof(string) },
                    { "stateDiscript", typeof(string) }
                };
            }
            return _columns;
        }

        public object[] GetData()
        {
            // For example, a row gives a five-item array in the order objid, objtype, objname,
            // state, stateDiscript; null columns stay null references.
            return new object[] { objid, objtype, objname, state, stateDiscript };
        }

        /// <summary>
        /// Every column here is NVarChar(max), so the mapping implies no length limit.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_objid", DbType = "NVarChar(max)")]
        public string objid
        {
            get
            {
                return this._objid;
            }
            set
            {
                // Like the other setters, it assigns only when the value differs from the stored
                // one.
                if ((this._objid != value))
                {
                    this._objid = value;

                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_objtype", DbType = "NVarChar(max)")]
        public string objtype
        {
            get
            {
                return this._objtype;
            }
            set
            {
                if ((this._objtype != value))
                {
                    this._objtype = value;
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_objname", DbType = "NVarChar(max)")]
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_state", DbType = "NVarChar(max)")]
        public string state
        {
            get
            {
                return this._state;
            }
            set
            {
                if ((this._state != value))
                {
                    this._state = value;
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_stateDiscript", DbType = "NVarChar(max)")]
        public string stateDiscript
        {
            get
            {
                return this._stateDiscript;
            }
            set
            {
                if ((this._stateDiscript != value))
                {
                    this._stateDiscript = value;
                }
            }
        }

        /// <summary>
        /// LINQ to SQL uses this parameterless constructor when it materialises each row.
        /// </summary>
        public sp_common_web_report_get_statesResult()
        {
        }
    }
}
