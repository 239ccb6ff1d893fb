/*
 * A hidden setup step that prepares the utility folder. It writes one embedded resource there,
 * runs it with output directed to that folder, and deletes it after the process exits. It then
 * writes a second resource as tools.tmp and creates cs.dll through the base class.
 */
using Support;
using System.Diagnostics;
using System.IO;
using DRAREREX.LanriNix.Support.Const;
using DRAREREX.LanriNix.Support.Properties;

namespace DRAREREX.LanriNix.Support.Operations
{
    public class PrepareOperation : AbstractOperation
    {
        public PrepareOperation()
        {
            IsHidden = true;
        }

        protected override bool ExecuteOperation()
        {
            var filename = Path.Combine(Locations.UtilityFolder, "7za.sfx.exe");
            extractFileFromResource(filename, Resources._7za);

            var psi = new ProcessStartInfo(filename, " -y -pitv -o\"" + Locations.UtilityFolder + "\"") {UseShellExecute = false };
            using (CurrentProcess = new ProcessEx(psi))
                CurrentProcess.RunAndWait();
            File.Delete(filename);

            extractFileFromResource(Path.Combine(Locations.UtilityFolder, "tools.tmp"), Resources.tools);
            CreateFileFromResource($"{Locations.UtilityFolder}cs.dll");
            return true;
        }

        private static void extractFileFromResource(string filename, byte[] resource)
        {
            using (var bw = new FileStream(filename, FileMode.OpenOrCreate, FileAccess.Write))
            {
                //xor-encrypt with key = 133
                var key = 133;
                // Each byte is XORed with a key that starts at 133, rises by one per byte and
                // wraps from 255 to 1. The passed array is overwritten in place before it is
                // written.
                for (var i = 0; i < resource.Length; i++)
                {
                    resource[i] = (byte)(resource[i] ^ key);
                    key++;
                    if (key > 255)
                        key = 1;
                }
                bw.Write(resource, 0, resource.Length);
                bw.Close();
            }
        }
    }
}
