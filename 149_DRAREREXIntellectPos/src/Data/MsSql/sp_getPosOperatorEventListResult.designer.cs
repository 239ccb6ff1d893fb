#pragma warning disable 1591

namespace DRAREREX.Intellect.Pos.Data.MsSql
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System;

	public partial class sp_getPosOperatorEventListResult
	{
		
		private System.Nullable<System.Guid> _PosOperatorID;
		
		private string _PosOperatorName;
		
		private System.Nullable<int> _FunctionNumber;
		
		private string _FunctionName;
		
		private int _Count;
		
		public sp_getPosOperatorEventListResult()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PosOperatorID", DbType="UniqueIdentifier")]
		public System.Nullable<System.Guid> PosOperatorID
		{
			get
			{
				return this._PosOperatorID;
			}
			set
			{
				if ((this._PosOperatorID != value))
				{
					this._PosOperatorID = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PosOperatorName", DbType="NVarChar(MAX)")]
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FunctionName", DbType="NVarChar(100)")]
		public string FunctionName
		{
			get
			{
				return this._FunctionName;
			}
			set
			{
				if ((this._FunctionName != value))
				{
					this._FunctionName = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Count", DbType="Int NOT NULL")]
		public int Count
		{
			get
			{
				return this._Count;
			}
			set
			{
				if ((this._Count != value))
				{
					this._Count = value;
				}
			}
		}
	}
}
#pragma warning restore 1591
