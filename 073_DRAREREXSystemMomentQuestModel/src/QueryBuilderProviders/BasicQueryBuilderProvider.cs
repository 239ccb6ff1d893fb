/*
 * Gives the base provider a new BasicQueryBuilderFactory, so that factory's methods serve every
 * listed criterion type.
 */
using DRAREREX.System.MomentQuest.Model.Criterion.QueryBuilders;
using DRAREREX.System.MomentQuest.Model.QueryBuilders.Basic;

namespace DRAREREX.System.MomentQuest.Model.QueryBuilderProviders
{
    public class BasicQueryBuilderProvider : BaseQueryBuilderProvider
    {
        public BasicQueryBuilderProvider()
            : base(new BasicQueryBuilderFactory())
        {
        }
    }
}
