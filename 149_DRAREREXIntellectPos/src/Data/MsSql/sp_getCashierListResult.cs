/*
 * Holds one cashier row read by LINQ to SQL: the required cashier number, an optional name and
 * optional hire and fire dates. The class only stores values, and each setter writes its field
 * when the incoming value differs.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Linq.Expressions;

namespace DRAREREX.Intellect.Pos.Data.MsSql
{
	public class sp_getCashierListResult
	{
		
		private string _CashierNumber;
		
		private string _CashierName;
		
		private System.Nullable<System.DateTime> _Hired;
		
		private System.Nullable<System.DateTime> _Fired;
		
		public sp_getCashierListResult()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CashierNumber", DbType="NVarChar(50) NOT NULL", CanBeNull=false)]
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
		/// Unlike CashierNumber, this column allows NULL, so the name may be null for a cashier
		/// that still has a number.
		/// </summary>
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
		
		/// <summary>
		/// Nullable DateTime mirrors the nullable column, so a NULL date stays null here instead of
		/// turning into DateTime.MinValue.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Hired", DbType="DateTime")]
		public System.Nullable<System.DateTime> Hired
		{
			get
			{
				return this._Hired;
			}
			set
			{
				if ((this._Hired != value))
				{
					this._Hired = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Fired", DbType="DateTime")]
		public System.Nullable<System.DateTime> Fired
		{
			get
			{
				return this._Fired;
			}
			set
			{
				if ((this._Fired != value))
				{
					this._Fired = value;
				}
			}
		}
	}

}
