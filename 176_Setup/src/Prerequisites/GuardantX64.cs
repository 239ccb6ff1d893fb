/*
 * Points the Guardant prerequisite at its 64-bit MSI driver package under a relative Redist path,
 * for amd64 systems.
 */
namespace Setup.Prerequisites
{
	public class GuardantX64 : Guardant
	{
		public override string Id => "Guardant_amd64";
		public override string DistrPath => System.IO.Path.Combine("Redist", "Guardant", "x64", "GrdDrivers.msi");

		public override SetupOSInfo.Platform Platform => SetupOSInfo.Platform.amd64;
	}
}
