/*
 * Holds one row of a stored-procedure result as a plain typed object that LINQ to SQL fills
 * through attribute mapping. Each public property carries a ColumnAttribute whose Storage names
 * its private backing field, so materializing a row writes those fields directly, and the setters
 * run only when other code assigns the properties. Columns declared NOT NULL map to non-nullable
 * Guid or int. The others map to Nullable<T> or string. Compared with
 * sp_PosCashierTimeListDetailExResult, this row adds the N, Funct_id and FunctionNumber columns,
 * maps ElapsedSeconds as a real column, and declares Comment as NVarChar(max).
 */
using System;
using DRAREREX.Intellect.Pos.Contracts;
using System.Data.Linq.Mapping;

namespace DRAREREX.Intellect.Pos.Data.MsSql
{
	/// <summary>
	/// Deriving from PosEvent lets these rows be handled as that contract type. Because no property
	/// except _id gives an explicit Name, each property name is also the result column name that
	/// LINQ to SQL matches.
	/// </summary>
	public class sp_PosCashierTimeListDetailEx2Result : PosEvent
	{
		/// <summary>
		/// Each field is the Storage target named in its property's ColumnAttribute as a string, so
		/// renaming a field without updating that string breaks the mapping at run time rather than
		/// at compile time.
		/// </summary>
		private System.Nullable<long> _N;
		private System.Guid _EventID;
		private System.Guid _Funct_id;
		private System.Nullable<int> _FunctionNumber;
		private string _event_type;
		private string _StoreName;
		private string _StoreGUID;
		private string _PosName;
		private string _PosGUID;
		private string _Comment;
		private System.DateTime _TimeStamp;
		private int _Fraction;
		private string _CashierName;
		private string _CashierNumber;
		/// <summary>
		/// The double underscore is the usual underscore prefix placed in front of the column name
		/// _id.
		/// </summary>
		private System.Nullable<System.Guid> __id;
		private System.Nullable<int> _check_id;
		private string _check_number;
		private string _item_code;
		private string _item_name;
		private System.Nullable<double> _item_price;
		private System.Nullable<double> _item_count;
		private System.Nullable<double> _item_total;
		private System.Nullable<double> _total;
		private System.Nullable<double> _agree;
		private System.Nullable<double> _surrender;
		private string _card_number;
		private System.Nullable<System.Guid> _StatusID;
		private System.Nullable<System.Guid> _StatusIDOld;
		private System.Nullable<System.DateTime> _ChangeDateTime;
		private string _PosOperatorName;
		private System.Nullable<double> _ElapsedSeconds;
		
		/// <summary>
		/// LINQ to SQL needs a parameterless constructor so it can create the object before writing
		/// columns. Nothing is set here, so each field keeps its default (null, Guid.Empty, 0 or
		/// DateTime.MinValue) until it is mapped or assigned.
		/// </summary>
		public sp_PosCashierTimeListDetailEx2Result()
		{
		}
		
		/// <summary>
		/// BigInt maps to long. Without NOT NULL the field is nullable, so a NULL column leaves it
		/// null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_N", DbType="BigInt")]
		public System.Nullable<long> N
		{
			get
			{
				return this._N;
			}
			set
			{
				// The guard assigns only when the value differs. With lifted Nullable comparison,
				// null against null counts as equal and null against 7 as different. No
				// notification or flag is touched either way, so skipping the write changes
				// nothing observable.
				if ((this._N != value))
				{
					this._N = value;
				}
			}
		}
		
