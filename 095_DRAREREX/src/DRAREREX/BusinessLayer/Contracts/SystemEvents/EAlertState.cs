/*
 * Alert states, numbered implicitly from 0 to 3 in declaration order.
 */
namespace DRAREREX.BusinessLayer.Contracts.SystemEvents
{
	public enum EAlertState
	{
		ST_NONE,
		ST_WANT_REACTION,
		ST_WANT_PROCESSING,
		ST_CLOSED
	}
}
