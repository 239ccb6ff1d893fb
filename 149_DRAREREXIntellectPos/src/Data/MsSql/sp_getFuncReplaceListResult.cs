/*
 * Represents one row of a function-replacement list, pairing an original function number with the
 * number that replaces it, plus a function name and a translation key, all exposed through
 * IFunctionReplacement. LINQ to SQL fills the fields from the result columns, and all four columns
 * are NOT NULL.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Linq.Expressions;
using DRAREREX.Intellect.Pos.Contracts;

namespace DRAREREX.Intellect.Pos.Data.MsSql
{
	public class sp_getFuncReplaceListResult: IFunctionReplacement
    {
		
		private int _ReplacementFunctionNumber;
		
		private int _OriginalFunctionNumber;
		
		private string _FunctionName;
		
		private string _TranslationKey;
		
		public sp_getFuncReplaceListResult()
		{
		}
		
		/// <summary>
		/// Both function numbers are plain int because their columns are NOT NULL, so each
		/// materialized row supplies a value for them.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReplacementFunctionNumber", DbType="Int NOT NULL")]
		public int ReplacementFunctionNumber
		{
			get
			{
				return this._ReplacementFunctionNumber;
			}
			set
			{
				if ((this._ReplacementFunctionNumber != value))
				{
					this._ReplacementFunctionNumber = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OriginalFunctionNumber", DbType="Int NOT NULL")]
		public int OriginalFunctionNumber
		{
			get
			{
				return this._OriginalFunctionNumber;
			}
			set
			{
				if ((this._OriginalFunctionNumber != value))
				{
					this._OriginalFunctionNumber = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FunctionName", DbType="NVarChar(255) NOT NULL", CanBeNull=false)]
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
		
		/// <summary>
		/// The translation key and FunctionName come from separate columns, so a caller can look up
		/// translated text by key while still having the raw name.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TranslationKey", DbType="NVarChar(255) NOT NULL", CanBeNull=false)]
		public string TranslationKey
		{
			get
			{
				return this._TranslationKey;
			}
			set
			{
				if ((this._TranslationKey != value))
				{
					this._TranslationKey = value;
				}
			}
		}

    }

}
