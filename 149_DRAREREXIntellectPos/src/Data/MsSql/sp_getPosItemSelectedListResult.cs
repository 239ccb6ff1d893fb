/*
 * Carries one item row from a procedure that lists items together with a selection marker, exposed
 * through IPosItem. Every item column allows NULL, so code reading item_code, item_name,
 * item_price or item_barcode has to cope with null, and only selected is required.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Linq.Expressions;

namespace DRAREREX.Intellect.Pos.Data.MsSql
{
    using DRAREREX.Intellect.Pos.Contracts;

	public class sp_getPosItemSelectedListResult: IPosItem
    {
		
		private string _item_code;
		
		private string _item_name;
		
		private System.Nullable<double> _item_price;
		
		private string _item_barcode;
		
		private int _selected;
		
		public sp_getPosItemSelectedListResult()
		{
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
		/// Float maps to double, so a NULL price becomes a null double? and not 0.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_item_barcode", DbType="NVarChar(70)")]
		public string item_barcode
		{
			get
			{
				return this._item_barcode;
			}
			set
			{
				if ((this._item_barcode != value))
				{
					this._item_barcode = value;
				}
			}
		}
		
		/// <summary>
		/// selected is an Int rather than a bit, so the mapping accepts any integer the procedure
		/// returns, and this class does not limit it to 0 or 1.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_selected", DbType="Int NOT NULL")]
		public int selected
		{
			get
			{
				return this._selected;
			}
			set
			{
				if ((this._selected != value))
				{
					this._selected = value;
				}
			}
		}

    }

}
