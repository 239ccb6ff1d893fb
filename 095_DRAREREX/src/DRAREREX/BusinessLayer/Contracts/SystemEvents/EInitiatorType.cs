/*
 * Initiator kinds: AIT_USER is 0 and AIT_MACRO is 1.
 */
namespace DRAREREX.BusinessLayer.Contracts.SystemEvents
{
	public enum EInitiatorType
	{
		AIT_USER,
		AIT_MACRO,
	}
}
