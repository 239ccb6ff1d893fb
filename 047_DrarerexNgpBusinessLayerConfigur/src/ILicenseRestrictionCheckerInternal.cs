/*
 * Checks feature restrictions by access point and arguments; only the ExSafe variant reports its
 * outcome as a bool.
 */
namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
	public interface ILicenseRestrictionCheckerInternal
	{
		void CheckFeatureRestriction( string accessPoint, params object[] restrictionArgs );

		bool CheckFeatureRestrictionExSafe( string accessPoint, params object[] restrictionArgs );
	}
}
