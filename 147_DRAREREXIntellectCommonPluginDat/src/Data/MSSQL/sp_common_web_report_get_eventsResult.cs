/*
 * Maps rows of the sp_common_web_report_get_events procedure for LINQ to SQL, through the
 * ColumnAttribute on each property. It also implements IConvertibleToDataRow.
 * GetColumnsDescription names the nine columns and their .NET types, and GetData returns the
 * current values in the same order, so a consumer can build a table schema once and then add one
 * row per result. The mapping writes the private Storage fields directly, and the property setters
 * assign only when the value changes.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;

namespace DRAREREX.Intellect.CommonPluginDataSource.Data.MSSQL
{

    public class sp_common_web_report_get_eventsResult : DRAREREX.Intellect.CommonPluginDataSource.Contracts.IConvertibleToDataRow
    {
        /// <summary>
        /// Built by the first GetColumnsDescription call and then shared by every instance of this
        /// class. Static fields belong to their declaring class, so this is a separate dictionary
        /// from the ones in ObjectEvents and the other result classes.
        /// </summary>
        internal static Dictionary<string, Type> _columns;
        
        private string _source;
        
        private string _objtype;
        
        private string _event;
        
        private string _info;
        
        private string _param1;
        
        private System.Nullable<System.DateTime> _date;
        
        private string _computer;
        
        private string _sysobjtype;
        
        private string _objid;
        
        public Dictionary<string, Type> GetColumnsDescription()
        {
            // The null check builds the dictionary once. Every later call returns that same
            // instance, so a caller that modifies it changes it for all rows.
            if (_columns == null)
            {
                _columns = new Dictionary<string, Type>()
                {
                    { "source", typeof(string) },
                    { "objtype", typeof(string) },
                    { "event", typeof(string) },
                    { "info", typeof(string) },
                    { "param1", typeof(string) },
                    { "date", typeof(DateTime) },
                    { "computer", typeof(string) },
                    { "sysobjtype", typeof(string) },
                    { "objid", typeof(string) }
                };
            }
            return _columns;
        }

        public object[] GetData()
        {
            // The values follow the key order above: source, objtype, event, info, param1, date,
            // computer, sysobjtype, objid. A date with no value boxes to a null reference in the
            // array, although the description reports the column as DateTime.
            return new object[] { source, objtype, @event, info, param1, date, computer, sysobjtype, objid };
        }

        /// <summary>
        /// LINQ to SQL uses this parameterless constructor when it materialises each result row.
        /// </summary>
        public sp_common_web_report_get_eventsResult()
        {
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_source", DbType="NVarChar(60)")]
        public string source
        {
            get
            {
                return this._source;
            }
            set
            {
                // Each setter here compares before assigning, so setting an equal value is a
                // no-op.
                if ((this._source != value))
                {
                    this._source = value;
                }
            }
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
                if ((this._objtype != value))
                {
                    this._objtype = value;
                }
            }
        }
        
        /// <summary>
        /// The @ escapes the C# keyword event, and the Name argument keeps the column name as
        /// event.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="event", Storage="_event", DbType="NVarChar(50)")]
        public string @event
        {
            get
            {
                return this._event;
            }
            set
            {
                if ((this._event != value))
                {
                    this._event = value;
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_info", DbType="NVarChar(255)")]
        public string info
        {
            get
            {
                return this._info;
            }
            set
            {
                if ((this._info != value))
                {
                    this._info = value;
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_param1", DbType="NVarChar(255)")]
        public string param1
        {
            get
            {
                return this._param1;
            }
            set
            {
                if ((this._param1 != value))
                {
                    this._param1 = value;
                }
            }
        }
        
        /// <summary>
        /// Nullable, so a database null in date maps to no value rather than failing.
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
                // For a Nullable, != counts two nulls as equal and a null against a value as
                // different, so only a real change is stored.
                if ((this._date != value))
                {
                    this._date = value;
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_computer", DbType="NVarChar(50)")]
        public string computer
        {
            get
            {
                return this._computer;
            }
            set
            {
                if ((this._computer != value))
                {
                    this._computer = value;
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_sysobjtype", DbType="NVarChar(255)")]
        public string sysobjtype
        {
            get
            {
                return this._sysobjtype;
            }
            set
            {
                if ((this._sysobjtype != value))
                {
                    this._sysobjtype = value;
                }
            }
        }
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_objid", DbType="NVarChar(255)")]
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
    }
}
