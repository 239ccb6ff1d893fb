/*
 * Camera arm states with implicit values: CS_Disarm is 0, CS_Arm is 1 and CS_ArmPrivate is 2.
 */
namespace DRAREREX.BusinessLayer.Contracts.SystemEvents
{
	public enum ECameraArmState
	{
		CS_Disarm,
		CS_Arm,
		CS_ArmPrivate
	}
}