		/// <summary>
		/// UniqueIdentifier NOT NULL maps to a non-nullable Guid, so this value has no null state
		/// and reads Guid.Empty until a row supplies it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_EventID", DbType="UniqueIdentifier NOT NULL")]
		public System.Guid EventID
		{
			get
			{
				return this._EventID;
			}
			set
			{
				if ((this._EventID != value))
				{
					this._EventID = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Funct_id", DbType="UniqueIdentifier NOT NULL")]
		public System.Guid Funct_id
		{
			get
			{
				return this._Funct_id;
			}
			set
			{
				if ((this._Funct_id != value))
				{
					this._Funct_id = value;
				}
			}
		}
		
		/// <summary>
		/// A nullable Int column, so a missing number stays null instead of becoming 0.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FunctionNumber", DbType="Int")]
		public System.Nullable<int> FunctionNumber
		{
			get
			{
				return this._FunctionNumber;
			}
			set
			{
				if ((this._FunctionNumber != value))
				{
					this._FunctionNumber = value;
				}
			}
		}
		
		/// <summary>
		/// CanBeNull=false with NOT NULL tells LINQ to SQL the column never holds NULL. The setter
		/// itself still accepts null. String != compares by ordinal value, so assigning an equal
		/// string is skipped.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_event_type", DbType="NVarChar(1) NOT NULL", CanBeNull=false)]
		public string event_type
		{
			get
			{
				return this._event_type;
			}
			set
			{
				if ((this._event_type != value))
				{
					this._event_type = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StoreName", DbType="NVarChar(1024)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StoreGUID", DbType="NVarChar(50)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PosName", DbType="NVarChar(1024)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PosGUID", DbType="NVarChar(50)")]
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
		
		/// <summary>
		/// Declared NVarChar(max) here but NVarChar(50) in the Ex result row. The DbType text does
		/// not limit what the setter accepts.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Comment", DbType="NVarChar(max)")]
		public string Comment
		{
			get
			{
				return this._Comment;
			}
			set
			{
				if ((this._Comment != value))
				{
					this._Comment = value;
				}
			}
		}
		
		/// <summary>
		/// Unlike ChangeDateTime, this is a non-nullable DateTime, so it reads DateTime.MinValue
		/// until a value is written.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeStamp", DbType="DateTime")]
		public System.DateTime TimeStamp
		{
			get
			{
				return this._TimeStamp;
			}
			set
			{
				if ((this._TimeStamp != value))
				{
					this._TimeStamp = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Fraction", DbType="Int NOT NULL")]
		public int Fraction
		{
			get
			{
				return this._Fraction;
			}
			set
			{
				if ((this._Fraction != value))
				{
					this._Fraction = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CashierName", DbType="NVarChar(100)")]
		public string CashierName
		{
			get
			{
				return this._CashierName;
			}
			set
			{
				if ((this._CashierName != value))
				{
					this._CashierName = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CashierNumber", DbType="NVarChar(50)")]
		public string CashierNumber
		{
			get
			{
				return this._CashierNumber;
			}
			set
			{
				if ((this._CashierNumber != value))
				{
					this._CashierNumber = value;
				}
			}
		}
		
		/// <summary>
		/// Name spells out the column in SQL Server bracket quoting, while the property keeps the
		/// same name _id and the field is __id.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[_id]", Storage="__id", DbType="UniqueIdentifier")]
		public System.Nullable<System.Guid> _id
		{
			get
			{
				return this.__id;
			}
			set
			{
				if ((this.__id != value))
				{
					this.__id = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_check_id", DbType="Int")]
		public System.Nullable<int> check_id
		{
			get
			{
				return this._check_id;
			}
			set
			{
				if ((this._check_id != value))
				{
					this._check_id = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_check_number", DbType="NVarChar(50)")]
		public string check_number
		{
			get
			{
				return this._check_number;
			}
			set
			{
				if ((this._check_number != value))
				{
					this._check_number = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_item_code", DbType="NVarChar(255)")]
		public string item_code
		{
			get
			{
				return this._item_code;
			}
			set
			{
				if ((this._item_code != value))
				{
					this._item_code = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_item_name", DbType="NVarChar(255)")]
		public string item_name
		{
			get
			{
				return this._item_name;
			}
			set
			{
				if ((this._item_name != value))
				{
					this._item_name = value;
				}
			}
		}
		
		/// <summary>
		/// SQL Server Float maps to double, so the price, count and total columns hold binary
		/// floating-point values. A NULL column gives null, which the setter treats as different
		/// from 0.0.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_item_price", DbType="Float")]
		public System.Nullable<double> item_price
		{
			get
			{
				return this._item_price;
			}
			set
			{
				if ((this._item_price != value))
				{
					this._item_price = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_item_count", DbType="Float")]
		public System.Nullable<double> item_count
		{
			get
			{
				return this._item_count;
			}
			set
			{
				if ((this._item_count != value))
				{
					this._item_count = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_item_total", DbType="Float")]
		public System.Nullable<double> item_total
		{
			get
			{
				return this._item_total;
			}
			set
			{
				if ((this._item_total != value))
				{
					this._item_total = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_total", DbType="Float")]
		public System.Nullable<double> total
		{
			get
			{
				return this._total;
			}
			set
			{
				if ((this._total != value))
				{
					this._total = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_agree", DbType="Float")]
		public System.Nullable<double> agree
		{
			get
			{
				return this._agree;
			}
			set
			{
				if ((this._agree != value))
				{
					this._agree = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_surrender", DbType="Float")]
		public System.Nullable<double> surrender
		{
			get
			{
				return this._surrender;
			}
			set
			{
				if ((this._surrender != value))
				{
					this._surrender = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_card_number", DbType="NVarChar(50)")]
		public string card_number
		{
			get
			{
				return this._card_number;
			}
			set
			{
				if ((this._card_number != value))
				{
					this._card_number = value;
				}
			}
		}
		
		/// <summary>
		/// StatusID and StatusIDOld are both nullable Guids, so a NULL column yields null rather
		/// than Guid.Empty.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StatusID", DbType="UniqueIdentifier")]
		public System.Nullable<System.Guid> StatusID
		{
			get
			{
				return this._StatusID;
			}
			set
			{
				if ((this._StatusID != value))
				{
					this._StatusID = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StatusIDOld", DbType="UniqueIdentifier")]
		public System.Nullable<System.Guid> StatusIDOld
		{
			get
			{
				return this._StatusIDOld;
			}
			set
			{
				if ((this._StatusIDOld != value))
				{
					this._StatusIDOld = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ChangeDateTime", DbType="DateTime")]
		public System.Nullable<System.DateTime> ChangeDateTime
		{
			get
			{
				return this._ChangeDateTime;
			}
			set
			{
				if ((this._ChangeDateTime != value))
				{
					this._ChangeDateTime = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PosOperatorName", DbType="NVarChar(100)")]
		public string PosOperatorName
		{
			get
			{
				return this._PosOperatorName;
			}
			set
			{
				if ((this._PosOperatorName != value))
				{
					this._PosOperatorName = value;
				}
			}
		}
		
		/// <summary>
		/// Here ElapsedSeconds is a mapped Float column, filled from the result set like the
		/// others.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ElapsedSeconds", DbType="Float")]
		public System.Nullable<double> ElapsedSeconds
		{
			get
			{
				return this._ElapsedSeconds;
			}
			set
			{
				if ((this._ElapsedSeconds != value))
				{
					this._ElapsedSeconds = value;
				}
			}
		}
	}
}
