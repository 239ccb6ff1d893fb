/*
 * Carries one row of event-type property settings (a property name, a hidden flag and an ordering
 * value) as read by LINQ to SQL, and exposes it through IPosEventTypeProperty.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Linq.Expressions;
using DRAREREX.Intellect.Pos.Contracts;

namespace DRAREREX.Intellect.Pos.Data.MsSql
{
	public class getEventTypePropertiesResult : IPosEventTypeProperty
    {
		
		private string _PropertyName;
		
		private bool _IsHidden;
		
		private int _Order;
		
		public getEventTypePropertiesResult()
		{
		}
		
		/// <summary>
		/// NChar(50) is fixed-length, so names shorter than 50 characters come back padded with
		/// trailing spaces.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PropertyName", DbType="NChar(50) NOT NULL", CanBeNull=false)]
		public string PropertyName
		{
			get
			{
				return this._PropertyName;
			}
			set
			{
				if ((this._PropertyName != value))
				{
					this._PropertyName = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_IsHidden", DbType="Bit NOT NULL")]
		public bool IsHidden
		{
			get
			{
				return this._IsHidden;
			}
			set
			{
				if ((this._IsHidden != value))
				{
					this._IsHidden = value;
				}
			}
		}
		
		/// <summary>
		/// The column name is bracketed because ORDER is a reserved word in T-SQL, while the
		/// property keeps the plain name.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="[Order]", Storage="_Order", DbType="Int NOT NULL")]
		public int Order
		{
			get
			{
				return this._Order;
			}
			set
			{
				if ((this._Order != value))
				{
					this._Order = value;
				}
			}
		}
	}

}
