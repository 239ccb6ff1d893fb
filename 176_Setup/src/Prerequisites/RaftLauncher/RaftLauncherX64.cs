/*
 * Supplies the amd64 variant of the RaftLauncher prerequisite, with its installer path, identifier
 * and target platform.
 */
namespace Setup.Prerequisites.RaftLauncher
{
    public class RaftLauncherX64 : RaftLauncher
    {
        public override string DistrPath
        {
            get
            {
                // Unlike the IpDriverPack paths, this is a backslash literal with an x64
                // subfolder, so each architecture gets its own MSI.
                return @"Redist\RaftLauncher\x64\RaftLauncher.msi";
            }
        }

        public override string Id
        {
            get { return "RaftLauncher_x64"; }
        }

        public override SetupOSInfo.Platform Platform
        {
            get
            {
                return SetupOSInfo.Platform.amd64;
            }
        }
    }
}
