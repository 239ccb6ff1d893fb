/*
 * Converts a query to a query description or to text.
 */
using Norvivio.Bl.Vmda;

namespace DRAREREX.BusinessLayer.Contracts
{
	public interface IMqQuery
    {
        QueryDescription ToQueryDescription();
        string ToTextQuery();
    }
}
