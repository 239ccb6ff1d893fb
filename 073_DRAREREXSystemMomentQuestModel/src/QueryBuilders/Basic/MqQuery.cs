using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.MomentQuest.Contract.Criterion.QueryBuilders;
using Norvivio.Bl.Vmda;

namespace DRAREREX.System.MomentQuest.Model.QueryBuilders.Basic
{
    /// <summary>
    /// The search request of one criterion, in both forms its query builder makes.
    /// </summary>
    public class MqQuery : IMqQuery
    {
        private readonly IMqQueryBuilder _builder;

        public MqQuery(IMqQueryBuilder builder)
        {
            _builder = builder;
        }

        public QueryDescription ToQueryDescription()
        {
            return _builder.GetQueryDescription();
        }

        public string ToTextQuery()
        {
            return _builder.GetTextQuery();
        }
    }
}
