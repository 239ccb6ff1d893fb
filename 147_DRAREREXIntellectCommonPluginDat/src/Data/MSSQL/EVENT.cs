/*
 * Maps rows of dbo.EVENT for LINQ to SQL and also implements IEvent. Each column has a lower-case
 * mapped property over a private backing field. The capitalised Action, Name and ObjectType
 * properties read those same values for interface callers. Rows come from the context's EVENTs
 * table: LINQ to SQL creates them with the parameterless constructor and writes the Storage fields
 * directly.
 */
using System.Data.Linq.Mapping;

using DRAREREX.Intellect.CommonPluginDataSource.Contracts;

namespace DRAREREX.Intellect.CommonPluginDataSource.Data.MSSQL
{
    [global::System.Data.Linq.Mapping.TableAttribute(Name = "dbo.EVENT")]
    public class EVENT : IEvent
    {
        private string _action;

        private string _description;

        private string _objtype;

        private string _params;

        private string _type;

        /// <summary>
        /// A read-only view for IEvent. Its ColumnAttribute names the same column and Storage field
        /// as action, so both members show one stored value.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "action", Storage = "_action", DbType = "NVarChar(16)")]
        public string Action
        {
            get
            {
                return this.action;
            }
        }

        /// <summary>
        /// Name reads the description column. This mapping declares NVarChar(50), while the
        /// description property declares NVarChar(70); both point at _description.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "description", Storage = "_description", DbType = "NVarChar(50)")]
        public string Name
        {
            get
            {
                return this.description;
            }
        }

        /// <summary>
        /// The IEvent view of objtype, mapped to the same _objtype field.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "objtype", Storage = "_objtype", DbType = "NVarChar(32)")]
        public string ObjectType
        {
            get
            {
                return this.objtype;
            }
        }


        /// <summary>
        /// LINQ to SQL needs a parameterless constructor to create a row before filling its fields.
        /// </summary>
        public EVENT()
        {
        }

        /// <summary>
        /// Like every setter in this class, it assigns only when the value differs. There is no
        /// change notification here, so the check only skips redundant writes.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_action", DbType = "NVarChar(16)")]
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_description", DbType = "NVarChar(70)")]
        public string description
        {
            get
            {
                return this._description;
            }
            set
            {
                if ((this._description != value))
                {
                    this._description = value;
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_objtype", DbType = "NVarChar(32)")]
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
        /// The @ prefix lets the C# keyword params serve as a member name. The Name argument keeps
        /// the column name as params.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "params", Storage = "_params", DbType = "NVarChar(30)")]
        public string @params
        {
            get
            {
                return this._params;
            }
            set
            {
                if ((this._params != value))
                {
                    this._params = value;
                }
            }
        }

        /// <summary>
        /// The five-character type column is exposed only through this lower-case property; none of
        /// the capitalised members read it.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_type", DbType = "NVarChar(5)")]
        public string type
        {
            get
            {
                return this._type;
            }
            set
            {
                if ((this._type != value))
                {
                    this._type = value;
                }
            }
        }
    }
}
