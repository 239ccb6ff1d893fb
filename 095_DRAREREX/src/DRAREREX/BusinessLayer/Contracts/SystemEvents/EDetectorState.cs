/*
 * Detector states with implicit values 0 to 3 in declaration order.
 */
namespace DRAREREX.BusinessLayer.Contracts.SystemEvents
{
	public enum EDetectorState 
	{ 
		HAPPENED,
		BEGAN,
		ENDED,
		SPECIFIED
	}
}
