/*
 * Represents one scenario parameter row read by LINQ to SQL and exposed through IScenarioParam.
 * The row carries its own Id, the ScenarioId it belongs to, the parameter name and value, a
 * localized name and the scenario name. The fields are independent of one another, so no call
 * order applies.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Linq.Expressions;
using DRAREREX.Intellect.Pos.Contracts;

namespace DRAREREX.Intellect.Pos.Data.MsSql
{
	public class sp_getScenarioParamsResult: IScenarioParam
    {
		
		private System.Guid _Id;
		
		private System.Guid _ScenarioId;
		
		private string _ParamName;
		
		private string _Value;
		
		private string _ParamNameLocalized;

		private string _ScenarioName;

		public sp_getScenarioParamsResult()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", DbType="UniqueIdentifier NOT NULL")]
		public System.Guid Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				if ((this._Id != value))
				{
					this._Id = value;
				}
			}
		}
		
		/// <summary>
		/// Id and ScenarioId are separate columns, so grouping parameters by scenario means
		/// grouping on ScenarioId, not on Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScenarioId", DbType="UniqueIdentifier NOT NULL")]
		public System.Guid ScenarioId
		{
			get
			{
				return this._ScenarioId;
			}
			set
			{
				if ((this._ScenarioId != value))
				{
					this._ScenarioId = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ParamName", DbType="NVarChar(1024) NOT NULL", CanBeNull=false)]
		public string ParamName
		{
			get
			{
				return this._ParamName;
			}
			set
			{
				if ((this._ParamName != value))
				{
					this._ParamName = value;
				}
			}
		}
		
		/// <summary>
		/// Value is nullable text, so a parameter may exist with no value, and any numeric or
		/// boolean meaning has to be parsed from the string.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Value", DbType="NVarChar(1024)")]
		public string Value
		{
			get
			{
				return this._Value;
			}
			set
			{
				if ((this._Value != value))
				{
					this._Value = value;
				}
			}
		}
		
		/// <summary>
		/// ParamNameLocalized may be NULL while ParamName may not, so ParamName is available as a
		/// display fallback for every row.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ParamNameLocalized", DbType="NVarChar(1024)")]
		public string ParamNameLocalized
		{
			get
			{
				return this._ParamNameLocalized;
			}
			set
			{
				if ((this._ParamNameLocalized != value))
				{
					this._ParamNameLocalized = value;
				}
			}
		}

        /// <summary>
        /// ScenarioName is NOT NULL, so each parameter row carries its scenario's name alongside
        /// ScenarioId.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_ScenarioName", DbType = "NVarChar(1024) NOT NULL", CanBeNull = false)]
        public string ScenarioName
        {
            get
            {
                return this._ScenarioName;
            }
            set
            {
                if ((this._ScenarioName != value))
                {
                    this._ScenarioName = value;
                }
            }
        }
    }

}
