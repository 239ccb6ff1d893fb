using System;
using Microsoft.Win32;
using System.DirectoryServices;

namespace ExtensionAdding {
    class Program {
        static void Main(string[] args) {
            int version = -1;
            RegistryKey iisVersionKey = Registry.LocalMachine;
            try {
                RegistryKey tmpRK = iisVersionKey.OpenSubKey(@"SOFTWARE\Microsoft\InetStp");
                version = int.Parse(tmpRK.GetValue("MajorVersion").ToString());
            } catch (Exception) { return; } // ignore problems attempting to read IIS version

            // do not attempt on IIS 7+
            if (version >= 7) return;

            // look for ScriptMaps dirent on IIS
            try {
                DirectoryEntry rde = new DirectoryEntry("IIS://localhost/W3SVC/1/ROOT/Reports");

                // get the values and look for *,*\aspnet_isapi.dll,*
                PropertyValueCollection pvc = rde.Properties["ScriptMaps"];
                for (int i = pvc.Count - 1; i >= 0; i--) {
                    string s = (string)pvc[i];
                    string[] parts = s.Split(new char[] { ',' });
                    if (parts.Length > 2) {
                        if (parts[1].EndsWith(@"\aspnet_isapi.dll") && parts[0].EndsWith(@"*")) {
                            // remove the value if we find it
                            rde.Properties["ScriptMaps"].RemoveAt(i);
                        }
                    }
                }
                
                // add our mapping
                rde.Properties["ScriptMaps"].Add(
                    string.Format("*,{0}\\microsoft.net\\framework\\v2.0.50727\\aspnet_isapi.dll,3", Environment.GetEnvironmentVariable("SystemRoot")));

                // commit it
                rde.CommitChanges();
            } catch (Exception) { } // ignore problems attempting to update IIS metabase
        }
    }
}
