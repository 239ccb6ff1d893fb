/*
 * Holds one row pairing a terminal with its store: terminal identifier and name plus store
 * identifier and name, all required strings. LINQ to SQL sets the private fields through the
 * Storage names, and the class adds no behavior beyond the guarded setters.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Linq.Expressions;

namespace DRAREREX.Intellect.Pos.Data.MsSql
{
	public class sp_getPosListResult
	{
		
		private string _PosGUID;
		
		private string _PosName;
		
		private string _StoreGUID;
		
		private string _StoreName;
		
		public sp_getPosListResult()
		{
		}
		
		/// <summary>
		/// Identifiers arrive as NVarChar(50) strings, not Guids, the same form as StoreGUID in the
		/// store-list result.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PosGUID", DbType="NVarChar(50) NOT NULL", CanBeNull=false)]
		public string PosGUID
		{
			get
			{
				return this._PosGUID;
			}
			set
			{
				if ((this._PosGUID != value))
				{
					this._PosGUID = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PosName", DbType="NVarChar(1024) NOT NULL", CanBeNull=false)]
		public string PosName
		{
			get
			{
				return this._PosName;
			}
			set
			{
				if ((this._PosName != value))
				{
					this._PosName = value;
				}
			}
		}
		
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
		
		/// <summary>
		/// The store name travels with each terminal row, so a caller can show it without a
		/// separate store lookup.
		/// </summary>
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
