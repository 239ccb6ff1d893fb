/*
 * Declares LINQ to SQL mapping classes that turn result rows into objects behind the plugin's
 * contracts. The first class holds an object type, id and name read from nvarchar columns, and its
 * IIntellectObject members just pass those values through. Person maps one row per person by
 * explicit column names and composes a display name from three of its text columns. All interface
 * properties that have no column of their own ignore any value assigned to them.
 */
namespace DRAREREX.Intellect.CommonPluginDataSource.Data.MSSQL
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
    using DRAREREX.Intellect.CommonPluginDataSource.Contracts;
	using System;

    /// <summary>
    /// Each row carries three nvarchar columns whose lengths are 32, 40 and 60; the interface
    /// members at the end of the class are read-only views over them.
    /// </summary>
    public class sp_common_web_report_get_objnamesResult : IIntellectObject
    {
		
		private string _objtype;
		
		private string _objid;
		
		private string _name;
		
		public sp_common_web_report_get_objnamesResult()
		{
		}

        /// <summary>
        /// Storage names the backing field, so LINQ to SQL puts the column value straight into
        /// _objtype when it reads a row, without going through the setter below.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_objtype", DbType = "NVarChar(32)")]
        public string objtype
        {
            get
            {
                return this._objtype;
            }
            set
            {
                // The inequality check only skips assigning an equal value; nothing else happens
                // on change, since no notification is raised.
                if ((this._objtype != value))
                {
                    this._objtype = value;
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_objid", DbType = "NVarChar(40)")]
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
        
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_name", DbType = "NVarChar(60)")]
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

        #region IIntellectObject implementation
        /// <summary>
        /// Id reads objid, and the empty setter discards any value, so assigning Id leaves objid
        /// unchanged.
        /// </summary>
        public string Id
        {
            get
            {                
                return this.objid;
            }
            set
            {
                
            }
        }

        /// <summary>
        /// ObjectType mirrors objtype the same way; writes are dropped.
        /// </summary>
        public string ObjectType
        {
            get
            {                
                return this.objtype;
            }
            set
            {
                
            }
        }

        /// <summary>
        /// Name mirrors the lowercase name column; writes are dropped.
        /// </summary>
        public string Name
        {
            get
            {                
                return this.name;
            }
            set
            {
                
            }
        }
        #endregion
    }

    /// <summary>
    /// Column names in the attributes differ from the property names where needed, for example
    /// ParentId reads the parent_id column.
    /// </summary>
    public class Person : IPerson
    {
        private string _id;
        [Column(Name = "id", Storage = "_id", DbType = "nvarchar(max)")]
        public string Id
        {
            get
            {
                return this._id;
            }
            set
            {
                if (this._id != value)
                {
                    this._id = value;
                }
            }
        }

        private string _Name;
        [Column(Name = "name", Storage = "_Name", DbType = "nvarchar(max)")]
        public string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                if (this._Name != value)
                {
                    this._Name = value;
                }
            }
        }

        /// <summary>
        /// Guid is a value type, so an unset or unmapped row leaves it at Guid.Empty rather than
        /// null.
        /// </summary>
        private Guid _Guid;
        [Column(Name = "guid", Storage = "_Guid", DbType = "uniqueidentifier")]
        public Guid Guid
        {
            get
            {
                return this._Guid;
            }
            set
            {
                if (this._Guid != value)
                {
                    this._Guid = value;
                }
            }
        }

        private string _parentId;
        [Column(Name = "parent_id", Storage = "_parentId", DbType = "nvarchar(max)")]
        public string ParentId
        {
            get
            {
                return this._parentId;
            }
            set
            {
                if (this._parentId != value)
                {
                    this._parentId = value;
                }
            }
        }

        private string _patronymic;
        [Column(Name = "patronymic", Storage = "_patronymic", DbType = "nvarchar(max)")]
        public string Patronymic
        {
            get
            {
                return this._patronymic;
            }
            set
            {
                if (this._patronymic != value)
                {
                    this._patronymic = value;
                }
            }
        }

        private string _surname;
        [Column(Name = "surname", Storage = "_surname", DbType = "nvarchar(max)")]
        public string Surname
        {
            get
            {
                return this._surname;
            }
            set
            {
                if (this._surname != value)
                {
                    this._surname = value;
                }
            }
        }
        /// <summary>
        /// Tabnum is kept as text like the other identifiers here, with no parsing or length limit
        /// on the C# side.
        /// </summary>
        private string _tabnum;
        [Column(Name = "tabnum", Storage = "_tabnum", DbType = "nvarchar(max)")]
        public string Tabnum
        {
            get
            {
                return this._tabnum;
            }
            set
            {
                if (this._tabnum != value)
                {
                    this._tabnum = value;
                }
            }
        }

        /// <summary>
        /// FullName is computed on every read and is not a mapped column.
        /// </summary>
        public string FullName
        {
            get
            {                 
                // A null Name yields an empty builder, so the result then starts with whatever
                // surname or patronymic follows.
                System.Text.StringBuilder buff = new System.Text.StringBuilder(this.Name);
                // Each present part is wrapped in spaces on both sides: Name "A", Surname "B",
                // Patronymic "C" gives "A B  C ", with two spaces between B and C and one at the
                // end.
                if(!string.IsNullOrEmpty(this.Surname))
                    buff.AppendFormat(" {0} ", this.Surname);
                // Empty or null parts are skipped entirely, so Name "A" with no surname and
                // patronymic "C" gives "A C ".
                if(!string.IsNullOrEmpty(this.Patronymic))
                    buff.AppendFormat(" {0} ", this.Patronymic);

                return buff.ToString();
            }
            // Assigned values are discarded; the getter always rebuilds the string from the three
            // source properties.
            set
            {
                
            }
        }
    }
}
