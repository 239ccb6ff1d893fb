/*
 * Holds one row returned by the three object-type procedures on the data context: a non-null
 * objtype and name. It adapts those two columns to IIntellectObjectType through Type and Name,
 * which read the mapped properties.
 */
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace DRAREREX.Intellect.CommonPluginDataSource.Data.MSSQL
{
    public class sp_common_web_report_get_objtypesResult : IIntellectObjectType
    {
        private string _objtype;

        private string _name;


        public sp_common_web_report_get_objtypesResult()
        {
        }

        /// <summary>
        /// CanBeNull = false marks the column non-nullable in the mapping, which matches NOT NULL
        /// in its DbType.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_objtype", DbType = "NVarChar(32) NOT NULL", CanBeNull = false)]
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_name", DbType = "NVarChar(60) NOT NULL", CanBeNull = false)]
        public string name
        {
            get
            {
                return this._name;
            }
            set
            {
                if ((this._name != value))
                {
                    this._name = value;
                }
            }
        }

        /// <summary>
        /// Тип объекта
        /// </summary>
        public string Type
        {
            get { return objtype; }
            // The setter is empty, so writes through Type are dropped; to change the value, assign
            // objtype.
            set { }
        }

        /// <summary>
        /// Имя объекта
        /// </summary>
        public string Name
        {
            get { return name; }
            // The same applies here: Name mirrors name, and setting it has no effect.
            set { }

        }

    }
}
