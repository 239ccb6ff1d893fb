/*
 * Maps one row of a store-list procedure onto two required strings, the store identifier and the
 * store name, through LINQ to SQL column attributes, and implements no contract interface.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Linq.Expressions;

namespace DRAREREX.Intellect.Pos.Data.MsSql
{
    public class sp_GetStoreListResult
    {

        private string _StoreGUID;

        private string _StoreName;

        public sp_GetStoreListResult()
        {
        }

        /// <summary>
        /// The identifier is held as NVarChar(50) text rather than a Guid, so any comparison
        /// against it is a string comparison.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StoreGUID", DbType="NVarChar(50) NOT NULL", CanBeNull=false)]
        public string StoreGUID
        {
            get
            {
                return this._StoreGUID;
            }
            set
            {
                if ((this._StoreGUID != value))
                {
                    this._StoreGUID = value;
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StoreName", DbType="NVarChar(1024) NOT NULL", CanBeNull=false)]
        public string StoreName
        {
            get
            {
                return this._StoreName;
            }
            set
            {
                if ((this._StoreName != value))
                {
                    this._StoreName = value;
                }
            }
        }
    }
}
