/*
 * Holds one wide row of a scenario-result procedure, combining event identity and function number,
 * store, terminal and cashier names, check and item figures, card number, status identifiers and
 * timing. LINQ to SQL fills each private field through the Storage name on its column attribute,
 * and the public properties only read and write those fields. Most columns are nullable, so
 * reference and Nullable types carry NULL through to callers; only N, EventID, Funct_id and
 * FunctionNumber are declared NOT NULL. The class implements no contract and holds no shared
 * state.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Linq.Expressions;


namespace DRAREREX.Intellect.Pos.Data.MsSql
{
	public class sp_scenarioResult
	{
		
		private int _N;
		
		private System.Guid _EventID;

		private System.Guid _Funct_id;
		
		private int _FunctionNumber;
		
		private string _event_type;
		
		private string _StoreName;
		
		private string _StoreGUID;
		
		private string _PosName;
		
		private string _PosGUID;
		
		private string _Comment;
		
		private System.Nullable<System.DateTime> _TimeStamp;
		
		private int _Fraction;
		
		private string _CashierName;
		
		private string _CashierNumber;
		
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
		/// LINQ to SQL needs a public parameterless constructor to create result objects before
		/// filling their fields.
		/// </summary>
		public sp_scenarioResult()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_N", DbType="Int NOT NULL")]
		public int N
		{
			get
			{
				return this._N;
			}
			// As in every property here, the setter skips the assignment when the value is equal
			// and raises no notification.
			set
			{
				if ((this._N != value))
				{
					this._N = value;
				}
			}
		}
		
		/// <summary>
		/// EventID and Funct_id are non-nullable Guids to match their NOT NULL columns, while the
		/// later identifiers are Guid? because their columns allow NULL.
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
		/// FunctionNumber comes from a NOT NULL column, so every row read from the database sets
		/// it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FunctionNumber", DbType="Int NOT NULL")]
		public int FunctionNumber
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
		/// NVarChar(1) holds at most one character, but the property is a full string, so null,
		/// empty or one-character values are all possible.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_event_type", DbType="NVarChar(1)")]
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
		
		/// <summary>
		/// StoreName and PosName are nullable text here, so a result row may have no store or
		/// terminal name.
		/// </summary>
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
		
		/// <summary>
		/// Unlike the list results, StoreGUID and PosGUID here are nullable NVarChar(1024), so a
		/// row may have no store or terminal identifier.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StoreGUID", DbType="NVarChar(1024)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PosGUID", DbType="NVarChar(1024)")]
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
		/// NVarChar(max) has no length cap, so Comment may hold text of any length.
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
		/// TimeStamp is a nullable DateTime, so a NULL column leaves it null rather than giving a
		/// default date.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TimeStamp", DbType="DateTime")]
		public System.Nullable<System.DateTime> TimeStamp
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
		
		/// <summary>
		/// Fraction is stored as a plain int beside TimeStamp, and the class combines neither value
		/// into the other.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Fraction", DbType="Int")]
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
		
		/// <summary>
		/// Cashier name and number are nullable NVarChar(1024) here, wider than the NVarChar(100)
		/// and NVarChar(50) used by the cashier-list result.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CashierName", DbType="NVarChar(1024)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CashierNumber", DbType="NVarChar(1024)")]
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
        /// Name quotes the column as [_id] in brackets, and Storage points at __id because the
        /// property itself already uses the name _id.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "[_id]", Storage = "__id", DbType = "UniqueIdentifier")]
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
		
		/// <summary>
		/// check_id is int? and check_number is a separate string, so a row can carry either, both
		/// or neither.
		/// </summary>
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
		
		/// <summary>
		/// item_code and item_name use the same NVarChar(255) sizes as the item-selection result.
		/// </summary>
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
		/// item_price, item_count and item_total are separate nullable Float columns read into
		/// double?, and this class does not compute item_total from the other two.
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
		
		/// <summary>
		/// item_count is double? rather than int?, so fractional quantities such as 0.5 can be
		/// represented.
		/// </summary>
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
		
		/// <summary>
		/// total is stored as read and is not summed from item_total values here.
		/// </summary>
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
		
		/// <summary>
		/// agree and surrender are nullable Float columns mapped to double?, so a NULL stays null
		/// rather than becoming 0.
		/// </summary>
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
		
		/// <summary>
		/// card_number is text, not a numeric type, so leading zeros and any non-digit characters
		/// are kept as returned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_card_number", DbType="NVarChar(255)")]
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
		/// StatusID and StatusIDOld hold two nullable Guid values side by side, and either may be
		/// null on its own.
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
		
		/// <summary>
		/// ChangeDateTime is nullable and independent of TimeStamp, and nothing here relates the
		/// two.
		/// </summary>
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
		
		/// <summary>
		/// PosOperatorName is NVarChar(100), narrower than the 1024-character name columns above.
		/// </summary>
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
		/// ElapsedSeconds comes from a Float column as double?, so fractional seconds such as 1.5
		/// are kept and NULL stays null.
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
