/*
 * Points the Guardant prerequisite at its 32-bit MSI driver package under a relative Redist path,
 * for x86 systems.
 */
namespace Setup.Prerequisites
{
	public class GuardantX86 : Guardant
	{
		public override string Id => "Guardant_x86";
		public override string DistrPath => System.IO.Path.Combine("Redist", "Guardant", "x86", "GrdDrivers.msi");

		public override SetupOSInfo.Platform Platform => SetupOSInfo.Platform.x86;
	}
}
