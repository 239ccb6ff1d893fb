/*
 * Receives the four nullable counts returned by an analysis-statistics procedure and turns them
 * into an AnalyzeStats object through Get. LINQ to SQL fills the private fields from the columns,
 * and Get reads them back through the properties, so calling Get on a fresh instance yields all
 * zeros.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Linq.Expressions;
using DRAREREX.Intellect.Pos.Contracts;

namespace DRAREREX.Intellect.Pos.Data.MsSql
{
	public class sp_AnalyzeStatsResult
	{
		private int? _event_result_count;

        private int? _check_result_count;

        private int? _detail_count;

        private int? _master_count;

        /// <summary>
        /// Builds a new AnalyzeStats on each call instead of caching one, so later changes to these
        /// properties show up in the next result.
        /// </summary>
        public AnalyzeStats Get()
        {
            var result = new AnalyzeStats();
            // A NULL column becomes 0: for example, event_result_count null and check_result_count
            // 7 give EventResultCount 0 and CheckResultCount 7.
            result.EventResultCount = this.event_result_count ?? 0;
            result.CheckResultCount = this.check_result_count ?? 0;
            result.DetailCount = this.detail_count ?? 0;
            result.MasterCount = this.master_count ?? 0;
            return result;
        }

		public sp_AnalyzeStatsResult()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_event_result_count", DbType="Int")]
		public int? event_result_count
		{
			get
			{
				return this._event_result_count;
			}
			set
			{
				if ((this._event_result_count != value))
				{
					this._event_result_count = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_check_result_count", DbType="Int")]
		public int? check_result_count
		{
			get
			{
				return this._check_result_count;
			}
			set
			{
				if ((this._check_result_count != value))
				{
					this._check_result_count = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_detail_count", DbType="Int")]
		public int? detail_count
		{
			get
			{
				return this._detail_count;
			}
			set
			{
				if ((this._detail_count != value))
				{
					this._detail_count = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_master_count", DbType="Int")]
		public int? master_count
		{
			get
			{
				return this._master_count;
			}
			set
			{
				if ((this._master_count != value))
				{
					this._master_count = value;
				}
			}
		}
	}
}
