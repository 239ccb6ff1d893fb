/*
 * Supplies the amd64 variant of the IpDriverPack prerequisite by overriding its installer path,
 * identifier and target platform.
 */
namespace Setup.Prerequisites.IpDriverPack
{
    public class IpDriverPackX64 : IpDriverPack
    {
        public override string DistrPath
        {
            get
            {
                // The relative path is the same as in the x86 variant, so only Id and Platform
                // tell the two apart.
                return System.IO.Path.Combine("Redist", "IPDriverPack", "IPDriverPack.msi");
            }
        }

        public override string Id
        {
            get { return "IpDriverPack_x64"; }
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
