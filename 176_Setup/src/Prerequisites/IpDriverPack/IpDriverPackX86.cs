/*
 * Supplies the x86 variant of the IpDriverPack prerequisite by overriding its installer path,
 * identifier and target platform.
 */
namespace Setup.Prerequisites.IpDriverPack
{
    public class IpDriverPackX86 : IpDriverPack
    {
        public override string DistrPath
        {
            get
            {
                // This resolves to the same package file as the x64 variant, so one MSI serves
                // both platforms.
                return System.IO.Path.Combine("Redist", "IPDriverPack", "IPDriverPack.msi");
            }
        }

        public override string Id
        {
            get { return "IpDriverPack_x86"; }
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
