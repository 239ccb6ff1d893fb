/*
 * Supplies the x86 variant of the RaftLauncher prerequisite, with its installer path, identifier
 * and target platform.
 */
namespace Setup.Prerequisites.RaftLauncher
{
    public class RaftLauncherX86 : RaftLauncher
    {
        public override string DistrPath
        {
            get
            {
                // The x86 subfolder keeps this MSI separate from the x64 one, and the Id suffix
                // matches that folder.
                return @"Redist\RaftLauncher\x86\RaftLauncher.msi";
            }
        }

        public override string Id
        {
            get { return "RaftLauncher_x86"; }
        }

        public override SetupOSInfo.Platform Platform
        {
            get
            {
                return SetupOSInfo.Platform.x86;
            }
        }
    }
}
