/*
 * Describes the 32-bit DetectorPack prerequisite, which differs from the 64-bit one only in its Id
 * and x86 platform tag.
 */
namespace Setup.Prerequisites
{
    public class DetectorPackX86 : DetectorPack
    {
        public override string DistrPath
        {
            get { return System.IO.Path.Combine("Redist", "DetectorPack", "DetectorPackInstaller.msi"); }
        }

        public override string Id
        {
            // The suffix keeps this Id distinct from the x64 entry.
            get { return "DetectorPack_x86"; }
        }

        public override SetupOSInfo.Platform Platform
        {
            get { return SetupOSInfo.Platform.x86; }
        }
    }
}
