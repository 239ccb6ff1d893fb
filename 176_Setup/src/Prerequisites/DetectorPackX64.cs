/*
 * Describes the 64-bit DetectorPack prerequisite: the DetectorPack base plus an amd64 platform
 * tag, its own Id and a relative path to the installer package.
 */
namespace Setup.Prerequisites
{
    public class DetectorPackX64 : DetectorPack
    {
        public override string DistrPath
        {
            // Same relative path as the x86 variant, so both variants use one installer file.
            get { return System.IO.Path.Combine("Redist", "DetectorPack", "DetectorPackInstaller.msi"); }
        }

        public override string Id
        {
            get { return "DetectorPack_x64"; }
        }

        public override SetupOSInfo.Platform Platform
        {
            get { return SetupOSInfo.Platform.amd64; }
        }
    }
}
